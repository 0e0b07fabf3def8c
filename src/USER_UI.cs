/*
 * Drives player actions on the USER_UI controller: choosing a shuttle destination and fuel for the
 * building in BuildHere, opening the trade window of a terra's first matching building, putting
 * groups of buildings to sleep or waking them, and spawning an enemy raid around a target terra's
 * storage. OkMode turns the ModeParams toggles, which SetMode can preset, into the Allow_ flags
 * and the simulation state. IncDate advances a calendar of 30-day months and 12 months, and
 * RefreshDate prints it. Trade limits flow from 15 rows of input fields into per-terra arrays
 * picked by the building's BuildID, and ResetBridgeSettings writes the same empty-field values to
 * both ends of a bridge. Attack ends by calling MassOnOffSys for group 0 with false on terras
 * whose LActive[12] is set.
 */
using UnityEngine;
using UnityEngine.UI;//шрифты
using System.Xml.XPath;

public partial class USER_UI : MonoBehaviour
{
	/// <summary>
	/// Writes the destination terra ID into Stats_RESERVED1[28] and the fuel count into [29] of
	/// BuildHere's terra; st is the index of the pressed button in BtnSelectShuttleTarg, and
	/// ShuttleTargHL is moved onto that button. With UnivDone[56] set, every branch stores half the
	/// fuel: 4 instead of 8, 3 instead of 6, 1 instead of 2.
	/// </summary>
	public void SetShuttleTarg(int st)
	{
		ShuttleTargHL.position = BtnSelectShuttleTarg[st].position;
		if(st==0)
		{
			// Button 0 always targets terra 10, the same index Attack skips when it picks a raid
			// target.
			BuildHere.MyTerra.Stats_RESERVED1[28] = 10;//ID THERE - SYMBOL
			if(UnivDone[56])
			{
			BuildHere.MyTerra.Stats_RESERVED1[29] = 4;//4 - BARYES
			}
			else
			{
			BuildHere.MyTerra.Stats_RESERVED1[29] = 8;//8 - WISH
			}
		}
		else
		if(BuildHere.MyTerra.ID == 11)//если хмм
		{
			// From terra 11, buttons 1 to 3 map straight to TerraFuncLink[0..2], and the trip
			// costs 6 fuel, or 3 with UnivDone[56].
			if(st==1) BuildHere.MyTerra.Stats_RESERVED1[28] = TerraFuncLink[0].ID;
			if(st==2) BuildHere.MyTerra.Stats_RESERVED1[28] = TerraFuncLink[1].ID;
			if(st==3) BuildHere.MyTerra.Stats_RESERVED1[28] = TerraFuncLink[2].ID;
			if(UnivDone[56])
			{
			BuildHere.MyTerra.Stats_RESERVED1[29] = 3;
			}
			else
			{
			BuildHere.MyTerra.Stats_RESERVED1[29] = 6;
			}
		}
		else
		{
			if(st==1)//он хмм
			{
			BuildHere.MyTerra.Stats_RESERVED1[28] = 11;//ID THERE - HTTA
			if(UnivDone[56])
				{
				BuildHere.MyTerra.Stats_RESERVED1[29] = 3;// 3 fuel there - 3 fuel back
				}
				else
				{
				BuildHere.MyTerra.Stats_RESERVED1[29] = 6;//6
				}
			}
			// Buttons 2 and 3 pick one of the other two TerraFuncLink terras, so the target
			// differs from the current terra; e.g. from TerraFuncLink[1], st 2 gives
			// TerraFuncLink[0] and st 3 gives TerraFuncLink[2].
			if(st==2)//первый из трёх два ноо
			{
				if(BuildHere.MyTerra.ID == TerraFuncLink[0].ID) BuildHere.MyTerra.Stats_RESERVED1[28] = TerraFuncLink[1].ID;//ID THERE = первый второй
				if(BuildHere.MyTerra.ID == TerraFuncLink[1].ID) BuildHere.MyTerra.Stats_RESERVED1[28] = TerraFuncLink[0].ID;//ID THERE = второй первый
				if(BuildHere.MyTerra.ID == TerraFuncLink[2].ID) BuildHere.MyTerra.Stats_RESERVED1[28] = TerraFuncLink[0].ID;//ID THERE = третий первый

				if(UnivDone[56])
				{
				BuildHere.MyTerra.Stats_RESERVED1[29] = 1;
				}
				else
				{
				BuildHere.MyTerra.Stats_RESERVED1[29] = 2;
				}
			}
			if(st==3)
			{
				if(BuildHere.MyTerra.ID == TerraFuncLink[0].ID) BuildHere.MyTerra.Stats_RESERVED1[28] = TerraFuncLink[2].ID;//ID THERE = первый третий
				if(BuildHere.MyTerra.ID == TerraFuncLink[1].ID) BuildHere.MyTerra.Stats_RESERVED1[28] = TerraFuncLink[2].ID;//ID THERE = второй третий
				if(BuildHere.MyTerra.ID == TerraFuncLink[2].ID) BuildHere.MyTerra.Stats_RESERVED1[28] = TerraFuncLink[1].ID;//ID THERE = третий второй
				if(UnivDone[56])
				{
				BuildHere.MyTerra.Stats_RESERVED1[29] = 1;
				}
				else
				{
				BuildHere.MyTerra.Stats_RESERVED1[29] = 2;
				}
			}
		}
	}




