/*
 * Runs the economy of one planet's colony, and several instances share the static totals and
 * counters declared here. ResetBldArray gathers every BLD on objects that carry this object's tag,
 * adds "down" buildings from the first three linked planets, fills the storage and shield lists,
 * and then calls FormateTable to build the delivery pairings in priority order. Update adjusts
 * drone limits, runs any delayed reset, removes goods from storages as the population consumes
 * them, balances energy using an accumulator, and calls StatsRefresh every half second. It also
 * moves the migration counter, kills people at random, switches some buildings off on a schedule,
 * and collects hourly tax. StatsRefresh recomputes goods totals, prices, prestige ratios, health
 * and TaxValue, and Update then reads those values. CreditMechanic, StealMechanic, BirthMechanic,
 * GeatherStats and SetupTradingRequest_portal are public steps that other code drives.
 */
using UnityEngine;

public class TERRA : MonoBehaviour {

//####################################################################
//#######################  DELIVERY LOCAL  ###########################
//####################################################################

public BLD[] DRN_Req;
/// <summary>
/// Together with DRN_Req and DRN_Tov this forms three parallel arrays filled by FormateTable. Entry
/// n says that building DRN_Req[n] may receive goods index DRN_Tov[n] from building DRN_From[n].
/// Entries are ordered by the requester's Prior, then by the provider's Prior, highest first.
/// </summary>
public BLD[] DRN_From;
public int[] DRN_Tov;


//####################################################################
//#######################  HUMAN COUNTER  ############################
//####################################################################

	public float ConsRate_Food;
	/// <summary>
	/// Each rate is multiplied by PopulationCount and Time.deltaTime and added to its consumption
	/// timer in Update. When a timer passes its threshold, one unit of the matching goods leaves a
	/// storage.
	/// </summary>
	public float ConsRate_Water;
	public float ConsRate_Food2;
	public float ConsRate_Food2_bad;
	public float ConsRate_Meb;
	public float ConsRate_Tec;
	public float ConsRate_Gad;
	public float ConsRate_Wine;


//####################################################################
//#############################  FX  #################################
//####################################################################

public Transform WaterLevel;


/// <summary>
/// Frame countdown. Update decrements it while it is positive and calls ResetBldArray and
/// USER_UI.RefreshInfo on the frame it reaches 0. Setting it again before then only delays the
/// single reset.
/// </summary>
public int RequestBldReset;
public int BridgeCoupleID;
public static TERRA LOAD_TERRA;
/// <summary>
/// StatsRefresh indexes elements 0 to 2 whenever the array is non-empty, so a non-empty array needs
/// all three systems.
/// </summary>
public ParticleSystem[] WindFX; //0 (0.2) - 1 (0.5) - 2 (0.8)

/// <summary>
/// Values 10, 11 and 12 switch many formulas in this class: prices, ecology, energy scaling,
/// tourism, tax divisor, drone limits and which buildings ResetBldArray collects.
/// </summary>
public int ID; //PLANET ID

/// <summary>
/// Set to true by every StatsRefresh call and never cleared here.
/// </summary>
public bool AtLeastOneRefresh;
/// <summary>
/// Loan amount. CreditMechanic moves 0.7% of it per call to the planet at CreditorTerra but does
/// not reduce it.
/// </summary>
public int Credit;


public AudioSource MyCitySound;
public SpriteRenderer NightLight1;
public SpriteRenderer NightLight2;
/// <summary>
/// Night-light base alpha, 0.11 × PopulationCount / 400, recomputed in StatsRefresh and scaled by
/// camera distance and lighting in Update.
/// </summary>
private float AlhaTownCalc;
public int SocialTransport; // AUTO (XP, PRESTIGE)
/// <summary>
/// Rebuilt by each StatsRefresh from every active building's SocTransp, minus 7 when exactly one
/// bus stop exists, then rounded into Prestige[10].
/// </summary>
public float SocialTransportAddon; // MANUAL


public int DronesCnt;
public int AgrarCnt;
public int BigCargoCnt;
public int ZeppelinTransport;

public int ICmoneyStart;
/// <summary>
/// Set by StatsRefresh from PopulationIncreasePow and employed residents. Update adds it to ICmoney
/// once per in-game hour from hour 8 to hour 19.
/// </summary>
public int TaxValue;


/// <summary>
/// Every scene object with this planet's tag, found by ResetBldArray. Other planets read this array
/// to pick up buildings flagged ImDownBuilding.
/// </summary>
public GameObject[] GOBldOnTerra;

/// <summary>
/// Active building list built by ResetBldArray. AllBldsBOOL marks filled slots, and FormateTable
/// and Update check that flag before using a slot.
/// </summary>
public BLD[] AllBlds;
public bool[] AllBldsBOOL;


//####################################################################
//#############################  RESIURCE LEVEL  #####################
//####################################################################

public static float WaterADD;
/// <summary>
/// Medicine, justice and food bonuses are instance fields rebuilt from the UnivDone flags in every
/// StatsRefresh. The static ones (water, entertainment, fish, solar, wind, metal, uranium) are
/// shared by all planets.
/// </summary>
public float MedicADD;
public float JudjeADD;
public static float EnterADD;
public float FoodADD;
public static float FishADD;
public static float SolarADD;
public static float WindADD;
public static float MetalADD;
public static float UranADD;

/// <summary>
/// These are per-planet environment levels. Fish is restored from StartFish in each StatsRefresh
/// and then raised by buildings' Cliff_mod_Fish. WindPower feeds wind energy output and the wind
/// effects.
/// </summary>
public float Water; //CURRENT TERRA SOIL COLOR
public float Metal;
public float Uran;
public float WindPower;
public float Fish;
public float Ground;
public float Sunny;


/// <summary>
/// Base values. StatsRefresh copies only StartFish back into Fish; the others are not read in this
/// class.
/// </summary>
public float StartFish;
public float StartWater;
public float StartWindPower;
public float StartGround;
public float StartSunny;


//####################################################################
//#############################  ENERGY BALANCE  #####################
//####################################################################

public float EnergyProduce;

/// <summary>
/// Raw outputs by source. Update combines them into EnergyProduce, scaling wind by WindPower +
/// WindADD, sun by Sunny + SolarADD and the day/night factor, and the sun ring by 0.4 + 0.6 × the
/// day/night factor.
/// </summary>
public float EnergyProduce_Wind;
public float EnergyProduce_Sun;
public float EnergyProduce_SunRing;
public float EnergyProduce_Atom;
public float EnergyProduce_Capsule;
public float EnergyProduce_Beacon;

/// <summary>
/// Amount the accumulator currently supplies. Update sets it to the gap between EnergyRequire and
/// the other sources, and drops it to 0 when the gap closes or the charge runs out.
/// </summary>
public float EnergyProduce_Accum;
/// <summary>
/// Drain meter for the current accumulator charge. It grows by EnergyProduce_Accum × 0.000392 per
/// second and the charge ends when it passes 1.
/// </summary>
public float EnergyProduce_Accum_usage;

/// <summary>
/// Static totals from the linked planet's buildings. Only the instance that is USER_UI's current
/// planet recomputes them at the start of its StatsRefresh; every other instance reads them as
/// left.
/// </summary>
public static int GlobDownEnergy;
/// <summary>
/// Starts at 100 and has each awake linked building's GlobDownEcology added; each StatsRefresh
/// copies it into Ecol.
/// </summary>
public static int GlobDownEcology = 100;

public static int EnergyRequireDown = 0;
/// <summary>
/// Supply ratio GlobDownEnergy / EnergyRequireDown clamped to 0..1, or 0 when nothing requires
/// energy.
/// </summary>
public static float EnergyAffectDown = 1;

/// <summary>
/// Shared half-second timer. Each active instance adds its unscaled frame time, and whichever
/// instance pushes it past 0.5 runs its own StatsRefresh, which resets it to 0.
/// </summary>
public static float statsRefresh = 1;
public static int AccumStationsDOWNCount;

#region Population

/// <summary>
/// Migration accumulator. It grows by PopulationIncreasePow / 120 per second, and crossing +1 or −1
/// moves PopulationWISH one step and resets the accumulator.
/// </summary>
public float PopulationIncrease;
/// <summary>
/// Growth pressure from StatsRefresh. It also drives TaxValue and is stored in Stats_Prestige.
/// </summary>
public float PopulationIncreasePow;

public int PopulationPlaceMax;  //MAX AVAILABLE PLACE FOR POPULATION
public int PopulationPlaceECO; //MAX AVAILABLE PLACE FOR ECO POPULATION

public int PopulationCount;  //MAIN POPULATION COUNT
public int PopulationCountTotalTourism;  //ALL PLANET POPULATION COUNT /10 
public int PopulationIll; // ILL population Count

public int PopulationTourists;  //CURRENT TURISTS
public int PopulationTouristsVirt;  //CURRENT TURISTS
public int GlobalTouristsPlace;
public int GlobalVisitorsPlace;


public int PopulationOnWeekend;
/// <summary>
/// Each unit adds 0.05 × FinalGeather to FoodADD in StatsRefresh.
/// </summary>
public int FekalijCount;

/// <summary>
/// Birth, random death and the birth-death roll change this together with PopulationCount.
/// </summary>
public int PopulationCountVirt;  //VIRT PEOPLE
/// <summary>
/// Clamped to −15..15 in Update and never allowed below −PopulationCount.
/// </summary>
public int PopulationWISH;  // MIGRATION COUNTER (only random)
/// <summary>
/// Sum of negative Humans over awake buildings, rebuilt in StatsRefresh. It is scaled by 1.4 for
/// some building IDs when LActive[13] is set.
/// </summary>
public int PopulationWorkersREQ;  // WORKER NEED PLACE COUNT
/// <summary>
/// Residents plus migrants, capped at PopulationWorkersREQ.
/// </summary>
public int PopulationWORKS; //WORKS POPULATION
/// <summary>
/// Residents plus migrants above PopulationWorkersREQ, never below 0. Update charges a third of it
/// (a fifteenth on planet 10) each tax hour.
/// </summary>
public int PopulationBEZROB; //UNEMPLOY POPULATION
public int PopulationMIGRANT; // RANDOM POPULATION AMOUNT

#endregion

public int AccumStationsCount;
/// <summary>
/// Energy demand, rebuilt in StatsRefresh as the sum of scaled negative building Energy, so it ends
/// up positive or 0.
/// </summary>
public float EnergyRequire;

#region GLOBAL STANDART BLDs COUNT - special coeff


/// <summary>
/// Any positive value adds 0.05 to the food, justice and medicine bonuses and cuts food consumption
/// by 7% in Update.
/// </summary>
public static int BeitCountGlobal;
/// <summary>
/// Each counted building adds 0.07 to JudjeADD.
/// </summary>
public static int CapitolCntGlobal;
public static int UniverCountGlobal;
public int ReciverCountLocal;
public static int ResearchCentrCountGlobal;
public static int ParliamentCentrCountGlobal;
public static int AirportCountGlobal;
public static int FirePostCountGlobal;
public static int UniverCountBuilded;
public static int BridgeTwoSideCountGlobal;
public static int AccumCountGlobal;
public static int OfficeCountGlobal;
public static int TownSquareGlobal;
public static int MedicineGlobal;
public static int JusticeGlobal;
public static int SaladGlobal;
public static int PortalCountGlobal;
public static int MateriaCountGlobal;
public static int WaterCountGlobal;
public static int PoleCountGlobal;
public static int Print3DCountGlobal;
public static int HousesPlaceGlobal;
public static int ReciverCountGlobal;
public static int OrbiteCoreGlobal;
public static int FortifGlobal;
public static int EcowallGlobal;
public static int BeaconGlobal;
public static int WaterlineGlobal;
public static int SatteliteGlobal;
public static int SolarRingGlobal;
public static int SolarScanerGlobal;
public int StorageCount;
#endregion

public int MetalCount;
public int MetalCountGrade1;
public int MetalCountGrade2;
public int MetalCountGrade3;
public int MetalCountOrbital;
public int StorageAllMaxPlace;
public int StorageAllMaxPlaceAndFood;

public int BankCount;
public int AdminCount;
public int DostoprimCount;
public int WaterCount1;
public int WaterCount2;
public int WaterCount3;
public int OceanCnt;
public int PoleCountOpen;
public int PoleCountOpenBig;
public int PoleCountClosed;
public int PoleCountClosedBig;
public int PoleCountClosedVert;
public int PoleCountClosedUnderwater;
public int PoleCountOrbital;
public int SaladCountOrbital;
public int MarketCount;
/// <summary>
/// When it equals exactly 1, StatsRefresh subtracts 7 from SocialTransportAddon.
/// </summary>
public int BusStopCnt;

public int Print3DCount;
public int Print3DCountOrbital;
public int PrintSPEC_T;
public int PrintSPEC_F;
public int PrintSPEC_G;

public int FishCount1;
public int GrapesCount1;
public int SaladCount1;
public int FruitsCount1;
public int WineCount1;

public int RecycledCount;
public int DroneStationCnt;
public int MegafabricCount;
public int UranCount;
public int UranUnderWaterCount;
public int UranCountGrade1;
public int UranCountGrade2;
public int UranCountGrade3;
public int UranCountFilter;
public int AtomkaCount;
public int AtomkaCountOrbital;
/// <summary>
/// SetupTradingRequest_portal divides by this, so it must be at least 1 before that call. The
/// per-portal shares add up to the full amount only when it matches the number of BuildID 40
/// buildings in AllBlds.
/// </summary>
public int PortalCount;
public int ShuttleCount;
public int BridgeCountG1;
public int BridgeCountG2;


//####################################################################
//#############################  HUMAN USAGES  #######################
//####################################################################

