/*
 * Each physics step, turns the particle system's emission on or off to match whether the FromHere
 * object is active, and writes the value only when it differs.
 */
using UnityEngine;

public class getEnaEmHere : MonoBehaviour
{
	[SerializeField]
	public GameObject FromHere;

	[SerializeField]
	public ParticleSystem MySelf;

	private void Start()
	{
	}

	private void FixedUpdate()
	{
		if (this.MySelf.enableEmission != this.FromHere.activeSelf)
		{
			this.MySelf.enableEmission = this.FromHere.activeSelf;
		}
	}
}