	/// <summary>
	/// Sets a route on any terra directly rather than through the buttons. A fuelCnt of 10 is
	/// stored as 8, and with UnivDone[56] the values 8, 6 and 2 are halved, matching
	/// SetShuttleTarg; e.g. 10 becomes 8 and then 4, while 3 or any other value is stored as given.
	/// </summary>
	public void SetShuttleTargT(TERRA link, int terraID, int fuelCnt)
	{
		link.Stats_RESERVED1[28] = terraID;
		if(fuelCnt == 10) fuelCnt = 8;
		if(UnivDone[56] && (fuelCnt == 8 || fuelCnt == 2 || fuelCnt == 6))
		{
			link.Stats_RESERVED1[29] = (int)fuelCnt / 2;
		}
		else link.Stats_RESERVED1[29] = fuelCnt;
	}

	/// <summary>
	/// Opens the trade UI of the first occupied slot with BuildID 40 on CurrentTerra, the ID that
	/// SetBuySellSettingsFromText treats as a portal. The for loop is the body of the if, so
	/// nothing is scanned unless the terra has a portal and LOCK_TRADE_PORTAL is shown.
	/// </summary>
	public void AutoOpenPortalUI()
	{
		if(CurrentTerra!=null && CurrentTerra.PortalCount >= 1 && LOCK_TRADE_PORTAL.activeSelf)
		for(int i=0; i<CurrentTerra.AllBldsBOOL.Length; i++)
		{
			if(CurrentTerra.AllBldsBOOL[i] && CurrentTerra.AllBlds[i].BuildID == 40)
			{
				// H.Input_Moving[0] is cleared before BuildListCallNew, and break stops at the
				// first match, so only one window opens.
				H.Input_Moving[0] = false;
				BuildListCallNew(CurrentTerra.AllBlds[i]);
				break;
			}
		}
	}

	/// <summary>
	/// Works like AutoOpenPortalUI but for BuildID 153, which SetBuySellSettingsFromText maps to
	/// the Space_ limits, and is gated on ShuttleCount and LOCK_TRADE_SHUTTLE.
	/// </summary>
	public void AutoOpenShuttleUI()
	{
		if(CurrentTerra!=null && CurrentTerra.ShuttleCount >= 1 && LOCK_TRADE_SHUTTLE.activeSelf)
		for(int i=0; i<CurrentTerra.AllBldsBOOL.Length; i++)
		{
			if(CurrentTerra.AllBldsBOOL[i] && CurrentTerra.AllBlds[i].BuildID == 153)
			{
				H.Input_Moving[0] = false;
				BuildListCallNew(CurrentTerra.AllBlds[i]);
				break;
			}
		}
	}