	public float ConsumptionTimerFood = 0;
	/// <summary>
	/// Each consumption timer collects population × rate × time, some also scaled by EcoMultiplyer.
	/// In Update the food, water, food2, furniture, technique, gadget and wine timers fire above
	/// 10; the two "bad" timers fire above 30.
	/// </summary>
	public float ConsumptionTimerWater = 0;
	public float ConsumptionTimerFood2 = 0;
	public float ConsumptionTimerFood2_ECO = 0;
	public float ConsumptionTimerFood2_BAD = 0;
	public float ConsumptionTimerFood2_BAD_ECO = 0;
	public float ConsumptionTimerWine = 0;
	public float ConsumptionTimerMebel = 0;
	public float ConsumptionTimerTechnique = 0;
	public float ConsumptionTimerGadget = 0;
	
	
	
//####################################################################
//#############################  PRESTIGE  ###########################
//####################################################################
	public int Psyho;
	/// <summary>
	/// Static sum of ConnectionPoint over awake linked buildings, recomputed only by the current
	/// planet's instance. Planet 10 uses it for Prestige[14].
	/// </summary>
	public static int Connect;
	/// <summary>
	/// StatsRefresh resets Med and Just to 4 and the other points to 0, then adds building points
	/// and scales them by bonuses and efficiency.
	/// </summary>
	public int Med = 0;
	public int Entert = 0;
	public int Just = 0;
	public int Educ = 0;
	public int EducADD = 0;
	public int Safe = 0;
	public int Beaut = 0;
	/// <summary>
	/// Satellite demand summed from building satReq. Planet 10 divides Connect by it for
	/// Prestige[14].
	/// </summary>
	public int ReqSattelitePoints = 0;
	
	
	/// <summary>
	/// Drone limits. Update overwrites them each frame by planet ID and UnivDone[35], so inspector
	/// values last only until the first gameplay frame.
	/// </summary>
	public int LimDroneSimpl = 10;
	public int LimDroneAgrar = 8;
	public int LimDroneGruz = 5;
	public int LimZappel = 5;
	public int LimDOSTOPRIM = 5;


//####################################################################
//#############################  EVENTS  #############################
//####################################################################

	public string CustomName = "-";

	/// <summary>
	/// Event flags, read by index. The inline comments elsewhere name them: 0 and 1 news, 2
	/// breakdowns, 3 bad weather, 4 bad shield, 5 matriarhat, 7 midday shutdown, 8 barier, 9 lost,
	/// 10 underwater, 12 foglex, 13 strike, 14 tvap.
	/// </summary>
	public bool[] LActive = new bool[15];
	public int[] LSignDateY = new int[12];
	public int[] LSignDateM = new int[12];
	public int[] LSignDateD = new int[12];


	#region Colonization Loans
	/// <summary>
	/// Index into USER_UI.singletone.AllTERRA of the lender. CreditMechanic uses it whenever Credit
	/// is non-zero, so it must be valid before a loan is set.
	/// </summary>
	public int CreditorTerra = -1;
	/// <summary>
	/// These three arrays are rolling 30-slot histories. StatsRefresh writes the newest value into
	/// the last slot, and GeatherStats shifts everything one slot toward index 0.
	/// </summary>
	public int[] Stats_Finances = new int[30];
	public int[] Stats_Population = new int[30];
	public float[] Stats_Prestige = new float[30];
	#endregion


	#region Portal Trading
	/// <summary>
	/// Per-goods trade thresholds and one-off amounts for the first 15 goods indices, read by
	/// SetupTradingRequest_portal.
	/// </summary>
	public int[] Portal_SellMore = new int[15];
	public int[] Portal_BuyLess = new int[15];
	public int[] Portal_OnceSell = new int[15];
	public int[] Portal_OnceBuy  = new int[15];
	#endregion


	#region Bridge1 Trading
	public int[] Bridge1_SellMore = new int[15];
	public int[] Bridge1_BuyLess = new int[15];
	public int[] Bridge1_OnceSell = new int[15];
	public int[] Bridge1_OnceBuy = new int[15];
	#endregion


	#region Bridge2 Trading
	public int[] Bridge2_SellMore = new int[15];
	public int[] Bridge2_BuyLess = new int[15];
	public int[] Bridge2_OnceSell = new int[15];
	public int[] Bridge2_OnceBuy = new int[15];
	#endregion


	#region International Space-Talk
	public int[] Space_SellMore = new int[15];
	public int[] Space_BuyLess = new int[15];
	public int[] Space_OnceSell = new int[15];
	public int[] Space_OnceBuy = new int[15];
	#endregion

	#region IceArm Trading
	public int[] Ice_SellMore = new int[15];
	public int[] Ice_BuyLess = new int[15];
	public int[] Ice_OnceSell = new int[15];
	public int[] Ice_OnceBuy = new int[15];
	#endregion

	[HideInInspector]
	public int[] Stats_TovProduced = new int[30];
	[HideInInspector]
	public int[] Stats_TovBuys = new int[30];
	[HideInInspector]
	public int[] Stats_TovConsumeProd = new int[30];
	/// <summary>
	/// Counts, per goods index, the units removed by population consumption and by accumulator
	/// charging in Update.
	/// </summary>
	[HideInInspector]
	public int[] Stats_TovConsumeHumans = new int[30];
	[HideInInspector]
	public int[] Stats_TovSales = new int[30];
	[HideInInspector]
	public int[] Stats_TovOnBuilding = new int[30];
	public int[] Stats_Reserved2 = new int[30]; //0birth full 1birth , 2birth died 3 starve 4extr grait dep  5precarity   6under adm grait  7short circut  8sickness  9 stagnation
	public int[] Stats_Reserved3 = new int[30];
	/// <summary>
	/// Running totals by index as used here: 3 unemployment payments, 10 tax income, 17 loan paid,
	/// 18 loan received, 22 random deaths, 25 theft.
	/// </summary>
	public int[] Stats_RESERVED1 = new int[100];



	public int ICmoney = 7000;



	/// <summary>
	/// Satisfaction ratios, all clamped to 0..1 at the end of StatsRefresh. Among them are 0 and 1
	/// basic goods per head, 2 energy, 3 medicine, 5 justice, 6 education, 7 ecology, 10 transport
	/// (psyho on planet 10) and 14 tourism or satellites.
	/// </summary>
	public float[] Prestige = new float[20];
	public float HealthAffect = 1;
	public float HealthWeatherAffect = 1;
	/// <summary>
	/// Step value taken from HealthAffect: 1, 0.95, 0.8, 0.6 or 0.4. It scales PopulationAffect and
	/// sets the random death chance.
	/// </summary>
	public float HealthAffectMultiplyer = 1;

	/// <summary>
	/// Storage buildings found by ResetBldArray, in AllBlds order. Consumption in Update always
	/// takes from the first listed storage that still has the goods.
	/// </summary>
	public BLD[] AllStrg = new BLD[40];
	public bool[] AllStrgBOOL = new bool[40];

	/// <summary>
	/// Buildings with BuildID 213, collected by ResetBldArray.
	/// </summary>
	public BLD[] AllShld = new BLD[30];
	public bool[] AllShldBOOL = new bool[30];




	/// <summary>
	/// Units held in storage buildings, summed in StatsRefresh. Goods 0 in BuildIDs 216–218 is left
	/// out.
	/// </summary>
	public int[] TovCntAll = new int[20];
	/// <summary>
	/// Goods held by non-storage producers whose request for that goods is 0, each building capped
	/// at 1000 per goods.
	/// </summary>
	public int[] TovCntIndelivered = new int[20];
	/// <summary>
	/// TovVIRT totals from storages plus unrequested producer stock. SetupTradingRequest_portal
	/// compares these against the portal thresholds.
	/// </summary>
	public int[] TovCntSuperAlllVirt = new int[20];


	/// <summary>
	/// Local prices set by StatsRefresh from stock, with fixed overrides on planet 10.
	/// </summary>
	public int[] TovPrice = new int[20];



	/// <summary>
	/// Share of housing places that are not eco houses: 1 with no housing, 0 when all places are
	/// eco. It scales basic consumption and the basic-goods prestige.
	/// </summary>
	public float EcoMultiplyer = 1;
	public int Ecol = 100;
	/// <summary>
	/// Starts at −5 and rises by one or two per qualifying building. Only its non-negative part
	/// divides Safe.
	/// </summary>
	public int SafeNeed = -5;

	/// <summary>
	/// PopulationAffectNoMedAff × HealthAffectMultiplyer.
	/// </summary>
	public float PopulationAffect = 1;
	public float VisitorsAffect = 1; 
	public float PopulationAffectNoMedAff = 1;
	public float EnergyAffect = 1; //How this attitude is produced
	public float FinalGeather = 1; //The final attitude that affects all indicators of a passion


