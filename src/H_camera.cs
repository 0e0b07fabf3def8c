/*
 * One of the scene's game cameras (H_Camera_Main, H_Camera_MainISO, H_Camera_Turist). Only the
 * one chosen by ChangeCamera is active; it keeps its pan position and pan limits and can be shaken.
 */
using System.Collections.Generic;
using UnityEngine;

public class H_camera : MonoBehaviour {

public static H_camera CurCamera;
private static List<H_camera> All = new List<H_camera>();

public Vector2 Pan_Limit_X_min_max = new Vector2(-300f, 300f);
public float PaningX;
public float PaningZ;
public float Shake;

	void Awake () {
		All.Add(this);
		if(CurCamera == null) CurCamera = this;
	}

	void OnDestroy () {
		All.Remove(this);
	}

	/// <summary>
	/// Activates the camera object with that name and deactivates the others.
	/// </summary>
	public static void ChangeCamera (string name) {
		foreach(H_camera c in All) {
			c.gameObject.SetActive(c.gameObject.name == name);
			if(c.gameObject.name == name) CurCamera = c;
		}
	}

	public static void ShakeOnce (float power) {
		if(CurCamera != null) CurCamera.Shake = power;
	}

	void LateUpdate () {
		H.Fade(ref Shake, 0f, 10f);
		transform.position = new Vector3(Mathf.Clamp(PaningX, Pan_Limit_X_min_max.x, Pan_Limit_X_min_max.y), transform.position.y, PaningZ)
			+ new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f) * Shake * 0.05f;
	}
}