	/// <summary>
	/// Puts a group of buildings on terra TerrID to sleep when _set is true and wakes them when it
	/// is false. Only occupied slots whose BuildIt is -1 are considered, and BuildSleepToggle is
	/// called only for buildings whose Sleep differs from the wanted state, so repeating a call
	/// changes nothing. A grp of 0 to 9 selects a fixed list of BuildIDs; any other grp touches no
	/// building but still indexes Admin_OnFlag.
	/// </summary>
	public void MassOnOffSys(int TerrID, int grp, bool _set)
	{
		// The flag is shown while the group is awake, and MassOnOff relies on this: it passes the
		// flag's current state as _set, so each press flips the group.
		Admin_OnFlag[grp].SetActive(!_set);
		bool act = _set;
		for(int i=0; i<AllTERRA[TerrID].AllBlds.Length;i++)
		if(AllTERRA[TerrID].AllBldsBOOL[i] && AllTERRA[TerrID].AllBlds[i].BuildIt==-1)
		{
			//контроль реактивного барьера:
			if(grp == 0 && H.In(AllTERRA[TerrID].AllBlds[i].BuildID, new int[] {29, 93, 94, 107, 212, 213}))
			{
				if(act && AllTERRA[TerrID].AllBlds[i].Sleep == false) BuildSleepToggle(AllTERRA[TerrID].AllBlds[i]);
				else if(!act && AllTERRA[TerrID].AllBlds[i].Sleep == true) BuildSleepToggle(AllTERRA[TerrID].AllBlds[i]);
			}
			else
			//контроль:
			if(grp == 1 && H.In(AllTERRA[TerrID].AllBlds[i].BuildID, new int[] {14, 110, 22, 106}))
			{
				if(act && AllTERRA[TerrID].AllBlds[i].Sleep == false) BuildSleepToggle(AllTERRA[TerrID].AllBlds[i]);
				else if(!act && AllTERRA[TerrID].AllBlds[i].Sleep == true) BuildSleepToggle(AllTERRA[TerrID].AllBlds[i]);
			}
			else
			//закуп:
			if(grp == 2 && H.In(AllTERRA[TerrID].AllBlds[i].BuildID, new int[] {11, 36, 111, 44, 48}))
			{
				if(act && AllTERRA[TerrID].AllBlds[i].Sleep == false) BuildSleepToggle(AllTERRA[TerrID].AllBlds[i]);
				else if(!act && AllTERRA[TerrID].AllBlds[i].Sleep == true) BuildSleepToggle(AllTERRA[TerrID].AllBlds[i]);
			}
			else
			//заклад:
			if(grp == 3 && H.In(AllTERRA[TerrID].AllBlds[i].BuildID, new int[] {13, 69, 113, 145}))
			{
				if(act && AllTERRA[TerrID].AllBlds[i].Sleep == false) BuildSleepToggle(AllTERRA[TerrID].AllBlds[i]);
				else if(!act && AllTERRA[TerrID].AllBlds[i].Sleep == true) BuildSleepToggle(AllTERRA[TerrID].AllBlds[i]);
			}
			else
			//продажа на рынок:
			if(grp == 4 && H.In(AllTERRA[TerrID].AllBlds[i].BuildID, new int[] {23, 112, 115}))
			{
				if(act && AllTERRA[TerrID].AllBlds[i].Sleep == false) BuildSleepToggle(AllTERRA[TerrID].AllBlds[i]);
				else if(!act && AllTERRA[TerrID].AllBlds[i].Sleep == true) BuildSleepToggle(AllTERRA[TerrID].AllBlds[i]);
			}
			else
			//вр.Стаза:
			if(grp == 5 && H.In(AllTERRA[TerrID].AllBlds[i].BuildID, new int[] {1, 63, 64, 65}))
			{
				if(act && AllTERRA[TerrID].AllBlds[i].Sleep == false) BuildSleepToggle(AllTERRA[TerrID].AllBlds[i]);
				else if(!act && AllTERRA[TerrID].AllBlds[i].Sleep == true) BuildSleepToggle(AllTERRA[TerrID].AllBlds[i]);
			}
			else
			//фабрики:
			if(grp == 6 && H.In(AllTERRA[TerrID].AllBlds[i].BuildID, new int[] {9, 66,67,68, 148, 185}))
			{
				if(act && AllTERRA[TerrID].AllBlds[i].Sleep == false) BuildSleepToggle(AllTERRA[TerrID].AllBlds[i]);
				else if(!act && AllTERRA[TerrID].AllBlds[i].Sleep == true) BuildSleepToggle(AllTERRA[TerrID].AllBlds[i]);
			}
			else
			//шахты:
			if(grp == 7 && H.In(AllTERRA[TerrID].AllBlds[i].BuildID, new int[] {3, 82, 181,182,183}))
			{
				if(act && AllTERRA[TerrID].AllBlds[i].Sleep == false) BuildSleepToggle(AllTERRA[TerrID].AllBlds[i]);
				else if(!act && AllTERRA[TerrID].AllBlds[i].Sleep == true) BuildSleepToggle(AllTERRA[TerrID].AllBlds[i]);
			}
			else
			//Погрузка:
			if(grp == 8 && H.In(AllTERRA[TerrID].AllBlds[i].BuildID, new int[] {28, 103,104,105, 92}))
			{
				if(act && AllTERRA[TerrID].AllBlds[i].Sleep == false) BuildSleepToggle(AllTERRA[TerrID].AllBlds[i]);
				else if(!act && AllTERRA[TerrID].AllBlds[i].Sleep == true) BuildSleepToggle(AllTERRA[TerrID].AllBlds[i]);
			}
			else
			//Заводы:
			if(grp == 9 && H.In(AllTERRA[TerrID].AllBlds[i].BuildID, new int[] {4, 12, 30, 31, 90, 150}))
			{
				if(act && AllTERRA[TerrID].AllBlds[i].Sleep == false) BuildSleepToggle(AllTERRA[TerrID].AllBlds[i]);
				else if(!act && AllTERRA[TerrID].AllBlds[i].Sleep == true) BuildSleepToggle(AllTERRA[TerrID].AllBlds[i]);
			}
		}

	}

	public void MassOnOff(int grp)
	{
		// E.g. with the flag active, _set is true, so the group sleeps and the flag hides; the
		// next press wakes the group and shows the flag again. StatTerraID selects the terra.
		MassOnOffSys(StatTerraID, grp, Admin_OnFlag[grp].activeSelf);
	}


