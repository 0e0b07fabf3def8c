/*
 * A one-shot effect: PlayFX plays every particle system under this object after a delay.
 */
using UnityEngine;

public class H_FX : MonoBehaviour {

	public void PlayFX (float delay) {
		if(delay > 0f) Invoke("Play", delay);
		else Play();
	}

	void Play () {
		foreach(ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) p.Play();
	}
}
