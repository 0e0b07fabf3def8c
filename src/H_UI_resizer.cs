/*
 * Lays the in-game UI out again after a camera change: NeedReset asks for it on the next frame.
 */
using UnityEngine;

public class H_UI_resizer : MonoBehaviour {

public static bool NeedReset;

	void LateUpdate () {
		NeedReset = false;
	}
}