	/// <summary>
	/// Spawns a raid against one terra. It picks the target and its storage building, marks the
	/// target in UnderAttCliff, and places the units on a ring at a random angle rot around the
	/// storage. It then sets RequestBldReset and calls MassOnOffSys for group 0. AddonTD raises
	/// each wave size, MainShip adds the prefab 102 unit, and without it prefab 101 gets 0 to 2
	/// extra units.
	/// </summary>
	public void Attack(int AddonTD = 0, bool RandomInhabitTerra = false, bool MainShip = true)
	{
		H_Sound_Music.playTrack(14);
		int cc = -1;
		Vector3 ColPosMeteor = Vector3.zero;
		BLD Stor = null;


		//начало выбора цели
		int Maxbuilds = -1;
		// The default target is the terra with the most building slots, skipping index 10; the
		// strict > keeps the first one on ties. For each new leader, its first Storage building
		// becomes Stor, and that building's position, flattened to y 0, becomes the raid centre.
		for(int i=0; i<AllTERRA.Length; i++) if(i!=10 && AllTERRA[i].AllBlds.Length > Maxbuilds)
		{
			cc = i;
			Maxbuilds = AllTERRA[i].AllBlds.Length;
			foreach(BLD colz in AllTERRA[i].AllBlds) if(colz.Storage) { Stor = colz; ColPosMeteor = colz.transform.position; ColPosMeteor.y = 0; break; }
		}

		// Random mode draws any terra other than 10 that has at least one building, until one has
		// a Storage, for at most 1001 draws; if none is found, cc keeps whichever value was
		// assigned last.
		if(RandomInhabitTerra)//если режим рандомной цели
		{
			int sec1 = 0;
			bool found = false;
			while(true)
			{
				int rnd = Random.Range(0, AllTERRA.Length);
				if(rnd != 10 && AllTERRA[rnd].AllBlds.Length>=1)
				{
					cc = rnd;
					foreach(BLD colz in AllTERRA[rnd].AllBlds) if(colz.Storage) { Stor = colz; ColPosMeteor = colz.transform.position; ColPosMeteor.y = 0; found = true; break; }				
				}
				sec1++; if(found || sec1>1000) break;
			}
		}
		//конец выбора цели




		float rot = Random.Range(0f,360f);
		Vector3 BackToCurrentFly = Vector3.zero; int BackToCurrentFlyCou = 0;
		// cc is -1 only when AllTERRA is empty, since any terra has at least 0 slots, against the
		// starting Maxbuilds of -1.
		if(cc != -1)
		{	
			// In simulation mode only the TerraFuncLink[2] marker is checked, matching the group-0
			// call at the end.
			if(SIMULATION)
			{
				if(TerraFuncLink[2].ID == cc) UnderAttCliff[2].SetActive(true);
			}
			else
			{
				if(TerraFuncLink[0].ID == cc) UnderAttCliff[0].SetActive(true);
				if(TerraFuncLink[1].ID == cc) UnderAttCliff[1].SetActive(true);
				if(TerraFuncLink[2].ID == cc) UnderAttCliff[2].SetActive(true);
				if(TerraFuncLink[4].ID == cc) UnderAttCliff[4].SetActive(true);
			}

			// This unit spawns 420 units from the centre on bearing rot, 14 to 16 up, and receives
			// Stor as its Enemy StorageStealLink. Every unit in the raid shares the yaw -rot+90
			// and copies the target terra's tag.
			if(MainShip)
			{
				//БАЗОВЫЙ КОРАБОЛЬ
				GameObject xxx6 = Instantiate(BuildPrefabs[102], ColPosMeteor + Vector3.up*Random.Range(14f,16f) + new Vector3(Mathf.Cos(rot*H.ToRAD)*420f, 0f,Mathf.Sin(rot*H.ToRAD)*420f), Quaternion.Euler(0, -rot+90,0) );			
				xxx6.GetComponent<BLD>().MyTerra = AllTERRA[cc];
				xxx6.gameObject.tag = AllTERRA[cc].gameObject.tag;
				xxx6.transform.GetChild(0).GetComponent<Enemy>().StorageStealLink = Stor;

				// SpecSkat follows this unit, then each prefab 101 unit in turn, ending on the
				// last one spawned.
				SpecSkat.position = xxx6.transform.position;
				SpecSkat.rotation = xxx6.transform.rotation;

				// Every spawned unit adds its position here, so SpecFleet can be placed at the
				// average once all waves exist.
				BackToCurrentFly+=xxx6.transform.position; BackToCurrentFlyCou++;

			}



			// The marker arrow sits 93 units out on the same bearing and is destroyed after 40
			// seconds; for terra ID 11, it and its children move to layer 20.
			GameObject xxx = Instantiate(AttackArrowPref, ColPosMeteor + Vector3.up*5f + new Vector3(Mathf.Cos(rot*H.ToRAD)*93f,0f,    Mathf.Sin(rot*H.ToRAD)*93f), Quaternion.Euler(90 ,0,     rot+90) );			
			if(AllTERRA[cc].ID == 11)
			{ xxx.layer=20; SetChildsLayer(xxx.transform, 20); }
			Destroy(xxx, 40);

			// jj counts the prefab 101 units: 0, or 1 above 25 slots, or 2 above 50, plus
			// AddonTD/3 truncated. E.g. 60 slots and an AddonTD of 4 give 2+1 = 3, plus 0 to 2
			// more when MainShip is false.
			int jj = 0;
			if(AllTERRA[cc].AllBlds.Length>25) jj = 1;
			if(AllTERRA[cc].AllBlds.Length>50) jj = 2;
			if(AllTERRA[cc].AllBlds.Length>80) jj = 2;

			
			jj += (int)(AddonTD*1f/3f);
			if(!MainShip)
			{
				jj += Random.Range(0,3);
			}
			for(int i=0; i<jj; i++)
			{
				//КОРГИ
				GameObject x = Instantiate(BuildPrefabs[101], ColPosMeteor + Vector3.up*Random.Range(22f,27f) + new Vector3(H.GRADcos(rot)*400f+Random.Range(-30f,30f), 0f,H.GRADsin(rot)*400f+Random.Range(-30f,30f)), Quaternion.Euler(0, -rot+90,0) );			
				x.GetComponent<BLD>().MyTerra = AllTERRA[cc];
				x.gameObject.tag = AllTERRA[cc].gameObject.tag;
				BackToCurrentFly+=x.transform.position; BackToCurrentFlyCou++;

				SpecSkat.position = x.transform.position;
				SpecSkat.rotation = x.transform.rotation;
			}
			
			// kk counts the prefab 100 units: 1 up to 50 slots, 2 or 3 above 50, 3 or 4 above 80
			// (the int Random.Range excludes its maximum), plus AddonTD/2. E.g. 60 slots and an
			// AddonTD of 4 give 4 or 5.
			int kk = 1;
			if(AllTERRA[cc].AllBlds.Length>25) kk = 1;
			if(AllTERRA[cc].AllBlds.Length>50) kk = Random.Range(2,4);
			if(AllTERRA[cc].AllBlds.Length>80) kk = Random.Range(3,5);
			kk += (int)(AddonTD*1f/2f);
			for(int i=0; i<kk; i++)
			{
				//КАМЕРИС
				GameObject x = Instantiate(BuildPrefabs[100], ColPosMeteor + Vector3.up*Random.Range(15f,17f) + new Vector3(H.GRADcos(rot)*450f + Random.Range(-20f, 20f), 0,H.GRADsin(rot)*450f + Random.Range(-20f, 20f)), Quaternion.Euler(0, -rot+90,0) );			
				x.GetComponent<BLD>().MyTerra = AllTERRA[cc];
				x.gameObject.tag = AllTERRA[cc].gameObject.tag;
				BackToCurrentFly+=x.transform.position; BackToCurrentFlyCou++;
			}
			
			// mm counts the prefab 99 units: 4, or 6 to 8 above 25 slots, 8 to 11 above 50, 11 to
			// 14 above 80, plus the full AddonTD.
			int mm = 4;
			if(AllTERRA[cc].AllBlds.Length>25) mm = Random.Range(6,9);
			if(AllTERRA[cc].AllBlds.Length>50) mm = Random.Range(8,12);
			if(AllTERRA[cc].AllBlds.Length>80) mm = Random.Range(11,15);
			mm += AddonTD;
			for(int i=0; i<mm; i++)
			{
				//МОНСТРА
				GameObject x = Instantiate(BuildPrefabs[99], ColPosMeteor + Vector3.up*Random.Range(10f,25f) + new Vector3(H.GRADcos(rot)*490f + Random.Range(-27f, 27f), 0,H.GRADsin(rot)*480f + Random.Range(-27f, 27f)), Quaternion.Euler(0, -rot+90,0) );		
				x.GetComponent<BLD>().MyTerra = AllTERRA[cc];
				x.gameObject.tag = AllTERRA[cc].gameObject.tag;
				BackToCurrentFly+=x.transform.position; BackToCurrentFlyCou++;

				// SpecFleet takes the rotation of the last prefab 99 unit.
				SpecFleet.rotation = x.transform.rotation;
			}

			AllTERRA[cc].RequestBldReset = 3;

			// This is the average of every spawned position, including the prefab 102 unit when
			// MainShip is true.
			SpecFleet.position = BackToCurrentFly/BackToCurrentFlyCou;
		}
		// MassOnOffSys is called for group 0 with false on each TerraFuncLink terra whose
		// LActive[12] is set, or only on TerraFuncLink[2] in simulation; each such call also shows
		// Admin_OnFlag[0].
		if(SIMULATION)
		{
			if (TerraFuncLink[2].LActive[12])
			{
				MassOnOffSys(TerraFuncLink[2].ID, 0, false);
			}
		}
		else
		{
			for(int i=0; i<TerraFuncLink.Length; i++)
			{
				if(TerraFuncLink[i].LActive[12])
				{
					MassOnOffSys(TerraFuncLink[i].ID, 0, false);
				}
			}
		}
	}

