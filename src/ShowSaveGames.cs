/*
 * Backs the save-slot menu. OnEnable marks each slot as filled or empty depending on whether its
 * preview image exists, and ClickDelete removes a slot's files after confirmation. CLickOnSlot
 * leaves the menu and either loads the chosen save or starts a new game behind a black screen. All
 * arrays are indexed by slot number and must be at least as long as SaveIcons.
 */
using UnityEngine;
using System.IO;
using UnityEngine.UI;

public class ShowSaveGames : MonoBehaviour {
	public Image[] SaveIcons;
	public GameObject[] SaveDeleteBtns;
	public GameObject[] SaveBtnWhole;
	public Text[] SaveTime;
	public Sprite SaveIconEmpty;
	public GameObject SlotsWindow;

	/// <summary>
	/// File.Delete does not throw for a missing file, so a slot still clears its UI even if one of
	/// its two files is already gone.
	/// </summary>
	public void ClickDelete(int ID){
		H.Message_Show ("ReallyDelete", "yes", "no", () => {
			File.Delete (Application.persistentDataPath + "/save13" + ID.ToString () + ".jpg");
			File.Delete (Application.persistentDataPath + "/save13" + ID.ToString () + ".save");
			SaveIcons [ID].sprite = SaveIconEmpty;
			SaveIcons [ID].transform.parent.gameObject.SetActive (false);
			SaveDeleteBtns [ID].SetActive (false);
		}, null);
	}


	/// <summary>
	/// Ignored once gameplay is running. ID -1 starts a new game, and a slot whose button is hidden
	/// also starts a new game instead of loading.
	/// </summary>
	public void CLickOnSlot(int ID){
		if (!H.Main_Gameplay) {


			H_SAVE_LOAD.SAVESLOT = ID;
	
			H.singletone.Menu.SetActive (false);
			SlotsWindow.SetActive(false);
			H.singletone.Menu_Play.SetActive (false);
			H.singletone.Menu_Resume.SetActive (true);
		
			H.singletone.Menu_ExitGame.SetActive (false);
			H.singletone.Menu_ExitToMenu.SetActive (true);
			if (USER_UI.singletone == null)
				USER_UI.singletone = H.singletone.SetSingletone;

				H.singletone.BlackScreen (() => {						
					RenderSettings.fogDensity = 0.0019f;
					// The && keeps ID -1 from indexing SaveBtnWhole.
					if (ID != -1 && SaveBtnWhole [ID].activeSelf) {
						H_camera.ChangeCamera ("H_Camera_Main");

						H_SAVE_LOAD.LOAD (false, true);

						H.singletone.UserUI.SetActive (true);
					} else {
						Campain.CurrentTaskID = -1;

						USER_UI.AutoSaveTimer=0f;
						H.singletone.UserUI.SetActive (true);
						USER_UI.singletone.GenLocation ();
						if (H.singletone.Settings_Cutscenes.isOn) {
							USER_UI.singletone.RunCinematic (0);
						}  else {
							USER_UI.singletone.SetGameCamera ();

							H.Show_Cursor();
							USER_UI.singletone.CinamaticUI.SetActive (false);
							USER_UI.singletone.transform.GetChild(0).gameObject.SetActive (true);
							USER_UI.singletone.SetCamDefault ();
						}

					
						H_Sound_Music.playTrack (0);

						USER_UI.singletone.ModeWindow.SetActive (true);
						USER_UI.singletone.SetMode (1);
					}

					// Set in both branches, so later slot clicks are ignored.
					H.Main_Gameplay = true;

	

					if (H.singletone.Menu_BG_3D != null)
						H.singletone.Menu_BG_3D.SetActive (false);
				}, false);
		}
	}

	void OnEnable(){
		for(int i=0; i<SaveIcons.Length; i++){
			// A slot counts as saved when its .jpg preview exists; the .save file itself is not
			// checked here.
			if(File.Exists(Application.persistentDataPath+"/save13"+i.ToString()+".jpg")){ // found save game
				SaveBtnWhole[i].SetActive(true);
				SaveIcons[i].sprite=Img2Sprite.instance.LoadNewSprite(Application.persistentDataPath+"/save13"+i.ToString()+".jpg",100);
				if(SaveDeleteBtns[i]!=null)
					SaveDeleteBtns[i].SetActive(true);

				// The shown time is the preview's last write time in local time. Month and minute
				// are padded to two digits while day and hour are not, and slot 8 is labelled as
				// the autosave.
				System.DateTime dt=System.IO.File.GetLastWriteTime(Application.persistentDataPath+"/save13"+i.ToString()+".jpg");
				if(i==8)
					SaveTime[i].text="Autosave: "+dt.Day+"/"+dt.Month.ToString("00")+" "+dt.DayOfWeek+" "+dt.Hour+":"+dt.Minute.ToString("00");
				else
					SaveTime[i].text=dt.Day+"/"+dt.Month.ToString("00")+" "+dt.DayOfWeek+" "+dt.Hour+":"+dt.Minute.ToString("00");

			}else{ // not found save game
				SaveIcons[i].sprite=SaveIconEmpty;
				SaveBtnWhole[i].SetActive(false);
				if(SaveDeleteBtns[i]!=null)
					SaveDeleteBtns[i].SetActive(false);
			}


		}
	}
}
