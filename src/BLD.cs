/*
 * One building on a planet: its goods stock and requests (Tov, Tov_REQ, ...), the points it adds
 * to its TERRA, its prices and its state (sleeping, ruin, under construction). TERRA reads these
 * fields in ResetBldArray, FormateTable and StatsRefresh. Start joins the building to the nearest
 * planet and counts it there; ChangeCounters keeps the planet's building counters in line while it
 * is awake. At HP 0 a raider (BuildID 99 to 102) is removed and any other building becomes a
 * sleeping ruin that RuinRebuild can replace.
 */
using UnityEngine;

public class BLD : MonoBehaviour {

public int BuildID;
public int BldSizeID;
public int HP = 100;
public TERRA MyTerra;
public int Prior;
public int Humans;
public int Energy;
public int satReq;
public int ConnectionPoint;
public int GlobDownEcology;
public int GlobDownEnergy;
public float SocTransp;
public float Cliff_mod_Fish;

public int BeautyPoint;
public int EcologyPoint;
public int EducationPercent;
public int EducationPoint;
public int EntertainmentPoint;
public int JusticePoint;
public int MedicinePoint;
public int PsyhoPoint;
public int SafetyPoints;

/// <summary>
/// BuildPrefabs index of the building a construction site becomes; -1 for a finished building.
/// </summary>
public int BuildIt = -1;
/// <summary>
/// BuildPrefabs index of the building that stood here before (the ruin's own BuildID); -1 for none.
/// </summary>
public int BuildWas = -1;
public int BridgeCouple;
public BLD HaveBridgeThere;

public int BuildPrice_Metal;
public int BuildPrice_Water;
public int BuildPrice_Zerno;
public int BuildPrice_Accum;
public int BuildPrice_Engine;
public int BuildPrice_ZernoGrapes;
public int BuildPrice_ZernoSalad;
public int BuildPrice_ZernoFruit;
public int BuildPrice_ICmoney;
public int Prod_REQ_ICmoney;
public int Prod_INC_ICmoney;

/// <summary>
/// Goods slots 0 to 29: stock, stock promised to deliveries, capacity, requested amount
/// (negative offers goods), produced amount, and which slots take part in requests.
/// </summary>
public int[] Tov = new int[30];
public int[] TovVIRT = new int[30];
public int[] TovMax = new int[30];
public int[] Tov_REQ = new int[30];
public int[] Tov_PROD = new int[30];
public bool[] Tov_REQVIRT = new bool[30];
public int[] Airport_prod = new int[10];

public bool AllowSleep = true;
public bool Sleep;
public bool isRuin;
public bool Storage;
public bool ImDownBuilding;
public bool ImUndeConstruct;
public bool TakePartInDelivery = true;
public bool NotWorkInNight;

public GameObject[] AlwaysLight;
public GameObject[] FireBurning;
public ParticleSystem[] WorkEmmision;
public Animation AnimationDecor;
public Animation AnimationDecor2;
public Animation Prod_REQ_Animation;
public string Prod_AnimName;
public float lastSpeed;
public AudioSource MyWorkSound;
public GameObject MyZZZAsAllowSleep;
public GameObject ParkingPlace;
/// <summary>
/// Children shown one by one as the storage fills, by RefreshStorageVis.
/// </summary>
public GameObject[] StorageVis;

	void Start () {
		// A building placed in a scene or spawned at run time joins the nearest planet and takes
		// its tag, so that the planet's ResetBldArray finds it.
		if(MyTerra == null) {
			float best = float.MaxValue;
			foreach(TERRA t in USER_UI.singletone != null ? USER_UI.singletone.AllTERRA : new TERRA[0]) {
				if(t == null) continue;
				float d = (t.transform.position - transform.position).sqrMagnitude;
				if(d < best) { best = d; MyTerra = t; }
			}
		}
		if(MyTerra != null && gameObject.tag == "Untagged") gameObject.tag = MyTerra.gameObject.tag;
		if(!Sleep) ChangeCounters(1);
		if(MyTerra != null) MyTerra.RequestBldReset = 3;
		// The other planets take down buildings from the linked planets' lists, so they are all
		// asked to reset, as BuildDestroy does.
		if(ImDownBuilding) USER_UI.TerraCheck = 50f;
		RefreshStorageVis();
	}

	void Update () {
		if(HP > 0 || isRuin) return;
		if(BuildID >= 99 && BuildID <= 102) {
			Destroy(gameObject);
			return;
		}
		// A destroyed building stays as a sleeping ruin of its own type.
		if(!Sleep) {
			Sleep = true;
			ChangeCounters(-1);
		}
		isRuin = true;
		BuildWas = BuildID;
		for(int i = 0; i < WorkEmmision.Length; i++) WorkEmmision[i].enableEmission = false;
		if(MyZZZAsAllowSleep != null) MyZZZAsAllowSleep.SetActive(true);
		if(MyTerra != null) MyTerra.RequestBldReset = 3;
	}

	void OnDestroy () {
		if(!Sleep) ChangeCounters(-1);
	}

	/// <summary>
	/// Adds d to the planet counters this building stands for: +1 when it starts or wakes, -1 when
	/// it sleeps or goes.
	/// </summary>
	public void ChangeCounters(int d) {
		if(MyTerra == null) return;
		if(Storage) MyTerra.StorageCount += d;
		if(BuildID == 40) { MyTerra.PortalCount += d; TERRA.PortalCountGlobal += d; }
		if(BuildID == 153) MyTerra.ShuttleCount += d;
		if(BuildID == 26) TERRA.AirportCountGlobal += d;
		if(BuildID == 10 || BuildID == 158) MyTerra.AtomkaCount += d;
	}

	/// <summary>
	/// Removes the building and asks its planet to rebuild its lists. Every caller passes false for
	/// all four flags, so no effect, sound, refund or message is made here.
	/// </summary>
	public void BuildDestroy(bool fx, bool sound, bool refund, bool message) {
		if(MyTerra != null) MyTerra.RequestBldReset = 3;
		USER_UI.TerraCheck = 50f;
		Destroy(gameObject);
	}

	/// <summary>
	/// Shows as many StorageVis children as the filled share of the storage's capacity.
	/// </summary>
	public void RefreshStorageVis() {
		if(StorageVis.Length == 0) return;
		int have = 0, max = 0;
		for(int i = 0; i < Tov.Length; i++) { have += Tov[i]; max += TovMax[i]; }
		int show = max > 0 ? (have * StorageVis.Length + max - 1) / max : 0;
		for(int i = 0; i < StorageVis.Length; i++) StorageVis[i].SetActive(i < show);
	}
}