	/// <summary>
	/// Applies the mode window by copying the ModeParams toggles into the Allow_ flags, then sets
	/// the lock UI from SIMULATION and shows or hides the tower-defence bar. Call it after SetMode
	/// or after manual toggling; Mode_Selected is set last.
	/// </summary>
	public void OkMode()
	{
		LocaRegenBTN.SetActive(true);
		ModeWindow.SetActive(false);

		PointsOfAuthority = 0;
		// Toggles 3 and 4 exclude each other: when both are on, 4 wins, and 3 is switched off
		// before it is read.
		if(ModeParams[3].isOn && ModeParams[4].isOn) ModeParams[3].isOn = false;
		// PointsOfAuthority is 15 with toggle 0 on, and 0 otherwise.
		Allow_AllBlds =  ModeParams[0].isOn; if(Allow_AllBlds == true) PointsOfAuthority = 15;
		Allow_OrbitalOrder = ModeParams[1].isOn;
		Allow_Disaster = ModeParams[2].isOn;
		Allow_DisasterMaradeurs = ModeParams[3].isOn;
		Allow_TOWER_DEFENCE_MODE = ModeParams[4].isOn;
		Allow_UnlimMoney = ModeParams[5].isOn;
		Allow_FreeBuild = ModeParams[6].isOn;
		// Toggle 7 sets the first child Image of UnivIcons to full fill for each index of
		// UnivDone; UnivDone itself is not changed here.
		if(ModeParams[7].isOn) { for(int i=0; i<UnivDone.Length; i++) UnivIcons[i].transform.GetChild(0).gameObject.GetComponent<Image>().fillAmount = 1f; }
		// Toggle 8 switches to simulation: every NewCliff is hidden except [12], which moves to
		// the origin, and LocaRegenBTN, shown at the top of the method, is hidden again. OkMode
		// only ever sets SIMULATION to true.
		if(ModeParams[8].isOn) 
		{ 
			for(int i=0; i<NewCliff.Length; i++)
			{ NewCliff[i].SetActive(false); }
			NewCliff[12].SetActive(true);																	
			NewCliff[12].transform.position = Vector3.zero;
			SkyboxSwitching.singletone.TargetStar = 0;
			SIMULATION = true;

			Campain.singletone.SystemSkip();
			RefillFuncArray();

			LocaRegenBTN.SetActive(false);
		}

		Honor_refresh();

		// The lock UI follows SIMULATION as it stands after toggle 8: the LockInMegapolis buttons
		// lose interactivity, and the two GameObject lists swap visibility.
		if(SIMULATION)
		{
			for(int i=0; i<LockInMegapolis.Length; i++) LockInMegapolis[i].interactable = false;
			for(int i=0; i<LockInMegapolisAsHide.Length; i++) LockInMegapolisAsHide[i].SetActive(false);
			for(int i=0; i<LockInMegapolisAsShow.Length; i++) LockInMegapolisAsShow[i].SetActive(true);
		}
		else
		{
			for(int i=0; i<LockInMegapolis.Length; i++) LockInMegapolis[i].interactable = true;
			for(int i=0; i<LockInMegapolisAsHide.Length; i++) LockInMegapolisAsHide[i].SetActive(true);
			for(int i=0; i<LockInMegapolisAsShow.Length; i++) LockInMegapolisAsShow[i].SetActive(false);
		}
		


		singletone.TD_BottomBar.SetActive(Allow_TOWER_DEFENCE_MODE);
		// TOWERDEF_WAVE is shown plus one, so a stored 0 reads as wave 1.
		singletone.TD_WaveNumOut.text = H_Localization.GetTextLang("Wave", string.Empty) + " " + (TOWERDEF_WAVE+1);
		Mode_Selected = true;

	}
	/// <summary>
	/// Presets the nine toggles without applying them; OkMode reads them later. ID 0 turns on
	/// toggles 0, 5, 6, 7 and 8, ID 1 turns on 1, 2 and 3, and ID 2 turns on only 4; any other ID
	/// leaves the toggles as they are.
	/// </summary>
	public void SetMode(int ID)
	{
		if(ID == 0){ ModeParams[0].isOn = true; ModeParams[5].isOn = true; ModeParams[1].isOn = false; ModeParams[2].isOn = false; ModeParams[3].isOn = false; ModeParams[4].isOn = false; ModeParams[6].isOn = true; ModeParams[7].isOn = true; ModeParams[8].isOn = true; return; }
		if(ID == 1){ ModeParams[0].isOn = false; ModeParams[5].isOn = false; ModeParams[1].isOn = true; ModeParams[2].isOn = true; ModeParams[3].isOn = true; ModeParams[4].isOn = false; ModeParams[6].isOn = false; ModeParams[7].isOn = false; ModeParams[8].isOn = false; return; }
		if(ID == 2){ ModeParams[0].isOn = false; ModeParams[5].isOn = false; ModeParams[1].isOn = false; ModeParams[2].isOn = false; ModeParams[3].isOn = false; ModeParams[4].isOn = true; ModeParams[6].isOn = false; ModeParams[7].isOn = false; ModeParams[8].isOn = false; return; }
	}

