/*
 * The sky's star system: TargetStar is the star the sky turns to.
 */
using UnityEngine;

public class SkyboxSwitching : MonoBehaviour {

public static SkyboxSwitching singletone;
public int TargetStar;

	void Awake () {
		singletone = this;
	}
}
