/*
 * Saves and loads a game in slot SAVESLOT: persistentDataPath/save13<slot>.save holds the date,
 * research and each planet's money, people and loan as key=value lines, and save13<slot>.jpg is
 * its preview, by which the save-slot menu knows a slot is filled. Slot 8 is the autosave.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class H_SAVE_LOAD : MonoBehaviour {

public static int SAVESLOT = -1;

	static string PathOf (int slot) {
		return Application.persistentDataPath + "/save13" + slot.ToString();
	}

	public static void SAVE (int slot) {
		USER_UI ui = USER_UI.singletone;
		List<string> lines = new List<string>();
		lines.Add("Date=" + ui.DayOfRule + "," + ui.MonOfRule + "," + ui.YerOfRule);
		string univ = "";
		for(int i = 0; i < ui.UnivDone.Length; i++) univ += ui.UnivDone[i] ? "1" : "0";
		lines.Add("UnivDone=" + univ);
		for(int i = 0; i < ui.AllTERRA.Length; i++)
			if(ui.AllTERRA[i] != null)
				lines.Add("Terra" + i + "=" + ui.AllTERRA[i].ICmoney + "," + ui.AllTERRA[i].PopulationCount + "," + ui.AllTERRA[i].PopulationCountVirt + "," + ui.AllTERRA[i].Credit + "," + ui.AllTERRA[i].CreditorTerra);
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllLines(PathOf(slot) + ".save", lines.ToArray());
		ScreenCapture.CaptureScreenshot(PathOf(slot) + ".jpg");
	}

	/// <summary>
	/// Loads SAVESLOT into the running game; a missing file leaves the game as it is.
	/// </summary>
	public static void LOAD (bool keepCamera, bool refresh) {
		USER_UI ui = USER_UI.singletone;
		if(!File.Exists(PathOf(SAVESLOT) + ".save")) return;
		foreach(string line in File.ReadAllLines(PathOf(SAVESLOT) + ".save")) {
			int eq = line.IndexOf('=');
			if(eq < 0) continue;
			string key = line.Substring(0, eq);
			string[] v = line.Substring(eq + 1).Split(',');
			if(key == "Date") {
				ui.DayOfRule = int.Parse(v[0]); ui.MonOfRule = int.Parse(v[1]); ui.YerOfRule = int.Parse(v[2]);
			}
			else if(key == "UnivDone") {
				for(int i = 0; i < v[0].Length && i < ui.UnivDone.Length; i++) ui.UnivDone[i] = v[0][i] == '1';
			}
			else if(key.StartsWith("Terra")) {
				TERRA t = ui.AllTERRA[int.Parse(key.Substring(5))];
				t.ICmoney = int.Parse(v[0]); t.PopulationCount = int.Parse(v[1]); t.PopulationCountVirt = int.Parse(v[2]);
				t.Credit = int.Parse(v[3]); t.CreditorTerra = int.Parse(v[4]);
			}
		}
		ui.RefreshDate();
		if(refresh) USER_UI.NeedRefresh = true;
	}
}