	/// <summary>
	/// Builds the delivery table in two passes that test the same conditions: the first counts
	/// pairs and sizes the arrays, the second fills them in priority order. With recalcsize false
	/// the existing arrays are reused, so that is valid only when the pair count has not grown
	/// since the last sizing.
	/// </summary>
	public void FormateTable(bool recalcsize = true)
	{
		if(recalcsize)
		{
			//RESIZZ runners ARRAY
			int cntCalc = 0;
			// Counting pass. Each requester i, provider k and goods j that pass the checks adds
			// one entry.
			for (int i = 0; i < AllBlds.Length; i++) 
			{
				if (AllBldsBOOL[i] && AllBlds[i].TakePartInDelivery)
				{
					for (int k = 0; k < AllBlds.Length; k++) 
					{
						// A provider must be a different slot, finished (not ImUndeConstruct) and
						// taking part in delivery.
						if(k != i && AllBldsBOOL[k] && !AllBlds[k].ImUndeConstruct && AllBlds[k].TakePartInDelivery)
						{
							// Storage-to-storage pairs are skipped unless the requester is BuildID
							// 216, 217 or 218.
							if(!AllBlds[i].Storage || ((AllBlds[i].BuildID == 216 || AllBlds[i].BuildID == 217 || AllBlds[i].BuildID == 218) || !AllBlds[k].Storage))
							{
								// Two buildings with the same BuildID pair only if at least one
								// has BuildIt other than −1.
								if(AllBlds[i].BuildID != AllBlds[k].BuildID || (AllBlds[k].BuildIt != -1 || AllBlds[i].BuildIt != -1))
								{
									{
										for(int j = 0;j < AllBlds[i].Tov_REQVIRT.Length;j++)
										{
											// Goods 4 never moves between two BuildID 153
											// buildings.
											if(!(AllBlds[i].BuildID == 153 && AllBlds[k].BuildID == 153 && j == 4))
											{
												if(AllBlds[i].Tov_REQVIRT[j] && AllBlds[k].TovMax[j] > 0)
												{
													// The provider must hold goods j (TovMax > 0). If it
													// also requests j, it still qualifies only when it
													// is BuildID 24, 153 or 40 or a storage, and is not
													// 216–218.
													if(!AllBlds[k].Tov_REQVIRT[j] ||  (AllBlds[k].Tov_REQVIRT[j] && 
																						  (AllBlds[k].BuildID != 216 &&
																	                       AllBlds[k].BuildID != 217 &&
				                                                                       AllBlds[k].BuildID != 218
																	                  ) && (AllBlds[k].BuildID == 24 || AllBlds[k].BuildID == 153 || AllBlds[k].BuildID == 40 || AllBlds[k].Storage)) 
													   ) cntCalc++;
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}

			// Sized from the count. Entries the fill pass does not reach stay null or 0.
			DRN_Req = new BLD[cntCalc];
			DRN_From = new BLD[cntCalc];
			DRN_Tov = new int[cntCalc];
		}

		int cntActual = 0;
		// Fill pass. Requesters are taken from Prior 3 down to 0, and for each one providers also
		// from Prior 3 down to 0. A Prior 2 requester is therefore listed before any Prior 1
		// requester, and within one requester a Prior 3 provider comes first.
		for (int ps = 3; ps >= 0; ps--) 
		{
			for (int i = 0; i < AllBlds.Length; i++) 
			{
				if (AllBldsBOOL[i] && AllBlds[i].TakePartInDelivery && AllBlds[i].Prior == ps) 
				{
					for (int psk = 3; psk >= 0; psk--) 
					{
						for (int k = 0; k < AllBlds.Length; k++) 
						{
							if(k != i && AllBldsBOOL[k] && AllBlds[k].Prior == psk && !AllBlds[k].ImUndeConstruct && AllBlds[k].TakePartInDelivery)
							{
								if(!AllBlds[i].Storage || ((AllBlds[i].BuildID == 216 || AllBlds[i].BuildID == 217 || AllBlds[i].BuildID == 218) || !AllBlds[k].Storage))
								{
									if(AllBlds[i].BuildID != AllBlds[k].BuildID || (AllBlds[k].BuildIt != -1 || AllBlds[i].BuildIt != -1))
									{
										{
											for(int j = 0;j < AllBlds[i].Tov_REQVIRT.Length;j++)
											{
												if(!(AllBlds[i].BuildID == 153 && AllBlds[k].BuildID == 153 && j == 4))
												{
													if(AllBlds[i].Tov_REQVIRT[j] && AllBlds[k].TovMax[j] > 0)
													{
														if(!AllBlds[k].Tov_REQVIRT[j] ||  (AllBlds[k].Tov_REQVIRT[j] &&
																							   (AllBlds[k].BuildID != 216 &&
																		                        AllBlds[k].BuildID != 217 &&
					                                                                            AllBlds[k].BuildID != 218

																			                  ) && (AllBlds[k].BuildID == 24 || AllBlds[k].BuildID == 153 || AllBlds[k].BuildID == 40 || AllBlds[k].Storage)))
														{
															// This block must keep the same checks as the
															// counting pass, or cntActual runs past the arrays
															// or leaves empty entries.
															DRN_Req[cntActual] = AllBlds[i];
															DRN_From[cntActual] = AllBlds[k];
															DRN_Tov[cntActual] = j;
															cntActual ++;
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}	 


	/// <summary>
	/// For each of the 15 goods, sets Tov_REQ on every portal (BuildID 40) from the thresholds and
	/// TovCntSuperAlllVirt as left by the last StatsRefresh. Later rules overwrite earlier ones, so
	/// OnceBuy beats OnceSell, which beats SellMore, which beats BuyLess. An amount is split by
	/// integer division, and the first portal found takes the remainder. For example, −7 over 3
	/// portals gives a share of −2 and a first portal value of −7 − (−2 × 2) = −3.
	/// </summary>
	public void SetupTradingRequest_portal() 
	{
		for(int i = 0;i < 15;i++)
		{
			// Stock minus the BuyLess level, negative when stock is below it.
			int BuyLess_TovCnt = -(Portal_BuyLess[i] - TovCntSuperAlllVirt[i]);
			int BuyLess_Split = BuyLess_TovCnt / PortalCount;
			int BuyLess_min = BuyLess_TovCnt - (BuyLess_Split * (PortalCount - 1)); // The residue


			// Stock minus the SellMore level, positive when stock is above it.
			int SellMore_TovCnt = - (Portal_SellMore[i] - TovCntSuperAlllVirt[i]);
			int SellMore_Split = SellMore_TovCnt / PortalCount;
			int SellMore_min = SellMore_TovCnt - (SellMore_Split * (PortalCount - 1)); // The residue

			int OnceSell_TovCnt = Portal_OnceSell[i];
			int OnceSell_Split = OnceSell_TovCnt / PortalCount;
			int OnceSell_min = OnceSell_TovCnt - (OnceSell_Split * (PortalCount - 1)); // The residue

			// One-off purchases are negated; one-off sales keep their sign.
			int OnceBuy_TovCnt = - Portal_OnceBuy[i];
			int OnceBuy_Split = OnceBuy_TovCnt / PortalCount;
			int OnceBuy_min = OnceBuy_TovCnt - (OnceBuy_Split * (PortalCount - 1)); // The residue

			int cntCurCount = 0;

			for(int k = 0;k < AllBlds.Length;k++)
			{
				if(AllBldsBOOL[k] && AllBlds[k].BuildID == 40)
				{
					// The first BuildID 40 in AllBlds order gets the remainder share.
					bool BigStorage = cntCurCount == 0;
					cntCurCount++;

					// Cleared first, so goods with no active rule end up with no request.
					AllBlds[k].Tov_REQ[i] = 0;

					if(TovCntSuperAlllVirt[i] < Portal_BuyLess[i])
					{
						if(BigStorage) AllBlds[k].Tov_REQ[i] = BuyLess_min;
						else AllBlds[k].Tov_REQ[i] = BuyLess_Split;
					}
					
					if(TovCntSuperAlllVirt[i] > Portal_SellMore[i])
					{
						if(BigStorage) AllBlds[k].Tov_REQ[i] = SellMore_min;
						else AllBlds[k].Tov_REQ[i] = SellMore_Split;
					}

					if(Portal_OnceSell[i] != 0)
					{
						if(BigStorage)  AllBlds[k].Tov_REQ[i] = OnceSell_min;
						else AllBlds[k].Tov_REQ[i] = OnceSell_Split;
					}

					if(Portal_OnceBuy[i] != 0)
					{
	       				if(BigStorage) AllBlds[k].Tov_REQ[i] = OnceBuy_min;
						else AllBlds[k].Tov_REQ[i] = OnceBuy_Split;
					}


					////// REQ MAX CHECK ANTI OVERFLOW /////////
					if(AllBlds[k].Tov_REQ[i] > AllBlds[k].TovMax[i]) AllBlds[k].Tov_REQ[i] = AllBlds[k].TovMax[i];
					// Clamps to −TovMax..TovMax. A portal with TovMax 20 asked for −35 gets −20,
					// and the excess is not passed to other portals.
					if(AllBlds[k].Tov_REQ[i] < -AllBlds[k].TovMax[i]) AllBlds[k].Tov_REQ[i] = -AllBlds[k].TovMax[i];

				}
			}


		}
	}	


	/// <summary>
	/// Loan repayment step. While Credit is non-zero, 0.7% of it, rounded, moves from this planet
	/// to the lender, so Credit 10000 moves 70. UI slots showing either planet get a popup, and
	/// both planets' finance stats record the amount.
	/// </summary>
	public void CreditMechanic() 
	{
		if(this.Credit != 0) 
		{
			int DayPayment = Mathf.RoundToInt((float)this.Credit * 0.007f);
			this.ICmoney -= DayPayment;
			USER_UI.singletone.AllTERRA[this.CreditorTerra].ICmoney += DayPayment;


			// Walks the linked UI slots. Null slots are skipped, and a slot can match the payer,
			// the lender or neither.
			for (int i = 0; i < USER_UI.singletone.TerraFuncLink.Length; i++) 
			{
				if(USER_UI.singletone.TerraFuncLink[i] != null)
				{
					if(USER_UI.singletone.TerraFuncLink[i].ID == this.ID) 
					{
						USER_UI.singletone.DecCredit[i].CallMe("-" + DayPayment.ToString());
					}

					if(USER_UI.singletone.TerraFuncLink[i].ID == USER_UI.singletone.AllTERRA[this.CreditorTerra].ID) 
					{
						USER_UI.singletone.IncCredit[i].CallMe("+" + DayPayment.ToString());
					}
				}
			}

			this.Stats_RESERVED1[17] += DayPayment;
			USER_UI.singletone.AllTERRA[this.CreditorTerra].Stats_RESERVED1[18] += DayPayment;
		}
	}	


	/// <summary>
	/// Theft step. The base is (employed × 0.6 + unemployed × 0.3) × (1 − Prestige[5]). Above 10000
	/// money, 7.5% of the money is added (15% above 50000), scaled the same way. For example, 100
	/// employed, 20 unemployed, justice 0.5 and 20000 money give 33 + 750 = 783.
	/// </summary>
	public void StealMechanic() 
	{
		int chanceSteal = Mathf.RoundToInt(((this.PopulationWORKS * 0.6f) + (this.PopulationBEZROB * 0.3f)) * Mathf.Clamp01(1f - this.Prestige[5]));

		if(this.ICmoney > 50000) chanceSteal += Mathf.RoundToInt(this.ICmoney * 0.15f * Mathf.Clamp01(1f - this.Prestige[5]));
		else if(this.ICmoney > 10000) chanceSteal += Mathf.RoundToInt(this.ICmoney * 0.075f * Mathf.Clamp01(1f - this.Prestige[5]));
	
		// Planet 10 loses a tenth, using integer division.
		if(this.ID == 10) chanceSteal /= 10;

		// Nothing is taken below 2 or when the full amount cannot be paid, so money never goes
		// negative here.
		if(chanceSteal >= 2 && this.ICmoney >= chanceSteal) 
		{
			this.ICmoney -= chanceSteal;

			for (int i = 0; i < USER_UI.singletone.TerraFuncLink.Length; i++) 
			{
				if(USER_UI.singletone.TerraFuncLink[i] != null)
				{
					if(USER_UI.singletone.TerraFuncLink[i].ID == this.ID) 
					{
						USER_UI.singletone.DecSteal[i].CallMe(H_Localization.GetTextLang("Decrease9"," ") + ": " + "-" + chanceSteal.ToString());
					}
				}
			}


			this.Stats_RESERVED1[25] += chanceSteal;
		}
		
	}	



	/// <summary>
	/// Birth step. PopulationCount / 7, integer-divided, is added to a meter each call. Every time
	/// the meter passes 3500, 3 people are born (5 when LActive[14]) and a coin flip may take one
	/// back. With 700 residents the meter gains 100 per call, so births come about every 36 calls.
	/// </summary>
	public void BirthMechanic() 
	{
		this.Stats_Reserved2[0] += Mathf.RoundToInt(this.PopulationCount / 7); //BORN CHANCE

		if (this.Stats_Reserved2[0] > 3500) 
		{
			// The excess above 3500 is kept, but at most one birth batch happens per call.
			this.Stats_Reserved2[0] -= 3500;

			if(this.LActive[14]) 
			{
				this.Stats_Reserved2[1]+=5;
				this.PopulationCount += 5;
				this.PopulationCountVirt += 5;
			}
			else 
			{
				this.Stats_Reserved2[1]+=3;
				this.PopulationCount += 3;
				this.PopulationCountVirt += 3;
			}


			// The death is skipped when either population counter is already 0, so neither goes
			// negative.
			if(UnityEngine.Random.value > 0.5f && this.PopulationCount > 0 && this.PopulationCountVirt > 0) 
			{
				this.Stats_Reserved2[2]++;
				this.PopulationCount--;
				this.PopulationCountVirt--;
			}
		}
	}	


	/// <summary>
	/// Shifts the three 30-slot histories one slot toward index 0. The last slot keeps its old
	/// value, now duplicated, until StatsRefresh writes the newest one.
	/// </summary>
	public void GeatherStats() 
	{
		for (int i = 0; i < this.Stats_Finances.Length - 1; i++) 
		{
			this.Stats_Finances[i] = this.Stats_Finances[i+1];
			this.Stats_Population[i] = this.Stats_Population[i+1];
			this.Stats_Prestige[i] = this.Stats_Prestige[i+1];
		}
	}

	/// <summary>
	/// Rebuilds AllBlds, AllStrg and AllShld from scene objects, then calls FormateTable(true). For
	/// planets other than 10, 11 and 12 it also appends buildings flagged ImDownBuilding from the
	/// first three linked planets, so those planets' GOBldOnTerra arrays must already be filled.
	/// </summary>
	public void ResetBldArray() 
	{
		Debug.Log("Invoke RESET BLD ARR");

		this.GOBldOnTerra = GameObject.FindGameObjectsWithTag(this.gameObject.tag);

		int CountOfGameobjects = 0;

		int ProtectedDownBldsCount = 0;
		// Counts all down buildings on the three linked planets, and separately those that belong
		// to this planet.
		if(this.ID != 10 && this.ID != 11 && this.ID != 12) 
		{
			for(int i = 0;i < 3;i++)
			{
				TERRA LinkTerra = USER_UI.singletone.TerraFuncLink[i];
				for (int j = 0; j < LinkTerra.GOBldOnTerra.Length; j++) 
				{
					if(LinkTerra.GOBldOnTerra[j] != null &&
					   LinkTerra.GOBldOnTerra[j].GetComponent<BLD>() != null &&
					   LinkTerra.GOBldOnTerra[j].GetComponent<BLD>().ImDownBuilding)
					{
						if(LinkTerra.ID == this.ID) 
						{
							ProtectedDownBldsCount++;
						}

						CountOfGameobjects++;
					}
				}
			}
		}

		// The planet's own object carries the same tag, hence the −1. This planet's own down
		// buildings are removed here because the loop below skips them and they come back through
		// the linked-planet loop. Example: 21 tagged objects, 2 of them own down buildings, 5 down
		// buildings in total gives 21 − 1 + 5 − 2 = 23.
		int cntNull = GOBldOnTerra.Length - 1 + CountOfGameobjects - ProtectedDownBldsCount;

		if(cntNull < 0) cntNull = 0;


		this.AllBlds = new BLD[cntNull];
		this.AllBldsBOOL = new bool[cntNull];


		int h = 0;

		// Clears the storage and shield lists before refilling, so buildings that have gone do not
		// stay listed.
		for (int i = 0; i < 40; i ++)
		{
			this.AllStrg[i] = null;
			this.AllStrgBOOL[i] = false;
		}

		int h2 = 0;

		for (int i = 0; i < 30; i ++)
		{
			this.AllShld[i] = null;
			this.AllShldBOOL[i] = false;
		}

		int added = 0;

		// Planets 11 and 12 keep every tagged BLD including down ones. Other planets skip down
		// buildings here and pick them up from the linked planets below.
		if(this.ID != 11 && this.ID != 12)
		{
			for (int i = 0; i < GOBldOnTerra.Length; i ++) 
			{
				if(GOBldOnTerra[i].GetComponent<BLD>() != null && GOBldOnTerra[i].GetComponent<BLD>().ImDownBuilding == false) 
				{
					this.AllBlds[added] = GOBldOnTerra[i].GetComponent<BLD>();
					this.AllBldsBOOL[added] = true;


					// At most 40 storages and 30 shields are recorded; any others are still in
					// AllBlds but are not used for consumption.
					if(h < 40)
					{
						if(AllBlds[added].Storage) 
						{
							this.AllStrg[h] = AllBlds[added];
							this.AllStrgBOOL[h] = true;
							h++;
						}
					}

					if(h2 < 30)
					{
						if(AllBlds[added].BuildID == 213) 
						{
							this.AllShld[h2] = AllBlds[added];
							this.AllShldBOOL[h2] = true;
							h2++;
						}
					}

					added++;
				}
			}
		}
		else
		{
			for (int i = 0; i < GOBldOnTerra.Length; i ++) 
			{
				if(GOBldOnTerra[i].GetComponent<BLD>() != null) 
				{
					this.AllBlds[added] = GOBldOnTerra[i].GetComponent<BLD>();
					this.AllBldsBOOL[added] = true;


					if(h < 40)
					{
						if(AllBlds[added].Storage) 
						{
							this.AllStrg[h] = AllBlds[added];
							this.AllStrgBOOL[h] = true;
							h++;
						}
					}

					if(h2 < 30)
					{
						if(AllBlds[added].BuildID == 213) 
						{
							this.AllShld[h2] = AllBlds[added];
							this.AllShldBOOL[h2] = true;
							h2++;
						}
					}
					
					added++;
				}
			}
		}

		// Appends down buildings from the three linked planets after this planet's own buildings.
		if(this.ID != 10 && this.ID != 11 && this.ID != 12) 
		{
			for(int i = 0;i < 3;i++)
			{
				TERRA LinkTerra = USER_UI.singletone.TerraFuncLink[i];
				for (int j = 0; j < LinkTerra.GOBldOnTerra.Length; j++) 
				{
					if(LinkTerra.GOBldOnTerra[j] != null &&
					   LinkTerra.GOBldOnTerra[j].GetComponent<BLD>() != null &&
					   LinkTerra.GOBldOnTerra[j].GetComponent<BLD>().ImDownBuilding)
					{
						this.AllBlds[added] = LinkTerra.GOBldOnTerra[j].GetComponent<BLD>();
						this.AllBldsBOOL[added] = true;
						added++;
					}
				}
			}
		}


		// The delivery table depends on the new AllBlds, so it is rebuilt every time.
		this.FormateTable(true);
	}

	// Use this for initialization
	void Start () {
		// Hides the planet mesh and takes the city sound from the first child; StatsRefresh sets
		// its volume and needs it for every planet except 10.
		this.gameObject.GetComponent<MeshRenderer>().enabled = false;
		MyCitySound = this.transform.GetChild(0).GetComponent<AudioSource>();
	}
	
	/// <summary>
	/// Recomputes the planet's derived state. Counters reset, goods totals come from storages,
	/// building points are summed, then prices, efficiency ratios, prestige, health, growth
	/// pressure and tax follow in that order, because each step reads the previous ones. It finally
	/// writes the newest history slots.
	/// </summary>
	public void StatsRefresh() {

		// Only the instance that is USER_UI's current planet recomputes the shared static totals,
		// from TerraFuncLink[2] in simulation mode or TerraFuncLink[0] otherwise.
		if(USER_UI.singletone.CurrentTerra != null && this.ID == USER_UI.singletone.CurrentTerra.ID) 
		{
			GlobDownEnergy = 0;
			GlobDownEcology = 100;
			EnergyAffectDown = 0;
			EnergyRequireDown = 0;
			Connect = 0;
			if(USER_UI.SIMULATION) 
			{

				if(USER_UI.singletone.TerraFuncLink[2].AllBlds != null && USER_UI.singletone.TerraFuncLink[2].AllBlds.Length > 0)
				{
					foreach(BLD bld in USER_UI.singletone.TerraFuncLink[2].AllBlds)
					{
						if(bld != null && !bld.Sleep)
						{
							GlobDownEcology += bld.GlobDownEcology;
							Connect += bld.ConnectionPoint;

							if(bld.GlobDownEnergy > 0)
							{
								GlobDownEnergy += bld.GlobDownEnergy;
							}
							else if(bld.GlobDownEnergy < 0)
							{
								EnergyRequireDown += -bld.GlobDownEnergy;
							}
						}

					}

				}
			}
			else 
			{
				if(USER_UI.singletone.TerraFuncLink[0].AllBlds != null && USER_UI.singletone.TerraFuncLink[0].AllBlds.Length > 0)
				{
					foreach(BLD bld in USER_UI.singletone.TerraFuncLink[0].AllBlds)
					{
						if(bld != null && !bld.Sleep)
						{
							GlobDownEcology += bld.GlobDownEcology;
							Connect += bld.ConnectionPoint;
							
							if(bld.GlobDownEnergy > 0)
							{
								GlobDownEnergy += bld.GlobDownEnergy;
							}
							else if(bld.GlobDownEnergy < 0)
							{
								EnergyRequireDown += -bld.GlobDownEnergy;
							}
						}
						
					}
					
				}
			}


			// Example: 30 supplied and 60 required gives 0.5. No requirement gives 0, not 1.
			if(EnergyRequireDown > 0) EnergyAffectDown = Mathf.Clamp01((float)GlobDownEnergy/(float)EnergyRequireDown);
			else EnergyAffectDown = 0;
		};



		AtLeastOneRefresh = true;

				//// MUZON ///////
		if(ID != 10)MyCitySound.volume = Mathf.Clamp(this.PopulationCount / 400f, 0, 0.74f);
		//////////////////////////
			

		AlhaTownCalc = 0.11f * (this.PopulationCount / 400f);



		// Restarts the shared half-second timer that Update uses to call this method.
		statsRefresh = 0;

		// All three goods totals are zeroed before being summed again below; otherwise they would
		// grow with each call.
		for(int i = 0;i < this.TovCntAll.Length;i++)
		{
			this.TovCntAll[i] = 0; //total tovar count
		}

		for(int i = 0;i < this.TovCntIndelivered.Length;i++)
		{
			this.TovCntIndelivered[i] = 0;
		}

		for(int i = 0;i < this.TovCntSuperAlllVirt.Length;i++)
		{
			this.TovCntSuperAlllVirt[i] = 0;
		}
		



		if(this.WindFX.Length > 0) 
		{
			this.WindFX[0].enableEmission = (this.WindPower >= 0.2f);
			this.WindFX[1].enableEmission = (this.WindPower >= 0.5f);
			this.WindFX[2].enableEmission = (this.WindPower >= 0.8f);
		}

		this.PopulationWorkersREQ = 0;

		this.PopulationPlaceMax = 0;
		this.PopulationPlaceECO = 0;

		this.EnergyRequire = 0;

		// Ecology starts from the shared total; planet 10 is fixed at 100 and planet 11 at 5
		// before building points are added.
		this.Ecol = TERRA.GlobDownEcology;

		if(ID == 10) Ecol = 100;
		if(ID == 11) Ecol = 5;

		this.Med = 4;
		this.Psyho = 0;

		this.Entert = 0;

		this.Just = 4;

		this.Safe = 0;
		this.SafeNeed = -5;
		this.Educ = 0;
		this.EducADD = 0;
		this.ReqSattelitePoints = 0;

		this.Beaut = 0;

		this.Fish = this.StartFish;
		this.SocialTransportAddon = 0;
		this.FoodADD = 0;
		// Research tiers stack, so all three give 0.05 + 0.08 + 0.12 = 0.25.
		if (USER_UI.singletone.UnivDone[13]) this.FoodADD += 0.05f;
		if (USER_UI.singletone.UnivDone[14]) this.FoodADD += 0.08f;
		if (USER_UI.singletone.UnivDone[15]) this.FoodADD += 0.12f;
		this.JudjeADD = 0;
		if (USER_UI.singletone.UnivDone[2]) this.JudjeADD += 0.05f;
		if (USER_UI.singletone.UnivDone[3]) this.JudjeADD += 0.08f;
		if (USER_UI.singletone.UnivDone[4]) this.JudjeADD += 0.12f;
		this.MedicADD = 0;
		if (USER_UI.singletone.UnivDone[7]) this.MedicADD += 0.05f;
		if (USER_UI.singletone.UnivDone[8]) this.MedicADD += 0.08f;
		if (USER_UI.singletone.UnivDone[9]) this.MedicADD += 0.12f;


		// Each of the bad weather and bad shield events costs 200 beauty.
		if(LActive[3]) this.Beaut -= 200;
		if(LActive[4]) this.Beaut -= 200;



		if(this.AllBlds != null)
		{
			for (int i = 0; i < this.AllBlds.Length; i++)
			{
				//storage calc
				if(this.AllBldsBOOL[i] && this.AllBlds[i].Storage) 
				{
					for (int t = 0; t < this.TovCntAll.Length; t++) 
					{
						// Goods 0 held in BuildIDs 216–218 is left out of the totals.
						if(t != 0 || (t == 0 && this.AllBlds[i].BuildID != 216 && this.AllBlds[i].BuildID != 217 && this.AllBlds[i].BuildID != 218))
						{
							this.TovCntAll[t] += this.AllBlds[i].Tov[t];
							this.TovCntSuperAlllVirt[t] += this.AllBlds[i].TovVIRT[t];
						}
					}
				}
			}
		}

				
		if(this.AllBlds != null)
		{
			foreach (BLD currBld in this.AllBlds) 
			{
				if(currBld != null)
				{
					// Beauty counts every building, even sleeping ones; the other points count
					// only awake buildings with Tov[19] at 0 or below.
					Beaut += currBld.BeautyPoint;

					if(!currBld.Sleep && currBld.Tov[19] <= 0)
					{
						// Negative Humans means jobs offered; positive means housing. Under
						// LActive[13] the listed IDs need 1.4× workers, so −10 becomes −14.
						if(currBld.Humans < 0)
						{
							int rH_BLD = currBld.Humans;
							if(LActive[13] && (currBld.BuildID == 1 || 
			                                   (currBld.BuildID >= 63 && currBld.BuildID <= 68) ||
			                                   currBld.BuildID == 9 || 
			                                   currBld.BuildID == 27 || 
			                                   currBld.BuildID == 162 || 
			                                   currBld.BuildID == 148)) rH_BLD = Mathf.RoundToInt((float)rH_BLD * 1.4f);
							this.PopulationWorkersREQ -= rH_BLD;
						}
						else 
						{
							this.PopulationPlaceMax += currBld.Humans;
							if(currBld.BuildID == 189) this.PopulationPlaceECO += currBld.Humans; // EcoHouse
						}

						//Fish
						if(USER_UI.singletone.UnivDone[52]) this.Fish += currBld.Cliff_mod_Fish * 0.005f;
						else this.Fish += currBld.Cliff_mod_Fish  * 0.01f;


						// Negative Energy is consumption. Before hour 8 or after hour 20 a
						// NotWorkInNight building uses 15% of it, or 50% with LActive[2]; −20 at
						// night becomes −3.
						if(currBld.Energy < 0) 
						{
							float rEnergy = (float)currBld.Energy; 
							if(currBld.NotWorkInNight)
							{
								if(USER_UI.HourOut < 8 || USER_UI.HourOut > 20)
								{ 
									if(LActive[2]) rEnergy *= 0.5f;  //midle budet rabotat hotja by nadgishki
									else rEnergy *= 0.15f;  //midle budet rabotat hotja by nadgishki
								}
							}



							if(LActive[13] && (currBld.BuildID == 1 || 
	                                           (currBld.BuildID >= 63 && currBld.BuildID <= 68) ||
	                                           currBld.BuildID == 9 || 
	                                           currBld.BuildID == 27 || 
	                                           currBld.BuildID == 162 || 
	                                           currBld.BuildID == 148)) 
								rEnergy *= 1.4f;




							// Event multiplier: the barrier takes off 7%, and bad weather and bad
							// shield each add 3%.
							float energyOfArtefactsMul = 1;
							if(LActive[8]) energyOfArtefactsMul -= 0.07f; //barier
							if(LActive[3]) energyOfArtefactsMul += 0.03f; //weather bad
							if(LActive[4]) energyOfArtefactsMul += 0.03f; //bad shield


							rEnergy *= energyOfArtefactsMul;




							// The && binds first. Planet 11 always uses 1.3× the demand, and other
							// planets except 10 do so when OWERRIDEID is 7; the result is rounded.
							if(USER_UI.singletone.OWERRIDEID == 7 && this.ID != 10 || this.ID == 11) this.EnergyRequire -= Mathf.RoundToInt((float)rEnergy * 1.3f); //OrbCore sometimes with energysatellite
							else this.EnergyRequire -= rEnergy;
						}

						this.Med += currBld.MedicinePoint;
						this.Entert += currBld.EntertainmentPoint;
						this.Just += currBld.JusticePoint;
						this.Safe += currBld.SafetyPoints;

						// Each non-housing, non-down building with fire effects, except BuildIDs 4
						// and 30, raises the safety need by one, or by two for the strike-affected
						// IDs under LActive[13].
						if(currBld.FireBurning.Length > 0 && currBld.BuildID != 4 && currBld.BuildID != 30 && !currBld.ImDownBuilding && currBld.Humans <= 0)
						{
							if(LActive[13] && (currBld.BuildID == 1 || 
		                                       (currBld.BuildID >= 63 && currBld.BuildID <= 68) ||
				                               currBld.BuildID == 9 || 
				                               currBld.BuildID == 27 || 
				                               currBld.BuildID == 162 || 
				                               currBld.BuildID == 148)) 
							{
								this.SafeNeed ++;
							}
							this.SafeNeed ++;
						}
						this.Educ += currBld.EducationPoint;
						this.EducADD += currBld.EducationPercent;
						this.ReqSattelitePoints += currBld.satReq;
						this.Ecol += currBld.EcologyPoint;
						this.Psyho += currBld.PsyhoPoint;

						this.SocialTransportAddon += currBld.SocTransp;
					}
				}
			}
		}

		if(this.BusStopCnt == 1) SocialTransportAddon -= 7f;


		this.EcoMultiplyer = 1;
		// Example: 100 places with 25 in eco houses gives 0.75.
		if(this.PopulationPlaceMax > 0) this.EcoMultiplyer = (float)(this.PopulationPlaceMax - this.PopulationPlaceECO) / (float)this.PopulationPlaceMax;


		
		if(this.AllBlds != null)
		{
			foreach (BLD currBld in this.AllBlds) 
			{
				// Storages, portals and BuildIDs 24 and 153 are left out; their stock is counted
				// or traded elsewhere.
				if(currBld != null && !currBld.Storage && currBld.BuildID != 40 && 
				   currBld.BuildID != 24 && currBld.BuildID != 153) 
				{
					for (int t = 0; t < this.TovCntAll.Length; t++) 
					{
						if(currBld.Tov_REQ[t] == 0 && !currBld.ImDownBuilding)
						{ 
							// With Tov_REQ at 0 this adds the building's stock, capped per
							// building at 1000.
							this.TovCntIndelivered[t] += Mathf.Clamp(currBld.Tov[t] - currBld.Tov_REQ[t],0,1000);
							this.TovCntSuperAlllVirt[t] += Mathf.Clamp(currBld.TovVIRT[t] - currBld.Tov_REQ[t],0,1000);
						}
					}
				}
			}
		}
		
		// Each price is a base minus rounded stock × rate, clamped. For goods 1 with 50 units, 12
		// − round(4) = 8, and 150 units would reach the floor of 2. Planet 10 counts only 35% of
		// its stock.
		this.TovPrice[10] = Mathf.Clamp(5 - Mathf.RoundToInt((this.TovCntIndelivered[10] + this.TovCntAll[10])*0.04f * (this.ID == 10 ? 0.35f : 1)),1,4); 
		this.TovPrice[1] = Mathf.Clamp(12 - Mathf.RoundToInt((this.TovCntIndelivered[1] + this.TovCntAll[1])*0.08f * (this.ID == 10 ? 0.35f : 1)),2,11);
		this.TovPrice[2] = Mathf.Clamp(12 - Mathf.RoundToInt((this.TovCntIndelivered[2] + this.TovCntAll[2])*0.08f * (this.ID == 10 ? 0.35f : 1)),2,11);
		this.TovPrice[0] = Mathf.Clamp(12 - Mathf.RoundToInt((this.TovCntIndelivered[0] + this.TovCntAll[0])*0.08f * (this.ID == 10 ? 0.35f : 1)),2,11);
		this.TovPrice[3] = Mathf.Clamp(17 - Mathf.RoundToInt((this.TovCntIndelivered[3] + this.TovCntAll[3])*0.12f * (this.ID == 10 ? 0.35f : 1)),2,16);
		this.TovPrice[11] = Mathf.Clamp(17 - Mathf.RoundToInt((this.TovCntIndelivered[11] + this.TovCntAll[11])*0.12f * (this.ID == 10 ? 0.35f : 1)),2,16);
		this.TovPrice[12] = Mathf.Clamp(17 - Mathf.RoundToInt((this.TovCntIndelivered[12] + this.TovCntAll[12])*0.12f * (this.ID == 10 ? 0.35f : 1)),2,16);
		this.TovPrice[13] = Mathf.Clamp(17 - Mathf.RoundToInt((this.TovCntIndelivered[13] + this.TovCntAll[13])*0.12f * (this.ID == 10 ? 0.35f : 1)),2,16);
		this.TovPrice[9] = Mathf.Clamp(21 - Mathf.RoundToInt((this.TovCntIndelivered[9] + this.TovCntAll[9])  *0.17f * (this.ID == 10 ? 0.35f : 1)),3,21);
		this.TovPrice[5] = Mathf.Clamp(21 - Mathf.RoundToInt((this.TovCntIndelivered[5] + this.TovCntAll[5])  *0.17f * (this.ID == 10 ? 0.35f : 1)),3,21);
		this.TovPrice[8] = Mathf.Clamp(21 - Mathf.RoundToInt((this.TovCntIndelivered[8] + this.TovCntAll[8])  *0.17f * (this.ID == 10 ? 0.35f : 1)),3,21);
		this.TovPrice[4] = Mathf.Clamp(27 - Mathf.RoundToInt((this.TovCntIndelivered[4] + this.TovCntAll[4])  *0.2f * (this.ID == 10 ? 0.35f : 1)),3,26);
		this.TovPrice[6] = Mathf.Clamp(27 - Mathf.RoundToInt((this.TovCntIndelivered[6] + this.TovCntAll[6])  *0.2f * (this.ID == 10 ? 0.35f : 1)),3,26);
		this.TovPrice[7] = Mathf.Clamp(27 - Mathf.RoundToInt((this.TovCntIndelivered[7] + this.TovCntAll[7])  *0.2f * (this.ID == 10 ? 0.35f : 1)),3,26);
		this.TovPrice[14] = Mathf.Clamp(32 - Mathf.RoundToInt((this.TovCntIndelivered[14] + this.TovCntAll[14])  *0.2f * (this.ID == 10 ? 0.35f : 1)),4,31);
		
		// Without the orbital core link, planet 10 uses fixed prices instead of the stock-based
		// ones.
		if(ID == 10 && !USER_UI.OrbCoreLinkAsBool)
		{
			this.TovPrice[10] = 1;
			this.TovPrice[1] = 5;
			this.TovPrice[2] = 4;
			this.TovPrice[0] = 4;
			this.TovPrice[3] = 5;
			this.TovPrice[11] = 4;
			this.TovPrice[12] = 3;
			this.TovPrice[13] = 4;
			this.TovPrice[9] = 4;
			this.TovPrice[5] = 5;
			this.TovPrice[8] = 4;
			this.TovPrice[4] = 5;
			this.TovPrice[6] = 3;
			this.TovPrice[7] = 4;
			this.TovPrice[14] = 5;
		}
		
		
		// During special quests 3 and 5, some of planet 10's prices are set to 0.
		if(SpecTaskManage.CurrSQwest == 3 && ID == 10)
		{
			this.TovPrice[1] = 0;
			this.TovPrice[2] = 0;
			this.TovPrice[0] = 0;
		}
		
		if(SpecTaskManage.CurrSQwest == 5 && ID == 10)
		{
			this.TovPrice[6] = 0;
			this.TovPrice[5] = 0;
			this.TovPrice[0] = 0;
		}
		
		// Share of jobs filled, from 0 to 1. It is 0 when there are no jobs, which zeroes
		// PopulationAffect and FinalGeather.
		if(this.PopulationWorkersREQ == 0) this.PopulationAffectNoMedAff = 0;
		else this.PopulationAffectNoMedAff = Mathf.Clamp01((1.0f / (float)this.PopulationWorkersREQ) * (float)this.PopulationWORKS);
		if(this.GlobalVisitorsPlace != 0) this.VisitorsAffect = Mathf.Clamp01((1.0f / (float)this.GlobalVisitorsPlace) * (float)this.PopulationTourists);
		else this.VisitorsAffect = 0;
		this.PopulationAffect = this.PopulationAffectNoMedAff * this.HealthAffectMultiplyer;
		// The +1 on both sides avoids division by zero. Producing 49 against 99 required gives
		// 0.5, and nothing required with any output gives 1.
		this.EnergyAffect = Mathf.Clamp01((1.0f / ((float)this.EnergyRequire + 1.0f)) * ((float)this.EnergyProduce + 1.0f));
		this.FinalGeather = Mathf.Clamp01(this.PopulationAffect * this.EnergyAffect);
		
		
		
		
		
		// Uses FinalGeather from just above, so this must stay after it.
		if(this.FekalijCount > 0) 
		{
			this.FoodADD += 0.05f * this.FekalijCount * this.FinalGeather;
		}
		
		if(TERRA.BeitCountGlobal > 0) 
		{
			this.FoodADD += 0.05f;
			this.JudjeADD += 0.05f;
			this.MedicADD += 0.05f;
		}
		
		
		
		if(TERRA.CapitolCntGlobal > 0)
		{
			this.JudjeADD += TERRA.CapitolCntGlobal * 0.07f;
		}
		
		// Safety is scaled between 95% and 100% by PopulationAffect.
		this.Safe = Mathf.RoundToInt(this.Safe * (this.PopulationAffect*0.05f + 0.95f));
		
		// Medicine ignores the health multiplier so health does not feed back into its own
		// medicine score; the other services use FinalGeather.
		this.Med = Mathf.RoundToInt(this.Med * (1f + this.MedicADD) * this.PopulationAffectNoMedAff * this.EnergyAffect);
		this.Entert = Mathf.RoundToInt(this.Entert * (1 + TERRA.EnterADD) * this.FinalGeather);
		this.Just = Mathf.RoundToInt(this.Just * (1f + this.JudjeADD) * this.FinalGeather);
		this.Educ = Mathf.RoundToInt((this.Educ)* (1f + (this.EducADD * this.FinalGeather * 0.01f)) * this.FinalGeather); 
		
		
		if(this.PopulationCount < 0) this.PopulationCount = 0;
		
		// All housing is eco, so the basic-goods ratios are treated as fully met.
		if(this.EcoMultiplyer == 0) 
		{
			//Worker Tovar
			this.Prestige[0] = 1;
			this.Prestige[1] = 1;
			this.Prestige[17] = 1;
			this.Prestige[19] = 1;
		}
		else 
		{
			//Worker Tovar
			this.Prestige[0] = Mathf.Clamp01((1.0f / (Mathf.RoundToInt(this.PopulationCount * this.EcoMultiplyer) + 1.0f)) * (this.TovCntAll[1] * 25));
			// Units per non-eco resident, scaled. With 200 residents and EcoMultiplyer 0.75 the
			// divisor is round(150) + 1 = 151, so 6 units × 18 = 108 gives about 0.72.
			this.Prestige[1] = Mathf.Clamp01((1.0f / (Mathf.RoundToInt(this.PopulationCount * this.EcoMultiplyer) + 1.0f)) * (this.TovCntAll[2] * 18));
			this.Prestige[17] = (1.0f / (Mathf.RoundToInt(this.PopulationCount * this.EcoMultiplyer) + 1.0f)) * (this.TovCntAll[12] * 20);
			this.Prestige[19] = (1.0f / (Mathf.RoundToInt(this.PopulationCount * this.EcoMultiplyer) + 1.0f)) * (this.TovCntAll[11] * 20);
		}

		
		this.Prestige[7] = Mathf.Clamp01( this.Ecol / 100f);
		this.Prestige[2] = this.EnergyAffect;

		// Only a positive safety need divides Safe; negative need counts as 0.
		int LSafetyNeed = SafeNeed;
		if(LSafetyNeed < 0) LSafetyNeed = 0;
		
		this.Prestige[15] = (1.0f / (LSafetyNeed+1.0f)) * (this.Safe+1.0f);
		
		// Per-head service ratios. With 999 residents, Med 99 gives 10 / 1000 × 100 = 1.
		this.Prestige[3] = (10.0f / (this.PopulationCount + 1.0f)) * (this.Med+1.0f);
		this.Prestige[4] = (5.0f / (this.PopulationCount + 1.0f)) * (this.Entert+1.0f);
		this.Prestige[5] = (10.0f / (this.PopulationCount + 1.0f)) * (this.Just+1.0f);
		this.Prestige[6] = (10.0f / (this.PopulationCount + 1.0f)) * (this.Educ+1.0f);
		if(PopulationCount == 0) this.Prestige[6] = 0;
		this.Prestige[8] = (1.0f / (this.PopulationCount + 1.0f)) * (this.Beaut+1.0f);	
		this.Prestige[9] = (1.0f / (this.PopulationCount + 1.0f)) * (this.TovCntAll[3]*20);
		this.Prestige[18] = (1.0f / (this.PopulationCount + 1.0f)) * (this.TovCntAll[13]*20);
		this.Prestige[16] = (1.0f / (this.PopulationCount + 1.0f)) * (this.TovCntAll[14]*70);
		// Under the news events, the food-variety ratios copy the medicine ratio.
		if(LActive[0]) this.Prestige[9] = this.Prestige[3]; //food in market	
		if(LActive[1]) this.Prestige[19] = this.Prestige[3]; //food in market
		// One transport point per 25 residents is enough; 100 residents with 4 points gives 4 / 5
		// = 0.8.
		this.Prestige[10] = (1.0f / ((this.PopulationCount/25f) + 1.0f)) * (this.SocialTransport+ Mathf.RoundToInt(this.SocialTransportAddon));
		// Planet 10 uses psyho points instead of transport. With PointsOfAuthority 23 the
		// population counts 1.95× and the streak counter resets whenever the ratio drops below 1.
		if(this.ID == 10) 
		{
			if(USER_UI.PointsOfAuthority == 23) 
			{
				this.Prestige[10] =  (10.0f / ((this.PopulationCount*1.95f) + 1.0f)) * (this.Psyho+1.0f);

				if(this.Prestige[10] < 1) this.Stats_Reserved2[9] = 0;
			}
			else
			{
				this.Prestige[10] =  (10.0f / (this.PopulationCount + 1.0f)) * (this.Psyho+1.0f);
			}
		}
		
		this.Prestige[11] = (1.0f / (this.PopulationCount + 1.0f)) * (this.TovCntAll[8]*50);
		this.Prestige[12] = (1.0f / (this.PopulationCount + 1.0f)) * (this.TovCntAll[7]*60);
		this.Prestige[13] = (1.0f / (this.PopulationCount + 1.0f)) * (this.TovCntAll[9]*40);
		
		// Planet 11 counts its own population / 7. Other planets count population / 10 from every
		// planet except 10 and 11, minus their own share.
		this.PopulationCountTotalTourism = 0;
		if(this.ID == 11)
		{
			this.PopulationCountTotalTourism+= this.PopulationCount / 7;
		}
		else
		{
			foreach(TERRA CurTerra in USER_UI.singletone.AllTERRA)
			{
				if(CurTerra.ID != 10 && CurTerra.ID != 11) this.PopulationCountTotalTourism+= (int)(CurTerra.PopulationCount / 10);    //L2022 populaterst + prime
			}
			
			this.PopulationCountTotalTourism -= (int)(this.PopulationCount / 10);    //L2022  local minus
		}
		if(this.PopulationCountTotalTourism < 0) this.PopulationCountTotalTourism = 0;
		
		this.Prestige[14] = (1.0f / (this.PopulationCountTotalTourism + 1.0f)) * (this.GlobalTouristsPlace); //hostels

		if(this.ID == 10) 
		{
			if(this.ReqSattelitePoints == 0) 
			{
				this.Prestige[14] = 0;
			}
			else 
			{
				// On planet 10 this index becomes satellite coverage: round(Connect ×
				// EnergyAffectDown) / ReqSattelitePoints.
				this.Prestige[14] = (1.0f/(this.ReqSattelitePoints)) * Mathf.RoundToInt(TERRA.Connect * TERRA.EnergyAffectDown);
			}
		}
	
		// Final clamp; indices such as 17 and 19 can exceed 1 before this.
		for(int i = 0;i < this.Prestige.Length; i++)
		{
			if(this.Prestige[i] > 1) this.Prestige[i] = 1;
			if(this.Prestige[i] < 0) this.Prestige[i] = 0;
		};
		
		
		//HealthAffect
		this.HealthWeatherAffect = 1;
		// Override modes 7, 1 and 3 reduce the weather term for ordinary planets, and planet 11
		// always gets 0.65. Planet 10 uses its psyho ratio instead.
		if(this.ID != 10) 
		{
			if(USER_UI.singletone.OWERRIDEID == 7) this.HealthWeatherAffect = 0f;
			if(USER_UI.singletone.OWERRIDEID == 1) this.HealthWeatherAffect = 0.65f;
			if(USER_UI.singletone.OWERRIDEID == 3) this.HealthWeatherAffect = 0.5f;
			if(this.ID == 11) this.HealthWeatherAffect = 0.65f;
		}
		else
		{
			this.HealthWeatherAffect = this.Prestige[10];
		}
		// Average of seven terms, with the four food-variety ratios at half weight together
		// standing as one.
		this.HealthAffect = (this.Prestige[1] + this.Prestige[0] + this.Prestige[7] + ((this.Prestige[9] + this.Prestige[17] + this.Prestige[18] + this.Prestige[19]) *0.5f) + this.Prestige[3] + this.HealthWeatherAffect);
		
		this.HealthAffect = this.HealthAffect / 7f;
		float Affect_1 = this.HealthAffect;
		float Affect_2 = this.HealthAffect * this.HealthAffect;
		// The curve (2h² + 3h) / 5 keeps 0 and 1 fixed but lowers middle values, for example 0.5
		// becomes 0.4.
		this.HealthAffect = ((Affect_2 * 2f) + (Affect_1*3f))*0.2f;
		
		this.HealthAffectMultiplyer = 1;
		// Upper bounds are inclusive, so only health above 0.95 keeps the multiplier at 1.
		if(this.HealthAffect > 0.8f && this.HealthAffect <= 0.95f) this.HealthAffectMultiplyer = 0.95f;
		if(this.HealthAffect > 0.6f && this.HealthAffect <= 0.8f) this.HealthAffectMultiplyer = 0.8f;
		if(this.HealthAffect > 0.4f && this.HealthAffect <= 0.6f) this.HealthAffectMultiplyer = 0.6f;
		if(this.HealthAffect <= 0.4f) this.HealthAffectMultiplyer = 0.4f;
		
		
		// Product of the four basic ratios plus 0.1 of each, capped at 1. All at 1 gives 1; all at
		// 0.5 gives 0.0625 + 0.2 = 0.2625.
		float PopulationGoodLogic = (this.Prestige[0] * this.Prestige[1] * this.Prestige[7] * this.Prestige[2]);
		PopulationGoodLogic += this.Prestige[0] * 0.1f;
		PopulationGoodLogic += this.Prestige[1] * 0.1f;
		PopulationGoodLogic += this.Prestige[7] * 0.1f;
		PopulationGoodLogic += this.Prestige[2] * 0.1f;
		if(PopulationGoodLogic > 1) PopulationGoodLogic = 1;
		
		// Base 5 plus the prestige ratios. The sum is then multiplied by (PopulationGoodLogic −
		// 0.5) × 5, which ranges from −2.5 to 2.5. For example, a sum of 10 with 0.2625 gives
		// −11.875, so growth turns negative when basic needs are poorly met.
		this.PopulationIncreasePow = 5; //value for billions people (L2018 necessary more hard)
		this.PopulationIncreasePow += this.Prestige[3]; //1-10
		this.PopulationIncreasePow += ((this.Prestige[4] + this.Prestige[16]) * 0.5f); //1-5
		this.PopulationIncreasePow += (this.Prestige[5]); //1-10
		this.PopulationIncreasePow += (this.Prestige[6]); //1-10
		this.PopulationIncreasePow += (this.Prestige[8]); //1-10
		this.PopulationIncreasePow += ((this.Prestige[9] + this.Prestige[17] + this.Prestige[18] + this.Prestige[19]) * 0.5f);
		this.PopulationIncreasePow += (this.Prestige[10]); 
		this.PopulationIncreasePow += (this.Prestige[11]); 
		this.PopulationIncreasePow += (this.Prestige[12]); 
		this.PopulationIncreasePow += (this.Prestige[13]); 
		this.PopulationIncreasePow += (this.Prestige[14]); 
		this.PopulationIncreasePow *= (PopulationGoodLogic - 0.5f) * 5;
		
		// Event penalties come after the multiplier, so they apply even when the multiplier is 0.
		if(this.LActive[0]) this.PopulationIncreasePow -= 2f; //news
		if(this.LActive[1]) this.PopulationIncreasePow -= 2f; //news
		if(this.LActive[2]) this.PopulationIncreasePow -= 2f; //breakdowns
		if(this.LActive[5]) this.PopulationIncreasePow -= 2f; //matriarhat
		if(this.LActive[13]) this.PopulationIncreasePow -= 3f; //strike
		
		
		// Migrants count as workers but are excluded from the tax base below.
		this.PopulationWORKS = this.PopulationCount + this.PopulationMIGRANT;
		if(this.PopulationWORKS > this.PopulationWorkersREQ) this.PopulationWORKS = this.PopulationWorkersREQ;
		this.PopulationBEZROB = this.PopulationCount + this.PopulationMIGRANT - this.PopulationWorkersREQ;
		if(this.PopulationBEZROB < 0) this.PopulationBEZROB = 0;


		// Example: pressure 20 and 500 taxable workers give 20 per tax hour. The floor at 0 comes
		// before the event adjustments below, which can still make it negative.
		this.TaxValue = Mathf.RoundToInt(this.PopulationIncreasePow * 0.002f * (this.PopulationWORKS - this.PopulationMIGRANT));
		if(this.TaxValue < 0) this.TaxValue = 0;

		if(this.LActive[5]) this.TaxValue += Mathf.RoundToInt(this.TaxValue * 0.2f); //matriarhat
		if(this.LActive[0]) this.TaxValue -= Mathf.RoundToInt(0.01f * this.PopulationCount); //news
		if(this.LActive[1]) this.TaxValue -= Mathf.RoundToInt(0.01f * this.PopulationCount); //news
		if(this.LActive[2]) this.TaxValue -= Mathf.RoundToInt(0.05f * this.PopulationCount); //breakdowns
		if(this.LActive[8]) this.TaxValue -= Mathf.RoundToInt(0.03f * this.PopulationCount); //barier
		if(this.LActive[9]) this.TaxValue -= Mathf.RoundToInt(0.04f * this.PopulationCount); //lost
		if(this.LActive[10]) this.TaxValue -= Mathf.RoundToInt(0.02f * this.PopulationCount); //underwater
		if(this.LActive[12]) this.TaxValue -= 7; //foglex
		if(this.LActive[13]) this.TaxValue -= Mathf.RoundToInt(0.02f * this.PopulationCount); //strike
		if(this.LActive[14]) this.TaxValue -= Mathf.RoundToInt(0.05f * this.PopulationCount); //tvap
		
		//Stats
		this.Stats_Finances[this.Stats_Finances.Length - 1] = this.ICmoney;
		this.Stats_Population[this.Stats_Population.Length - 1] = this.PopulationCount;
		this.Stats_Prestige[this.Stats_Prestige.Length - 1] = this.PopulationIncreasePow;
	}
	


	// Update is called once per frame
	void Update () {
		// The whole per-frame step is skipped while the flag checked here is false.
		if(H.Main_Gameplay) 
		{
			// Limits depend on planet type and UnivDone[35]. They are written only when
			// LimDroneSimpl differs from the target, so changing just the other two limits
			// elsewhere would not be corrected.
			if(ID == 12) 
			{
				if(LimDroneSimpl != 40 && USER_UI.singletone.UnivDone[35])
				{
					LimDroneSimpl = 40;
					LimDroneAgrar = 32;
					LimDroneGruz = 25;
				}
				else if(LimDroneSimpl != 34 && !USER_UI.singletone.UnivDone[35])
				{
					LimDroneSimpl = 34;
					LimDroneAgrar = 25;
					LimDroneGruz = 18;
				}
			}
			else if(ID == 11) 
			{
				if(LimDroneSimpl != 30 && USER_UI.singletone.UnivDone[35])
				{
					LimDroneSimpl = 30;
					LimDroneAgrar = 28;
					LimDroneGruz = 18;
				}
				else if(LimDroneSimpl != 22 && !USER_UI.singletone.UnivDone[35])
				{
					LimDroneSimpl = 22;
					LimDroneAgrar = 20;
					LimDroneGruz = 14;
				}
			}
			else 
			{
				if(LimDroneSimpl != 14 && USER_UI.singletone.UnivDone[35])
				{
					LimDroneSimpl = 14;
					LimDroneAgrar = 12;
					LimDroneGruz = 8;
				}
				else if(LimDroneSimpl != 10 && !USER_UI.singletone.UnivDone[35])
				{
					LimDroneSimpl = 10;
					LimDroneAgrar = 8;
					LimDroneGruz = 5;
				}
			}

			// Delayed rebuild: the reset runs once, on the frame the counter reaches 0.
			if(RequestBldReset > 0) 
			{
				RequestBldReset--;
				if(RequestBldReset == 0) 
				{
					ResetBldArray();
					USER_UI.singletone.RefreshInfo();
				}
			}

			// Example: 100 residents at rate 0.01 with EcoMultiplyer 1 add 1 per second, so one
			// food unit goes about every 10 seconds.
			if(TERRA.BeitCountGlobal > 0) ConsumptionTimerFood += (PopulationCount * ConsRate_Food * 0.93f) * Time.deltaTime * this.EcoMultiplyer; //2020 more efficiency in solidarity
			else ConsumptionTimerFood += (PopulationCount * ConsRate_Food) * Time.deltaTime * this.EcoMultiplyer;
				
			if(LActive[10]) ConsumptionTimerWater += (PopulationCount * ConsRate_Water * 0.8f) * Time.deltaTime * this.EcoMultiplyer; //1.25 more efficiency in omnivira
			else ConsumptionTimerWater +=	(PopulationCount * ConsRate_Water) * Time.deltaTime * this.EcoMultiplyer;
	
			ConsumptionTimerFood2 += (PopulationCount * ConsRate_Food2) * Time.deltaTime;
			ConsumptionTimerFood2_ECO += ((PopulationCount * ConsRate_Food2) * Time.deltaTime) * this.EcoMultiplyer;
			ConsumptionTimerFood2_BAD += (PopulationCount * ConsRate_Food2_bad) * Time.deltaTime;
			ConsumptionTimerFood2_BAD_ECO += ((PopulationCount * ConsRate_Food2_bad) * Time.deltaTime) * this.EcoMultiplyer;
			ConsumptionTimerMebel += (PopulationCount * ConsRate_Meb) * Time.deltaTime;
			
			if(LActive[9]) 
			{
				ConsumptionTimerTechnique += (PopulationCount * ConsRate_Tec * 0.75f) * Time.deltaTime;
				ConsumptionTimerGadget += (PopulationCount * ConsRate_Gad * 0.75f) * Time.deltaTime;
			}
			else 
			{
				ConsumptionTimerTechnique += (PopulationCount * ConsRate_Tec) * Time.deltaTime;
				ConsumptionTimerGadget += (PopulationCount * ConsRate_Gad) * Time.deltaTime;
			}
			
			ConsumptionTimerWine +=	(PopulationCount * ConsRate_Wine) * Time.deltaTime;
			
			
			// Resetting to 0 discards any overshoot. If no storage has the goods, nothing is
			// consumed and the timer still resets.
			if(ConsumptionTimerFood > 10) 
			{
				ConsumptionTimerFood = 0;
				for (int i = 0; i < this.AllStrg.Length; i ++)
				{
					// Both the real and the virtual counts must be positive, and both drop
					// together, so they stay in step.
					if(AllStrgBOOL[i] && AllStrg[i] != null && AllStrg[i].Tov[2] > 0 && this.AllStrg[i].TovVIRT[2] > 0) 
					{
						Stats_TovConsumeHumans[2] ++;
						AllStrg[i].Tov[2]--;
						this.AllStrg[i].TovVIRT[2]--;
						this.AllStrg[i].RefreshStorageVis();
						break;
					}
				}
			}
			
			if(ConsumptionTimerWater > 10) 
			{
				ConsumptionTimerWater = 0;
				for (int i = 0; i < this.AllStrg.Length; i ++)
				{
					if(AllStrgBOOL[i] && AllStrg[i] != null && AllStrg[i].Tov[1] > 0 && this.AllStrg[i].TovVIRT[1] > 0) 
					{
						Stats_TovConsumeHumans[1] ++;
						AllStrg[i].Tov[1]--;
						this.AllStrg[i].TovVIRT[1]--;
						this.AllStrg[i].RefreshStorageVis();
						break;
					}
				}
			}
			
			// Goods 3 is taken on this slower timer only while LActive[0] is set; otherwise the
			// timer just resets.
			if(ConsumptionTimerFood2_BAD > 30) 
			{
				ConsumptionTimerFood2_BAD = 0;
				if(this.LActive[0])
				{
					for (int i = 0; i < this.AllStrg.Length; i ++)
					{
						if(AllStrgBOOL[i] && AllStrg[i] != null && AllStrg[i].Tov[3] > 0 && this.AllStrg[i].TovVIRT[3] > 0) 
						{
							Stats_TovConsumeHumans[3] ++;
							AllStrg[i].Tov[3]--;
							this.AllStrg[i].TovVIRT[3]--;
							this.AllStrg[i].RefreshStorageVis();
							break;
						}
					}
				}
			}
			
			if(ConsumptionTimerFood2_BAD_ECO > 30) 
			{
				ConsumptionTimerFood2_BAD_ECO = 0;
				if(this.LActive[1])
				{
					for (int i = 0; i < this.AllStrg.Length; i ++)
					{
						if(AllStrgBOOL[i] && AllStrg[i] != null && AllStrg[i].Tov[11] > 0 && this.AllStrg[i].TovVIRT[11] > 0) 
						{
							Stats_TovConsumeHumans[11] ++;
							AllStrg[i].Tov[11]--;
							this.AllStrg[i].TovVIRT[11]--;
							this.AllStrg[i].RefreshStorageVis();
							break;
						}
					}
				}
			}
			
			// Takes one of goods 3 and one of goods 13, possibly from different storages. With
			// LActive[0], goods 3 is marked done and left to the timer above.
			if(ConsumptionTimerFood2 > 10) 
			{
				ConsumptionTimerFood2 = 0;
				bool process = false;
				bool process2 = false;
				
				if(this.LActive[0]) process = true;
				for (int i = 0; i < this.AllStrg.Length; i ++)
				{
					if(AllStrgBOOL[i] && AllStrg[i] != null) 
					{
						if(!process) 
						{
							if(AllStrg[i].Tov[3] > 0 && this.AllStrg[i].TovVIRT[3] > 0) 
							{
								Stats_TovConsumeHumans[3] ++;
								AllStrg[i].Tov[3]--;
								this.AllStrg[i].TovVIRT[3]--;
								process = true;
							}
						}
						
						if(!process2) 
						{
							if(AllStrg[i].Tov[13] > 0 && this.AllStrg[i].TovVIRT[13] > 0) 
							{
								Stats_TovConsumeHumans[13] ++;
								AllStrg[i].Tov[13]--;
								this.AllStrg[i].TovVIRT[13]--;
								process2 = true;
							}
						}
						
						if(process || process2) this.AllStrg[i].RefreshStorageVis();
						
						if(process && process2) break;
					}
				}
			}
			
			
			// Same pattern for goods 11 and 12; LActive[1] moves goods 11 to its slower timer.
			if(ConsumptionTimerFood2_ECO > 10) 
			{
				ConsumptionTimerFood2_ECO = 0;
				bool process = false;
				bool process2 = false;
				
				if(this.LActive[1]) process2 = true;
				for (int i = 0; i < this.AllStrg.Length; i ++)
				{
					if(AllStrgBOOL[i] && AllStrg[i] != null) 
					{
						if(!process2) 
						{
							if(AllStrg[i].Tov[11] > 0 && this.AllStrg[i].TovVIRT[11] > 0) 
							{
								Stats_TovConsumeHumans[11] ++;
								AllStrg[i].Tov[11]--;
								this.AllStrg[i].TovVIRT[11]--;
								process2 = true;
							}
						}
						
						if(!process) 
						{
							if(AllStrg[i].Tov[12] > 0 && this.AllStrg[i].TovVIRT[12] > 0) 
							{
								Stats_TovConsumeHumans[12] ++;
								AllStrg[i].Tov[12]--;
								this.AllStrg[i].TovVIRT[12]--;
								process = true;
							}
						}
						
						if(process || process2) AllStrg[i].RefreshStorageVis();
						
						if(process && process2) break;
					}
				}
			}	
			
			
			// Furniture, technique, gadget and wine each take one unit from the first storage
			// holding it.
			if(ConsumptionTimerMebel > 10) 
			{
				ConsumptionTimerMebel = 0;
				for (int i = 0; i < this.AllStrg.Length; i ++)
				{
					if(AllStrgBOOL[i] && AllStrg[i] != null && AllStrg[i].Tov[8] > 0 && this.AllStrg[i].TovVIRT[8] > 0) 
					{
						Stats_TovConsumeHumans[8] ++;
						AllStrg[i].Tov[8]--;
						this.AllStrg[i].TovVIRT[8]--;
						this.AllStrg[i].RefreshStorageVis();
						break;
					}
				}
			}
			
			
			if(ConsumptionTimerTechnique > 10) 
			{
				ConsumptionTimerTechnique = 0;
				for (int i = 0; i < this.AllStrg.Length; i ++)
				{
					if(AllStrgBOOL[i] && AllStrg[i] != null && AllStrg[i].Tov[7] > 0 && this.AllStrg[i].TovVIRT[7] > 0) 
					{
						Stats_TovConsumeHumans[7] ++;
						AllStrg[i].Tov[7]--;
						this.AllStrg[i].TovVIRT[7]--;
						this.AllStrg[i].RefreshStorageVis();
						break;
					}
				}
			}
			
			
			
			
			
			if(ConsumptionTimerGadget > 10) 
			{
				ConsumptionTimerGadget = 0;
				for (int i = 0; i < this.AllStrg.Length; i ++)
				{
					if(AllStrgBOOL[i] && AllStrg[i] != null && AllStrg[i].Tov[9] > 0 && this.AllStrg[i].TovVIRT[9] > 0) 
					{
						Stats_TovConsumeHumans[9] ++;
						AllStrg[i].Tov[9]--;
						this.AllStrg[i].TovVIRT[9]--;
						this.AllStrg[i].RefreshStorageVis();
						break;
					}
				}
			}
			
			
			
			if(ConsumptionTimerWine > 10) 
			{
				ConsumptionTimerWine = 0;
				for (int i = 0; i < this.AllStrg.Length; i ++)
				{
					if(AllStrgBOOL[i] && AllStrg[i] != null && AllStrg[i].Tov[14] > 0 && this.AllStrg[i].TovVIRT[14] > 0) 
					{
						Stats_TovConsumeHumans[14] ++;
						AllStrg[i].Tov[14]--;
						this.AllStrg[i].TovVIRT[14]--;
						this.AllStrg[i].RefreshStorageVis();
						break;
					}
				}
			}



			// It is necessary to take into account that the PV reduces too!
			float sunmodSimple = USER_UI.DayNightSunFactor;
			
			// Planet 10 ignores the day/night sun factor.
			if(ID == 10) sunmodSimple = 1f;
			
			// The sun ring keeps 40% at night: with factor 0 it gives 0.4 × its output.
			this.EnergyProduce = 
				this.EnergyProduce_Beacon + 
				this.EnergyProduce_Accum + 
				this.EnergyProduce_Capsule + 
				this.EnergyProduce_Atom + 
				(this.EnergyProduce_Wind * (this.WindPower + WindADD)) + 
					(this.EnergyProduce_Sun * (this.Sunny + SolarADD) * sunmodSimple) + 
					(this.EnergyProduce_SunRing * ((sunmodSimple * 0.6f) + 0.4f));


			// With charge 50 the meter grows about 0.0196 per second, so the charge ends after
			// roughly 51 seconds.
			if(this.EnergyProduce_Accum > 0) 
			{
				this.EnergyProduce_Accum_usage += this.EnergyProduce_Accum * 0.000392f * Time.deltaTime;
				if(this.EnergyProduce_Accum_usage > 1) 
				{
					this.EnergyProduce_Accum_usage = 0;
					this.EnergyProduce_Accum = 0;
					
					
					
					
					this.EnergyProduce = 
						this.EnergyProduce_Beacon + 
							this.EnergyProduce_Accum + 
							this.EnergyProduce_Capsule + 
							this.EnergyProduce_Atom + 
							(this.EnergyProduce_Wind * (this.WindPower + WindADD)) + 
							(this.EnergyProduce_Sun * (this.Sunny + SolarADD) * sunmodSimple) + 
							(this.EnergyProduce_SunRing * ((sunmodSimple * 0.6f) + 0.4f));
				}
				else if(this.EnergyProduce != this.EnergyRequire) 
				{
					// Recomputes the gap from the other sources. The charge is cleared when they
					// cover demand, otherwise it is resized to the new gap.
					this.EnergyProduce_Accum = 0;
					
					
					
					
					this.EnergyProduce = 
						this.EnergyProduce_Beacon + 
							this.EnergyProduce_Accum + 
							this.EnergyProduce_Capsule + 
							this.EnergyProduce_Atom + 
							(this.EnergyProduce_Wind * (this.WindPower + WindADD)) + 
							(this.EnergyProduce_Sun * (this.Sunny + SolarADD) * sunmodSimple) + 
							(this.EnergyProduce_SunRing * ((sunmodSimple * 0.6f) + 0.4f));
					
					
					if(this.EnergyProduce >= this.EnergyRequire) 
					{
						this.EnergyProduce_Accum_usage = 0;
						this.EnergyProduce_Accum = 0;
					}
					else
					{
						this.EnergyProduce_Accum = this.EnergyRequire - this.EnergyProduce;
					}
					
					
					this.EnergyProduce = 
						this.EnergyProduce_Beacon + 
							this.EnergyProduce_Accum + 
							this.EnergyProduce_Capsule + 
							this.EnergyProduce_Atom + 
							(this.EnergyProduce_Wind * (this.WindPower + WindADD)) + 
							(this.EnergyProduce_Sun * (this.Sunny + SolarADD) * sunmodSimple) + 
							(this.EnergyProduce_SunRing * ((sunmodSimple * 0.6f) + 0.4f));
				}
			}

			// With demand unmet and no charge, one unit of goods 5 from the first storage holding
			// it starts a new charge equal to the gap. Only one unit is used per frame.
			if(this.EnergyProduce < this.EnergyRequire && this.EnergyProduce_Accum == 0) 
			{
				foreach(BLD CurBld in this.AllBlds) 
				{
					if(CurBld != null && CurBld.Storage && CurBld.Tov[5] > 0 && CurBld.TovVIRT[5] > 0) 
					{
						this.EnergyProduce_Accum_usage = 0;
						this.EnergyProduce_Accum = this.EnergyRequire - this.EnergyProduce;


						this.EnergyProduce = 
							this.EnergyProduce_Beacon + 
								this.EnergyProduce_Accum + 
								this.EnergyProduce_Capsule + 
								this.EnergyProduce_Atom + 
								(this.EnergyProduce_Wind * (this.WindPower + WindADD)) + 
								(this.EnergyProduce_Sun * (this.Sunny + SolarADD) * sunmodSimple) + 
								(this.EnergyProduce_SunRing * ((sunmodSimple * 0.6f) + 0.4f));


						CurBld.Tov[5] -= 1;
						CurBld.TovVIRT[5] -= 1;
						Stats_TovConsumeHumans[5] ++;
						CurBld.RefreshStorageVis();
						break;
					}
				}
			}

			
			
			// Shared across instances, so every active planet advances it.
			statsRefresh += Time.unscaledDeltaTime;
			if(this.NightLight1 != null) 
			{
				// K_1 is 0 up to a squared camera distance of 8000 and reaches 1 at 28000; the
				// isometric view then cuts it to 30%.
				float K_1 = Mathf.Clamp01((this.transform.position - H_camera.CurCamera.transform.position).sqrMagnitude * 0.00005f - 0.4f);
				float K_2 = Mathf.Clamp01(1 - RenderSettings.reflectionIntensity + 0.02f);
				if(ID == 10) K_2 = 0.5f;
				
				if(USER_UI.singletone.IsometricON.activeSelf) K_1 *= 0.3f;
				
				float newAlpaValue = AlhaTownCalc * K_1 * K_2;
				
				// The light object is switched on and off only on a change of state, not every
				// frame.
				if(newAlpaValue > 0 && !this.NightLight1.gameObject.activeSelf) this.NightLight1.gameObject.SetActive(true);
				else if(newAlpaValue <= 0 && this.NightLight1.gameObject.activeSelf) this.NightLight1.gameObject.SetActive(false);
				
				if(ID != 10)
				{
					this.NightLight1.color = this.NightLight2.color = 
						new Color(0.42f, 0.75f, 0.976f, newAlpaValue * 0.9f);
				}
				else this.NightLight1.color = new Color(0.42f, 0.75f, 0.976f, newAlpaValue);
			}
			
			
			if(statsRefresh > 0.5f) this.StatsRefresh();
			
			
			
			
			
			
			
			// Example: pressure 12 adds 0.1 per second, so PopulationWISH steps about every 10
			// seconds. Planet 10 skips migration.
			if(this.ID != 10) 
			{
				this.PopulationIncrease += (this.PopulationIncreasePow / 120f) * Time.deltaTime;
				if(this.PopulationIncrease > 1) 
				{
					this.PopulationIncrease = 0;
					if(this.PopulationWISH < 15)this.PopulationWISH ++;
				}
				if(this.PopulationIncrease < -1) 
				{
					this.PopulationIncrease = 0;
					if(this.PopulationWISH > -15)this.PopulationWISH --;
				}
				if(this.PopulationWISH > 15) this.PopulationWISH = 15;
				if(this.PopulationWISH < -15) this.PopulationWISH = -15;
				// Keeps emigration from exceeding the current population.
				if(this.PopulationWISH < 0 && this.PopulationCount < Mathf.Abs(this.PopulationWISH)) this.PopulationWISH = -this.PopulationCount;
			}
			
			
			// Counts midnights with Prestige[10] at 1; StatsRefresh zeroes it when the ratio drops
			// below 1.
			if(USER_UI.HourPass && USER_UI.HourOut == 0 && USER_UI.PointsOfAuthority == 23 && this.Prestige[10] >= 1) this.Stats_Reserved2[9] ++;
			
			
			// Every third hour there is a (1 − multiplier) × 12 percent chance of one death; a
			// multiplier of 0.6 gives 4.8%.
			if(USER_UI.HourPass) if(USER_UI.HourOut % 3 == 0 && UnityEngine.Random.Range(0f,100f) > (100 - ((1 - this.HealthAffectMultiplyer) * 12)) && this.PopulationCount >= 1 && this.PopulationCountVirt >= 1) 
				{
					this.Stats_RESERVED1[22] ++;
					this.PopulationCount -= 1; //died
					this.PopulationCountVirt -= 1;
				}
			
			
			// Under LActive[7], BuildIDs 10 and 80 are put to sleep at hour 13 and woken at hour
			// 18 through USER_UI.BuildSleepToggle.
			if(this.LActive[7] && USER_UI.HourPass) 
			{
				if(USER_UI.HourOut == 13) 
				{
					//sleep some building
					for(int i = 0;i < this.AllBlds.Length;i++)
					{
						if(this.AllBldsBOOL[i]) 
						{
							if(this.AllBlds[i].BuildID == 10 || this.AllBlds[i].BuildID == 80) 
							{
								if(!this.AllBlds[i].Sleep) 
								{
									USER_UI.singletone.BuildSleepToggle(this.AllBlds[i]);
								}
							}
						}
					}
				}
				
				if(USER_UI.HourOut == 18) 
				{
					//wake some building
					for(int i = 0;i < this.AllBlds.Length;i++)
					{
						if(this.AllBldsBOOL[i]) 
						{
							if(this.AllBlds[i].BuildID == 10 || this.AllBlds[i].BuildID == 80) 
							{
								if(this.AllBlds[i].Sleep) 
								{
									USER_UI.singletone.BuildSleepToggle(this.AllBlds[i]);
								}
							}
						}
					}
				}
			}
			
			// NALOG
			if(USER_UI.HourPass) if(USER_UI.HourOut >= 8 && USER_UI.HourOut <= 19) 
				{
					// Runs at each hour from 8 to 19, twelve times a day. Unemployment costs
					// unemployed / 3 per hour (/15 on planet 10), so 40 unemployed cost 13.
					this.ICmoney += this.TaxValue; 
					
					if(this.TaxValue > 0) this.Stats_RESERVED1[10] += this.TaxValue;
					
					int DividePopulation = 3;
					if(this.ID == 10) DividePopulation = 15;
					
					// The blue flash shows only on the planet being viewed, when tax exceeds the
					// unemployment cost.
					if(USER_UI.singletone.CurrentTerra != null && USER_UI.singletone.CurrentTerra.ID == this.ID) 
					{
						if((this.TaxValue - (this.PopulationBEZROB/DividePopulation)) > 0) 
						{
							USER_UI.DecreasingPaymentFade = 1.1f;
							USER_UI.singletone.TaxIsMoreZero.gameObject.SetActive(true);
							USER_UI.singletone.TaxIsMoreZero.color = new Color(0f/255f,202f/255f,255f/255f,113f/255f);
						}
					}
					
					if((this.PopulationBEZROB/DividePopulation) >= 0) 
					{
						this.ICmoney -= (this.PopulationBEZROB/DividePopulation);
						
						if(USER_UI.singletone.CurrentTerra != null && USER_UI.singletone.CurrentTerra.ID == this.ID) 
						{
							// The red flash shows when the unemployment cost exceeds the tax.
							if((this.TaxValue - (this.PopulationBEZROB/DividePopulation)) < 0) 
							{
								USER_UI.DecreasingPaymentFade = 1.2f;
								USER_UI.singletone.TaxIsLessZero.gameObject.SetActive(true);
								USER_UI.singletone.TaxIsLessZero.color = Color.red;
							}
						}
						this.Stats_RESERVED1[3] += (int)(this.PopulationBEZROB/DividePopulation);
					}
					
					
					// The clock blink is set on every tax hour by each planet, whether or not it
					// is the one being viewed.
					USER_UI.TaxTimerFade = 1.1f;
					USER_UI.singletone.TaxBlinkOnClock.gameObject.SetActive(true);
					USER_UI.singletone.TaxBlinkOnClock.color = new Color(178f/255f,239f/255f,1f,75f/255f);
				}
		}
	}
}