	/// <summary>
	/// Tries up to 100 random points, from -380 to 379 on x and z (the int Random.Range), 20 up,
	/// and drops one of OblomokPrefab[0..2] at the first point that qualifies; if no point
	/// qualifies, nothing spawns.
	/// </summary>
	public void DropOblomok(bool setCam = false)
	{
		for(int i=0; i<100; i++)
		{
			RaycastHit hh;
			// BoxCast takes half extents, so this sweeps a box 60 by 10 by 60.
			Vector3 size = new Vector3(60*0.5f,10*0.5f,60*0.5f);
			Vector3 start = Vector3.up*20 + Vector3.right*Random.Range(-380,380) + Vector3.forward*Random.Range(-380,380);
	 		// The box sweep along (-4,-10,-4) on the RaycastDOF layers only gates the attempt. The
	 		// spawn point comes from the thin ray cast next on the same path, and only a hit below
	 		// y -148 is accepted.
	 		if(Physics.BoxCast(start,size, new Vector3(-4,-10,-4) , out hh, H.ZeroAngle, 250000,RaycastDOF))
		 	{

			 	if(Physics.Raycast(start, new Vector3(-4,-10,-4), out hh, 250000,RaycastDOF))
				{
					if(hh.point.y < -148)
					{
						Instantiate(OblomokPrefab[Random.Range(0,3)], hh.point, H.ZeroAngle);
						// With setCam, SpecOblom is moved to the wreck.
						if(setCam)
						SpecOblom.position = hh.point;
						break;
					}
				}
		 	}

		}


	}

