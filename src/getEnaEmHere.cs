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

	public getEnaEmHere()
	{
	}

	private void Start()
	{
	}

	private void FixedUpdate()
	{
		bool flag = this.MySelf.enableEmission != this.FromHere.activeSelf;
		if (flag)
		{
			this.MySelf.enableEmission = this.FromHere.activeSelf;
		}
	}
}
