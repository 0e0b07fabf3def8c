/*
 * Jitters the object's local position around the origin. Every Freq seconds it picks a new random
 * target on each axis, within plus or minus that axis's ShakeX, ShakeY or ShakeZ. Each frame, the
 * current offsets pass through H.Flow with those targets and are written to localPosition,
 * overwriting any other local offset.
 */
using UnityEngine;

public class shaker : MonoBehaviour
{
	[SerializeField]
	private float ShakeX;

	[SerializeField]
	private float ShakeY;

	[SerializeField]
	private float ShakeZ;

	[SerializeField]
	private float Freq;

	private float timer;

	private float ofsxT;

	private float ofsyT;

	private float ofszT;

	private float ofsx;

	private float ofsy;

	private float ofsz;

	private void Start()
	{
	}

	private void Update()
	{
		this.timer += Time.deltaTime;
		if (this.timer > this.Freq)
		{
			// Subtracting Freq instead of resetting to zero carries the extra time into the next
			// interval.
			this.timer -= this.Freq;
			this.ofsxT = Random.Range(-this.ShakeX, this.ShakeX);
			this.ofsyT = Random.Range(-this.ShakeY, this.ShakeY);
			this.ofszT = Random.Range(-this.ShakeZ, this.ShakeZ);
		}
		// Each axis goes through H.Flow twice per frame with the same arguments before the offset
		// is applied.
		H.Flow(ref this.ofsx, this.ofsxT, 1, 2);
		H.Flow(ref this.ofsy, this.ofsyT, 1, 2);
		H.Flow(ref this.ofsz, this.ofszT, 1, 2);
		H.Flow(ref this.ofsx, this.ofsxT, 1, 2);
		H.Flow(ref this.ofsy, this.ofsyT, 1, 2);
		H.Flow(ref this.ofsz, this.ofszT, 1, 2);
		base.transform.localPosition = new Vector3(this.ofsx, this.ofsy, this.ofsz);
	}
}
