/*
 * Music and one-shot sounds. The scene's H_Sound_Music object plays Tracks[n] on its AudioSource;
 * PlayClipAt plays a clip on a temporary object that removes itself after the clip's time.
 */
using UnityEngine;

public class H_Sound_Music : MonoBehaviour {

public static H_Sound_Music singletone;
public static int CurrentTrack = -1;
public AudioClip[] Tracks;

	void Awake () {
		singletone = this;
	}

	public static void playTrack (int n) {
		CurrentTrack = n;
		if(singletone == null || n >= singletone.Tracks.Length) return;
		AudioSource src = singletone.GetComponent<AudioSource>();
		src.clip = singletone.Tracks[n];
		src.Play();
	}

	public static void PlayClipAt (AudioClip clip, bool at3D, Vector3 pos, float volume, float minDist, float maxDist) {
		if(clip == null) return;
		GameObject go = new GameObject("OneShot");
		go.transform.position = pos;
		AudioSource src = go.AddComponent<AudioSource>();
		src.clip = clip;
		src.volume = volume;
		src.minDistance = minDist;
		src.maxDistance = maxDist;
		src.Play();
		Destroy(go, 3f);
	}
}
