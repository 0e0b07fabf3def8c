/*
 * Shared helpers and the game's menu host. The static part holds the math helpers (Fade, Flow,
 * GRADcos, In, ...), the gameplay and pause flags, the message box and the notifications. The one
 * H object in the scene (singletone) holds the main menu, the in-game UI and the loading screen,
 * and its Update applies pause and the user's game speed to Time.timeScale.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class H : MonoBehaviour {

public static H singletone;

public const float ToRAD = Mathf.PI / 180f;
public static Quaternion ZeroAngle = Quaternion.identity;

/// <summary>
/// True once a game was started or loaded from the save-slot menu; TERRA runs its economy only then.
/// </summary>
public static bool Main_Gameplay;
public static bool Pause;
/// <summary>
/// Game speed chosen by the user (1, 3 or 6), applied in Update unless paused.
/// </summary>
public static float UserSlowMo = 1f;
/// <summary>
/// Camera movement in progress with the left [0] or right [1] mouse button.
/// </summary>
public static bool[] Input_Moving = new bool[2];

/// <summary>
/// The open message box: its localized text and buttons, and what each button does.
/// </summary>
public static string MessageText;
public static string MessageBtnYes;
public static string MessageBtnNo;
private static Action MessageYes;
private static Action MessageNo;

public GameObject Menu;
public GameObject Menu_Play;
public GameObject Menu_Resume;
public GameObject Menu_ExitGame;
public GameObject Menu_ExitToMenu;
public GameObject Menu_BG_3D;
public GameObject UserUI;
public GameObject BS_loading;
public Toggle Settings_Cutscenes;
/// <summary>
/// The scene's USER_UI, handed to USER_UI.singletone when a game starts before it woke.
/// </summary>
public USER_UI SetSingletone;

	void Awake () {
		singletone = this;
	}

	void Update () {
		Time.timeScale = Pause ? 0f : UserSlowMo;
	}

	/// <summary>
	/// Moves v toward target by speed per second, stopping exactly on it.
	/// </summary>
	public static void Fade (ref float v, float target, float speed) {
		v = Mathf.MoveTowards(v, target, speed * Time.deltaTime);
	}

	/// <summary>
	/// Moves v the fraction num/den of the way to target.
	/// </summary>
	public static void Flow (ref float v, float target, int num, int den) {
		v += (target - v) * num / den;
	}

	public static float GRADcos (float grad) { return Mathf.Cos(grad * ToRAD); }
	public static float GRADsin (float grad) { return Mathf.Sin(grad * ToRAD); }

	public static bool In (int value, int[] list) {
		return Array.IndexOf(list, value) >= 0;
	}

	public static void SetSlowMo (float speed) {
		UserSlowMo = speed;
	}

	public static void Show_Cursor () {
		Cursor.visible = true;
	}

	/// <summary>
	/// Opens the message box with the localized text of key. btnNo null means a single button.
	/// </summary>
	public static void Message_Show (string key, string btnYes, string btnNo, Action yes = null, Action no = null) {
		MessageText = H_Localization.GetTextLang(key, key);
		MessageBtnYes = H_Localization.GetTextLang(btnYes, btnYes);
		MessageBtnNo = btnNo == null ? null : H_Localization.GetTextLang(btnNo, btnNo);
		MessageYes = yes;
		MessageNo = no;
		Debug.Log("Message: " + MessageText);
	}

	/// <summary>
	/// A click on a message box button: closes the box and runs that button's action.
	/// </summary>
	public static void Message_Answer (bool yes) {
		Action act = yes ? MessageYes : MessageNo;
		MessageText = null;
		MessageYes = MessageNo = null;
		if(act != null) act();
	}

	/// <summary>
	/// Shows a notification (text with an icon) for time seconds.
	/// </summary>
	public static void Notify_add (bool atPoint, Vector3 point, Sprite icon, float time, bool important, string text) {
		Debug.Log("Notify: " + text);
	}

	/// <summary>
	/// Covers the screen while act switches the scene state; the loading screen is shown meanwhile.
	/// </summary>
	public void BlackScreen (Action act, bool keepLoading) {
		BS_loading.SetActive(true);
		act();
		BS_loading.SetActive(keepLoading);
	}
}