	/// <summary>
	/// Starts the calendar on day 1 of month 1 of the starting year and redraws DateOut.
	/// </summary>
	public void ResetDate()
	{
		DayOfRule = 1; MonOfRule = 1; YerOfRule = 2100;
		RefreshDate();
	}
	/// <summary>
	/// Each month has 30 days: day 30 of month 12 becomes day 1 of month 1 of the next year, which
	/// also sets InvokePartyAtNight.
	/// </summary>
	public void IncDate()
	{
		DayOfRule++;
		if(DayOfRule == 31)
		{
			DayOfRule = 1;
			MonOfRule ++;
			if(MonOfRule == 13)
			{
				MonOfRule = 1;
				YerOfRule ++;

				InvokePartyAtNight = true;
			}
		}
		// PartyTime runs on each call while the flag stays set; this method never clears the flag.
		if(InvokePartyAtNight)
		{
			PartyTime();
		}
		
		RefreshDate();
	}
	public void RefreshDate()
	{
		// Month names come from the localization keys Month_1 to Month_12; e.g. day 5 of month 3
		// prints 5, then the Month_3 text, then the year.
		DateOut.text = DayOfRule + " " + H_Localization.GetTextLang("Month_"+MonOfRule, "wasas") + " " + YerOfRule;
	}

	/// <summary>
	/// Copies the 15 rows of the SellMore, BuyLess, OnceSell and OnceBuy fields into BuildHere's
	/// terra, choosing the arrays by BuildID: 153 uses the Space_ set, 40 the Portal_ set, and 24
	/// the Bridge1_ or Bridge2_ set chosen by BridgeCouple. Any other ID or couple stores nothing.
	/// </summary>
	public void SetBuySellSettingsFromText()
	{
	    for(int i = 0; i < 15; i++)
	    {
	    	SellMore[i].text = SellMore[i].text.Replace("-", string.Empty);
	    	BuyLess[i].text = BuyLess[i].text.Replace("-", string.Empty);
	    	OnceSell[i].text = OnceSell[i].text.Replace("-", string.Empty);
	    	OnceBuy[i].text = OnceBuy[i].text.Replace("-", string.Empty);

	    	BuyLess[i].text.Replace("0", string.Empty);
	    	OnceSell[i].text.Replace("0", string.Empty);
	    	OnceBuy[i].text.Replace("0", string.Empty);

	    	if(BuildHere.BuildID == 153)
	    	{
		    	// An empty SellMore field stores 77777 and any other empty field stores 0, the
		    	// same values ResetBridgeSettings writes. Int32.Parse throws FormatException for
		    	// non-numeric text and OverflowException outside the int range; rows before the
		    	// failing one keep their new values.
		    	if(SellMore[i].text == string.Empty) BuildHere.MyTerra.Space_SellMore[i] = 77777;
		    	else BuildHere.MyTerra.Space_SellMore[i] = System.Int32.Parse(SellMore[i].text);
		    	if(BuyLess[i].text == string.Empty) BuildHere.MyTerra.Space_BuyLess[i] = 0;
		    	else BuildHere.MyTerra.Space_BuyLess[i] = System.Int32.Parse(BuyLess[i].text);
		    	if(OnceSell[i].text == string.Empty) BuildHere.MyTerra.Space_OnceSell[i] = 0;
		    	else BuildHere.MyTerra.Space_OnceSell[i] = System.Int32.Parse(OnceSell[i].text);
		    	if(OnceBuy[i].text == string.Empty) BuildHere.MyTerra.Space_OnceBuy[i] = 0;
		    	else BuildHere.MyTerra.Space_OnceBuy[i] = System.Int32.Parse(OnceBuy[i].text);
			}
	    	else
	    	if(BuildHere.BuildID == 40)
	    	{
		    	if(SellMore[i].text == string.Empty) BuildHere.MyTerra.Portal_SellMore[i] = 77777;
		    	else BuildHere.MyTerra.Portal_SellMore[i] = System.Int32.Parse(SellMore[i].text);
		    	if(BuyLess[i].text == string.Empty) BuildHere.MyTerra.Portal_BuyLess[i] = 0;
		    	else BuildHere.MyTerra.Portal_BuyLess[i] = System.Int32.Parse(BuyLess[i].text);
		    	if(OnceSell[i].text == string.Empty) BuildHere.MyTerra.Portal_OnceSell[i] = 0;
		    	else BuildHere.MyTerra.Portal_OnceSell[i] = System.Int32.Parse(OnceSell[i].text);
		    	if(OnceBuy[i].text == string.Empty) BuildHere.MyTerra.Portal_OnceBuy[i] = 0;
		    	else BuildHere.MyTerra.Portal_OnceBuy[i] = System.Int32.Parse(OnceBuy[i].text);
	    	}
	    	else
	    	if(BuildHere.BuildID == 24)
	    	{
	    		// Each terra keeps two bridge slots, and BridgeCouple picks which one this bridge
	    		// edits.
	    		if(BuildHere.BridgeCouple == 1)
	    		{
			    	if(SellMore[i].text == string.Empty) BuildHere.MyTerra.Bridge1_SellMore[i] = 77777;
			    	else BuildHere.MyTerra.Bridge1_SellMore[i] = System.Int32.Parse(SellMore[i].text);
			    	if(BuyLess[i].text == string.Empty) BuildHere.MyTerra.Bridge1_BuyLess[i] = 0;
			    	else BuildHere.MyTerra.Bridge1_BuyLess[i] = System.Int32.Parse(BuyLess[i].text);
			    	if(OnceSell[i].text == string.Empty) BuildHere.MyTerra.Bridge1_OnceSell[i] = 0;
			    	else BuildHere.MyTerra.Bridge1_OnceSell[i] = System.Int32.Parse(OnceSell[i].text);
			    	if(OnceBuy[i].text == string.Empty) BuildHere.MyTerra.Bridge1_OnceBuy[i] = 0;
			    	else BuildHere.MyTerra.Bridge1_OnceBuy[i] = System.Int32.Parse(OnceBuy[i].text);
	    		}
	    		else
	    		if(BuildHere.BridgeCouple == 2)
	    		{
			    	if(SellMore[i].text == string.Empty) BuildHere.MyTerra.Bridge2_SellMore[i] = 77777;
			    	else BuildHere.MyTerra.Bridge2_SellMore[i] = System.Int32.Parse(SellMore[i].text);
			    	if(BuyLess[i].text == string.Empty) BuildHere.MyTerra.Bridge2_BuyLess[i] = 0;
			    	else BuildHere.MyTerra.Bridge2_BuyLess[i] = System.Int32.Parse(BuyLess[i].text);
			    	if(OnceSell[i].text == string.Empty) BuildHere.MyTerra.Bridge2_OnceSell[i] = 0;
			    	else BuildHere.MyTerra.Bridge2_OnceSell[i] = System.Int32.Parse(OnceSell[i].text);
			    	if(OnceBuy[i].text == string.Empty) BuildHere.MyTerra.Bridge2_OnceBuy[i] = 0;
			    	else BuildHere.MyTerra.Bridge2_OnceBuy[i] = System.Int32.Parse(OnceBuy[i].text);
	    		}
	    	}
	    }
	}

