/*
 * Saves and loads a game in slot SAVESLOT: persistentDataPath/save13<slot>.save holds the date and
 * hour, the mode flags, the research (done, chosen, fills), each planet's money, people, loan and
 * research points, and each planet's buildings with their state as key=value lines, and
 * save13<slot>.jpg is its preview, by which the save-slot menu knows a slot is filled. Slot 8 is
 * the autosave.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class H_SAVE_LOAD : MonoBehaviour {

public static int SAVESLOT = -1;

	static string PathOf (int slot) {
		return Application.persistentDataPath + "/save13" + slot.ToString();
	}

	static string F (float f) { return f.ToString("R", CultureInfo.InvariantCulture); }
	static float P (string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
	static int[] Ints (string s) { return System.Array.ConvertAll(s.Split(' '), int.Parse); }

	static Image Fill (USER_UI ui, int i) {
		return ui.UnivIcons[i].transform.GetChild(0).gameObject.GetComponent<Image>();
	}

	/// <summary>
	/// The buildings that stand on the planet: the scene objects with its tag that carry a BLD.
	/// </summary>
	static List<BLD> BuildingsOf (TERRA t) {
		List<BLD> list = new List<BLD>();
		foreach(GameObject go in GameObject.FindGameObjectsWithTag(t.gameObject.tag))
			if(go.GetComponent<BLD>() != null) list.Add(go.GetComponent<BLD>());
		return list;
	}

	public static void SAVE (int slot) {
		USER_UI ui = USER_UI.singletone;
		List<string> lines = new List<string>();
		lines.Add("Date=" + ui.DayOfRule + "," + ui.MonOfRule + "," + ui.YerOfRule + "," + USER_UI.HourOut);
		lines.Add("Mode=" + ui.Allow_AllBlds + "," + ui.Allow_OrbitalOrder + "," + ui.Allow_Disaster + "," + ui.Allow_DisasterMaradeurs + "," + ui.Allow_TOWER_DEFENCE_MODE
			+ "," + ui.Allow_UnlimMoney + "," + ui.Allow_FreeBuild + "," + USER_UI.SIMULATION + "," + ui.Mode_Selected + "," + USER_UI.PointsOfAuthority);
		string univ = "";
		for(int i = 0; i < ui.UnivDone.Length; i++) univ += ui.UnivDone[i] ? "1" : "0";
		lines.Add("UnivDone=" + univ);
		string research = ui.UniverResearch.ToString();
		for(int i = 0; i < ui.UnivIcons.Length; i++) research += "," + F(Fill(ui, i).fillAmount);
		lines.Add("Research=" + research);
		for(int i = 0; i < ui.AllTERRA.Length; i++)
			if(ui.AllTERRA[i] != null) {
				TERRA t = ui.AllTERRA[i];
				lines.Add("Terra" + i + "=" + t.ICmoney + "," + t.PopulationCount + "," + t.PopulationCountVirt + "," + t.Credit + "," + t.CreditorTerra + "," + t.Stats_Reserved2[3] + "," + t.Stats_Reserved2[4]);
				foreach(BLD b in BuildingsOf(t)) {
					Vector3 p = b.transform.position;
					lines.Add("Bld" + i + "=" + b.BuildID + "," + F(p.x) + "," + F(p.y) + "," + F(p.z) + "," + F(b.transform.eulerAngles.y) + "," + b.Sleep + "," + b.isRuin
						+ "," + b.BuildIt + "," + b.BuildWas + "," + b.HP + "," + string.Join(" ", b.Tov) + "," + string.Join(" ", b.TovVIRT) + "," + string.Join(" ", b.Tov_REQ));
				}
			}
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllLines(PathOf(slot) + ".save", lines.ToArray());
		ScreenCapture.CaptureScreenshot(PathOf(slot) + ".jpg");
	}

	/// <summary>
	/// Loads SAVESLOT into the running game; a missing file leaves the game as it is. A saved
	/// building takes the place of the scene's building with its BuildID and position, or is made
	/// anew from USER_UI.BuildPrefabs; scene buildings that the save does not hold are removed.
	/// </summary>
	public static void LOAD (bool keepCamera, bool refresh) {
		USER_UI ui = USER_UI.singletone;
		if(!File.Exists(PathOf(SAVESLOT) + ".save")) return;
		List<BLD>[] left = new List<BLD>[ui.AllTERRA.Length];
		for(int i = 0; i < left.Length; i++) left[i] = ui.AllTERRA[i] != null ? BuildingsOf(ui.AllTERRA[i]) : new List<BLD>();
		foreach(string line in File.ReadAllLines(PathOf(SAVESLOT) + ".save")) {
			int eq = line.IndexOf('=');
			if(eq < 0) continue;
			string key = line.Substring(0, eq);
			string[] v = line.Substring(eq + 1).Split(',');
			if(key == "Date") {
				ui.DayOfRule = int.Parse(v[0]); ui.MonOfRule = int.Parse(v[1]); ui.YerOfRule = int.Parse(v[2]);
				USER_UI.HourOut = int.Parse(v[3]);
			}
			else if(key == "Mode") {
				ui.Allow_AllBlds = bool.Parse(v[0]); ui.Allow_OrbitalOrder = bool.Parse(v[1]); ui.Allow_Disaster = bool.Parse(v[2]);
				ui.Allow_DisasterMaradeurs = bool.Parse(v[3]); ui.Allow_TOWER_DEFENCE_MODE = bool.Parse(v[4]); ui.Allow_UnlimMoney = bool.Parse(v[5]);
				ui.Allow_FreeBuild = bool.Parse(v[6]); USER_UI.SIMULATION = bool.Parse(v[7]); ui.Mode_Selected = bool.Parse(v[8]);
				USER_UI.PointsOfAuthority = int.Parse(v[9]);
			}
			else if(key == "UnivDone") {
				for(int i = 0; i < v[0].Length && i < ui.UnivDone.Length; i++) ui.UnivDone[i] = v[0][i] == '1';
			}
			else if(key == "Research") {
				ui.UniverResearch = int.Parse(v[0]);
				for(int i = 1; i < v.Length && i <= ui.UnivIcons.Length; i++) Fill(ui, i - 1).fillAmount = P(v[i]);
			}
			else if(key.StartsWith("Terra")) {
				TERRA t = ui.AllTERRA[int.Parse(key.Substring(5))];
				t.ICmoney = int.Parse(v[0]); t.PopulationCount = int.Parse(v[1]); t.PopulationCountVirt = int.Parse(v[2]);
				t.Credit = int.Parse(v[3]); t.CreditorTerra = int.Parse(v[4]);
				t.Stats_Reserved2[3] = int.Parse(v[5]); t.Stats_Reserved2[4] = int.Parse(v[6]);
				t.RequestBldReset = 3;
			}
			else if(key.StartsWith("Bld")) {
				int ti = int.Parse(key.Substring(3));
				int id = int.Parse(v[0]);
				Vector3 pos = new Vector3(P(v[1]), P(v[2]), P(v[3]));
				bool sleep = bool.Parse(v[5]);
				BLD b = left[ti].Find(x => x.BuildID == id && (x.transform.position - pos).sqrMagnitude < 0.01f);
				if(b != null) {
					left[ti].Remove(b);
					// A building that is running changes its planet's counters as it sleeps or wakes.
					if(b.Sleep != sleep) b.ChangeCounters(sleep ? -1 : 1);
				}
				else {
					if(id >= ui.BuildPrefabs.Length || ui.BuildPrefabs[id] == null) continue;
					// A new building counts itself in Start, by the Sleep set here.
					b = Instantiate(ui.BuildPrefabs[id], pos, Quaternion.Euler(0f, P(v[4]), 0f)).GetComponent<BLD>();
					b.MyTerra = ui.AllTERRA[ti];
					b.gameObject.tag = b.MyTerra.gameObject.tag;
				}
				b.Sleep = sleep; b.isRuin = bool.Parse(v[6]);
				b.BuildIt = int.Parse(v[7]); b.BuildWas = int.Parse(v[8]); b.HP = int.Parse(v[9]);
				b.Tov = Ints(v[10]); b.TovVIRT = Ints(v[11]); b.Tov_REQ = Ints(v[12]);
				if(b.MyZZZAsAllowSleep != null) b.MyZZZAsAllowSleep.SetActive(sleep);
				b.RefreshStorageVis();
			}
		}
		foreach(List<BLD> l in left)
			foreach(BLD b in l) Destroy(b.gameObject);
		ui.RefreshDate();
		if(refresh) USER_UI.NeedRefresh = true;
	}
}
