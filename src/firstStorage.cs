/*
 * Runs two one-shot timers on a storage building. At 9.5 seconds it shakes the camera once, and at
 * 13.5 seconds it spawns three aircraft at the parking place. After the spawn step it disables
 * itself, so the sequence never repeats.
 */
using UnityEngine;

public class firstStorage : MonoBehaviour
{
	private BLD MyStorage;

	private float TimerToShake = 9.5f;

	private float TimerToSpownShips = 13.5f;

	private void Start()
	{
		this.MyStorage = base.GetComponent<BLD>();
	}

	private void Update()
	{
		this.TimerToShake -= Time.deltaTime;
		if (this.TimerToShake <= 0f)
		{
			// Pushing the timer to 1000 seconds keeps the shake from firing again, because the
			// component disables itself long before then.
			this.TimerToShake = 1000f;
			H_camera.ShakeOnce(20f);
		}
		this.TimerToSpownShips -= Time.deltaTime;
		if (this.TimerToSpownShips <= 0f)
		{
			if (USER_UI.singletone != null)
			{
				// Ships spawn when the storage, or its planet, is missing, or when the planet's
				// drone count is zero.
				if (this.MyStorage == null || this.MyStorage.MyTerra == null || this.MyStorage.MyTerra.DronesCnt == 0)
				{
					// Minus Vector3.left is plus X, so the three aircraft sit at X+2.5, X and
					// around the parking place, each 1 unit above it.
					Object.Instantiate<GameObject>(USER_UI.singletone.AviationPrefab[1], base.GetComponent<BLD>().ParkingPlace.transform.position - Vector3.left * 2.5f + Vector3.up, H.ZeroAngle);
					Object.Instantiate<GameObject>(USER_UI.singletone.AviationPrefab[1], base.GetComponent<BLD>().ParkingPlace.transform.position + Vector3.up, H.ZeroAngle);
					Object.Instantiate<GameObject>(USER_UI.singletone.AviationPrefab[1], base.GetComponent<BLD>().ParkingPlace.transform.position + Vector3.left * 2.5f + Vector3.up, H.ZeroAngle);
				}
			}
			base.enabled = false;
		}
	}
}