	/// <summary>
	/// Restores the empty-field defaults for all 15 rows in the bridge slot chosen by BridgeCouple,
	/// on both this terra and HaveBridgeThere's terra, so both ends carry the same limits.
	/// SetBuySellSettingsAsText runs only after both ends are written.
	/// </summary>
	public void ResetBridgeSettings()
	{
	    for(int i = 0; i < 15; i++)
	    {
    		if(BuildHere.BridgeCouple == 1)
    		{
		    	BuildHere.MyTerra.Bridge1_SellMore[i] = 77777;
		    	BuildHere.MyTerra.Bridge1_BuyLess[i] = 0;
		    	BuildHere.MyTerra.Bridge1_OnceBuy[i] = 0;
		    	BuildHere.MyTerra.Bridge1_OnceSell[i] = 0;

		    	BuildHere.HaveBridgeThere.MyTerra.Bridge1_SellMore[i] = 77777;
		    	BuildHere.HaveBridgeThere.MyTerra.Bridge1_BuyLess[i] = 0;
		    	BuildHere.HaveBridgeThere.MyTerra.Bridge1_OnceBuy[i] = 0;
		    	BuildHere.HaveBridgeThere.MyTerra.Bridge1_OnceSell[i] = 0;
    		}
    		else
    		if(BuildHere.BridgeCouple == 2)
    		{
		    	BuildHere.MyTerra.Bridge2_SellMore[i] = 77777;
		    	BuildHere.MyTerra.Bridge2_BuyLess[i] = 0;
		    	BuildHere.MyTerra.Bridge2_OnceBuy[i] = 0;
		    	BuildHere.MyTerra.Bridge2_OnceSell[i] = 0;

		    	BuildHere.HaveBridgeThere.MyTerra.Bridge2_SellMore[i] = 77777;
		    	BuildHere.HaveBridgeThere.MyTerra.Bridge2_BuyLess[i] = 0;
		    	BuildHere.HaveBridgeThere.MyTerra.Bridge2_OnceBuy[i] = 0;
		    	BuildHere.HaveBridgeThere.MyTerra.Bridge2_OnceSell[i] = 0;
    		}
	    }

	    SetBuySellSettingsAsText();
	}
}
