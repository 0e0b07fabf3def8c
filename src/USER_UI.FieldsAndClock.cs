/*
 * The USER_UI controller's scene fields, its game clock and its info refresh. Update runs the
 * clock: an in-game hour lasts HourLength seconds, HourPass is true on the frame an hour changes,
 * every hour the planets with portals set their portals' trade requests and the chosen research
 * moves on, and at midnight the date advances and every planet runs its daily credit, theft, birth
 * and history steps. It also runs the autosave, the fades of the tax and payment flashes, the delayed
 * planet check (TerraCheck) and the info refresh asked for by NeedRefresh.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class USER_UI : MonoBehaviour
{
    public static USER_UI singletone;

    /// <summary>
    /// Set by an action that changed a planet's buildings or money; counts down one per frame and
    /// then asks every planet to rebuild its building lists.
    /// </summary>
    public static float TerraCheck;
    public static bool NeedRefresh;
    public static bool SIMULATION;
    public static int PointsOfAuthority;
    public static bool HaveUranAnyPad;
    public static bool OrbCoreLinkAsBool;

    public static int HourOut;
    public static bool HourPass;
    /// <summary>
    /// 0 at night, 1 at noon.
    /// </summary>
    public static float DayNightSunFactor;
    /// <summary>
    /// Seconds since the last autosave; the game saves to slot 8 every AutoSaveEvery seconds.
    /// </summary>
    public static float AutoSaveTimer;
    public static float DecreasingPaymentFade;
    public static float TaxTimerFade;

    public float HourLength = 10f;
    public float AutoSaveEvery = 300f;
    private float HourTimer;

    public TERRA[] AllTERRA;
    /// <summary>
    /// The planets of the current system, in the order of the UI's planet slots.
    /// </summary>
    public TERRA[] TerraFuncLink = new TERRA[5];
    public TERRA CurrentTerra;
    public BLD BuildHere;
    public int StatTerraID;
    public int OWERRIDEID;
    public int TOWERDEF_WAVE;
    public int UniverResearch;
    public bool[] UnivDone = new bool[60];
    public int DayOfRule;
    public int MonOfRule;
    public int YerOfRule;

    public bool Allow_AllBlds;
    public bool Allow_OrbitalOrder;
    public bool Allow_Disaster;
    public bool Allow_DisasterMaradeurs;
    public bool Allow_TOWER_DEFENCE_MODE;
    public bool Allow_UnlimMoney;
    public bool Allow_FreeBuild;
    public bool Mode_Selected;
    public bool IInvokeIt;
    public bool InvokePartyAtNight;
    public bool SpeedUp;
    public bool StartInIceCitadelDown;
    public float NotEnoughtFadeOut;

    public GameObject[] BuildPrefabs;
    public GameObject[] BuildUnderConstructPrefab;
    public GameObject[] AviationPrefab;
    public GameObject[] OblomokPrefab;
    public GameObject[] NewCliff;
    public GameObject[] UnderAttCliff;
    public GameObject[] Admin_OnFlag;
    public GameObject[] LockInMegapolisAsHide;
    public GameObject[] LockInMegapolisAsShow;
    public GameObject[] UnivIcons;
    public GameObject[] CategoryGroups;
    public GameObject[] Grid;
    public GameObject AttackArrowPref;
    public GameObject ExplosionPref1;
    public GameObject ExplosionPref2;
    public GameObject ExplosionPref3;

    public GameObject BuildProperties;
    public GameObject BtnBldSleepOrResume;
    public GameObject BldHint;
    public GameObject CategoryGroupSelect;
    public GameObject CinamaticUI;
    public GameObject ModeWindow;
    public GameObject LocaRegenBTN;
    public GameObject LOCK_TRADE_PORTAL;
    public GameObject LOCK_TRADE_SHUTTLE;
    public GameObject IsometricON;
    public GameObject LightingON;
    public GameObject PauseON;
    public GameObject SpeedON;
    public GameObject TuristON;
    public GameObject TD_BottomBar;
    public GameObject UProduce;
    public GameObject UStorage;
    public GameObject UnivSelected;
    public GameObject CameraLight;

    public GameObject Spec_Airport;
    public GameObject Spec_Fabric;
    public GameObject Spec_3Dprint;
    public GameObject Spec_Univer;
    public GameObject Spec_Admin;
    public GameObject Spec_DownAny;
    public GameObject Spec_Bank;
    public GameObject Spec_Bridge;
    public GameObject Spec_GradeAny;
    public GameObject Spec_GradeGardenSmall;
    public GameObject Spec_GradeCottegeSmall;
    public GameObject Spec_GradeRoman;
    public GameObject Spec_GradeEurope;
    public GameObject Spec_DronesStation;
    public GameObject Spec_Medicine;
    public GameObject Spec_Portal;
    public GameObject Spec_MAXtrade;
    public GameObject Spec_Shuttle;
    public GameObject Spec_MODULAR;
    public GameObject Spec_MODULAR_MAX;
    public GameObject Spec_Storage;
    public GameObject Spec_StorageII;
    public GameObject Spec_StorageIII;
    public GameObject Spec_TradeNew;
    public GameObject Spec_TradeNewLock;

    public Transform ShuttleTargHL;
    public Transform[] BtnSelectShuttleTarg;
    public Transform SpecFleet;
    public Transform SpecOblom;
    public Transform SpecSkat;

    public Text BuildDescr;
    public Text BuildDescrHINT;
    public Text BuildDescrParam;
    public Text BuildDescrParamInt;
    public Text BldHintName;
    public Text DateOut;
    public Text SpeedUpStatus;
    public Text TD_WaveNumOut;
    public Text UniverDescribeCurrent;
    public Text Spec_3DprintNoPoints;
    public Image UniverBigIcon;
    public Image TaxIsMoreZero;
    public Image TaxIsLessZero;
    public Image TaxBlinkOnClock;
    public Sprite ICmoneyIcon;
    public AudioClip[] OtherSound;

    /// <summary>
    /// The 15 goods rows of the trade window.
    /// </summary>
    public InputField[] SellMore = new InputField[15];
    public InputField[] BuyLess = new InputField[15];
    public InputField[] OnceSell = new InputField[15];
    public InputField[] OnceBuy = new InputField[15];
    public Toggle[] ModeParams = new Toggle[9];
    public Selectable[] LockInMegapolis;
    public Button Univer_invest;
    public LayerMask RaycastDOF;
    /// <summary>
    /// Money popups of the planet slots: loan paid, loan received, theft.
    /// </summary>
    public fadeout[] DecCredit;
    public fadeout[] IncCredit;
    public fadeout[] DecSteal;

    void Awake()
    {
        if (singletone == null) singletone = this;
    }

    void Start()
    {
        if (DayOfRule == 0) ResetDate();
        RefillFuncArray();
    }

    void Update()
    {
        HourPass = false;
        HourTimer += Time.deltaTime;
        if (HourTimer >= HourLength)
        {
            HourTimer -= HourLength;
            HourOut = (HourOut + 1) % 24;
            HourPass = true;
            for (int i = 0; i < AllTERRA.Length; i++)
                if (AllTERRA[i] != null && AllTERRA[i].PortalCount > 0) AllTERRA[i].SetupTradingRequest_portal();
            ResearchStep();
            if (HourOut == 0)
            {
                IncDate();
                for (int i = 0; i < AllTERRA.Length; i++)
                {
                    if (AllTERRA[i] == null) continue;
                    AllTERRA[i].CreditMechanic();
                    AllTERRA[i].StealMechanic();
                    AllTERRA[i].BirthMechanic();
                    AllTERRA[i].GeatherStats();
                }
            }
        }
        // Sun from 6 to 18 o'clock, highest at noon.
        DayNightSunFactor = Mathf.Clamp01(Mathf.Sin((HourOut + HourTimer / HourLength - 6f) / 12f * Mathf.PI));

        if (H.Main_Gameplay)
        {
            AutoSaveTimer += Time.deltaTime;
            if (AutoSaveTimer >= AutoSaveEvery)
            {
                AutoSaveTimer = 0f;
                H_SAVE_LOAD.SAVE(8);
            }
        }

        if (DecreasingPaymentFade > 0f)
        {
            H.Fade(ref DecreasingPaymentFade, 0f, 1f);
            if (DecreasingPaymentFade <= 0f) { TaxIsMoreZero.gameObject.SetActive(false); TaxIsLessZero.gameObject.SetActive(false); }
        }
        if (TaxTimerFade > 0f)
        {
            H.Fade(ref TaxTimerFade, 0f, 1f);
            if (TaxTimerFade <= 0f) TaxBlinkOnClock.gameObject.SetActive(false);
        }
        H.Fade(ref NotEnoughtFadeOut, 0f, 1f);

        if (TerraCheck > 0f)
        {
            TerraCheck--;
            if (TerraCheck <= 0f)
                for (int i = 0; i < AllTERRA.Length; i++)
                    if (AllTERRA[i] != null) AllTERRA[i].RequestBldReset = 3;
        }
        if (NeedRefresh)
        {
            NeedRefresh = false;
            RefreshInfo();
        }
    }

    /// <summary>
    /// Moves the chosen research on, once it was started by SetResearch: each planet spends one of
    /// the points UniverInvest gave it (Stats_Reserved2[3]) every day at the hour of its first
    /// investment (Stats_Reserved2[4]), and each point fills a third of the research's icon. A
    /// full fill marks the research done.
    /// </summary>
    void ResearchStep()
    {
        Image fill = UnivIcons[UniverResearch].transform.GetChild(0).gameObject.GetComponent<Image>();
        if (UnivDone[UniverResearch] || fill.fillAmount <= 0f) return;
        for (int i = 0; i < AllTERRA.Length; i++)
            if (AllTERRA[i] != null && AllTERRA[i].Stats_Reserved2[3] > 0 && AllTERRA[i].Stats_Reserved2[4] == HourOut)
            {
                AllTERRA[i].Stats_Reserved2[3]--;
                fill.fillAmount += 1f / 3f;
            }
        if (fill.fillAmount >= 1f)
        {
            fill.fillAmount = 1f;
            UnivDone[UniverResearch] = true;
            Honor_refresh();
        }
    }

    /// <summary>
    /// Fills TerraFuncLink with the active planets in AllTERRA order, and makes the first one the
    /// current planet when none is.
    /// </summary>
    public void RefillFuncArray()
    {
        int n = 0;
        for (int i = 0; i < TerraFuncLink.Length; i++) TerraFuncLink[i] = null;
        for (int i = 0; i < AllTERRA.Length && n < TerraFuncLink.Length; i++)
            if (AllTERRA[i] != null && AllTERRA[i].gameObject.activeInHierarchy) TerraFuncLink[n++] = AllTERRA[i];
        if (CurrentTerra == null) CurrentTerra = TerraFuncLink[0];
    }

    /// <summary>
    /// Redraws the date and, when the properties window is open, the selected building.
    /// </summary>
    public void RefreshInfo()
    {
        RefreshDate();
        if (BuildProperties.activeSelf && BuildHere != null) BuildListCallNew(BuildHere);
    }

    /// <summary>
    /// Opens the properties window for a building: its name, state and the panel of its type.
    /// </summary>
    public void BuildListCallNew(BLD bld)
    {
        BuildHere = bld;
        CurrentTerra = bld.MyTerra;
        BuildProperties.SetActive(true);
        HideAllPropertiesSubwin();
        BuildDescr.text = H_Localization.GetTextLang("Name" + bld.BuildID, string.Empty);
        BuildDescrParam.text = "HP " + bld.HP + "  ICmoney " + bld.MyTerra.ICmoney;
        BtnBldSleepOrResume.SetActive(bld.AllowSleep);
        BtnBldSleepOrResume.transform.GetChild(0).GetComponent<Text>().text = H_Localization.GetTextLang(
            (bld.Sleep ? "ResumBuild" : "StopBuild") + (bld.BuildIt != -1 ? "UNDERC" : ""), string.Empty);
        if (bld.Storage) Spec_Storage.SetActive(true);
        if (bld.BuildID == 26) Spec_Airport.SetActive(true);
        if (bld.BuildID == 40 || bld.BuildID == 153 || bld.BuildID == 24)
        {
            if (bld.BuildID == 40) Spec_Portal.SetActive(true);
            if (bld.BuildID == 153) Spec_Shuttle.SetActive(true);
            if (bld.BuildID == 24) Spec_Bridge.SetActive(true);
            SetBuySellSettingsAsText();
        }
    }

    /// <summary>
    /// The reverse of SetBuySellSettingsFromText: writes the selected trade building's limits into
    /// the 15 rows, an unlimited SellMore (77777) and the zero limits as empty fields.
    /// </summary>
    public void SetBuySellSettingsAsText()
    {
        TERRA t = BuildHere.MyTerra;
        int[] sm = null, bl = null, os = null, ob = null;
        if (BuildHere.BuildID == 153) { sm = t.Space_SellMore; bl = t.Space_BuyLess; os = t.Space_OnceSell; ob = t.Space_OnceBuy; }
        else if (BuildHere.BuildID == 40) { sm = t.Portal_SellMore; bl = t.Portal_BuyLess; os = t.Portal_OnceSell; ob = t.Portal_OnceBuy; }
        else if (BuildHere.BuildID == 24 && BuildHere.BridgeCouple == 1) { sm = t.Bridge1_SellMore; bl = t.Bridge1_BuyLess; os = t.Bridge1_OnceSell; ob = t.Bridge1_OnceBuy; }
        else if (BuildHere.BuildID == 24 && BuildHere.BridgeCouple == 2) { sm = t.Bridge2_SellMore; bl = t.Bridge2_BuyLess; os = t.Bridge2_OnceSell; ob = t.Bridge2_OnceBuy; }
        if (sm == null) return;
        for (int i = 0; i < 15; i++)
        {
            SellMore[i].text = sm[i] == 77777 ? string.Empty : sm[i].ToString();
            BuyLess[i].text = bl[i] == 0 ? string.Empty : bl[i].ToString();
            OnceSell[i].text = os[i] == 0 ? string.Empty : os[i].ToString();
            OnceBuy[i].text = ob[i] == 0 ? string.Empty : ob[i].ToString();
        }
    }

    /// <summary>
    /// Drops the building selection and closes its windows.
    /// </summary>
    public void CancelBuild()
    {
        BuildHere = null;
        BuildProperties.SetActive(false);
        BldHint.SetActive(false);
    }

    public void VisibleNewBldBtn(bool visible)
    {
        CategoryGroupSelect.SetActive(visible);
    }

    /// <summary>
    /// Recomputes every planet's prestige after the game mode or research changed.
    /// </summary>
    public void Honor_refresh()
    {
        for (int i = 0; i < AllTERRA.Length; i++)
            if (AllTERRA[i] != null) AllTERRA[i].StatsRefresh();
        NeedRefresh = true;
    }

    /// <summary>
    /// The new year's party, held at the first night hour after IncDate asked for it.
    /// </summary>
    public void PartyTime()
    {
        if (HourOut >= 6 && HourOut < 20) return;
        InvokePartyAtNight = false;
        H.Notify_add(false, Vector3.zero, null, 5f, true, YerOfRule.ToString());
        if (OtherSound.Length > 0) H_Sound_Music.PlayClipAt(OtherSound[0], false, Vector3.zero, 1f, 3f, 25f);
    }

    public void SetChildsLayer(Transform t, int layer)
    {
        t.gameObject.layer = layer;
        for (int i = 0; i < t.childCount; i++) SetChildsLayer(t.GetChild(i), layer);
    }

    /// <summary>
    /// Starts a new game on the scene's planets: the date and clock from the start, each planet
    /// with its starting money, and the planet slots filled again.
    /// </summary>
    public void GenLocation()
    {
        ResetDate();
        HourOut = 0;
        HourTimer = 0f;
        for (int i = 0; i < AllTERRA.Length; i++)
            if (AllTERRA[i] != null)
            {
                if (AllTERRA[i].ICmoneyStart > 0) AllTERRA[i].ICmoney = AllTERRA[i].ICmoneyStart;
                AllTERRA[i].RequestBldReset = 3;
            }
        RefillFuncArray();
    }

    /// <summary>
    /// Plays the opening cinematic: the cinematic UI over the game camera.
    /// </summary>
    public void RunCinematic(int id)
    {
        SetGameCamera();
        CinamaticUI.SetActive(true);
        transform.GetChild(0).gameObject.SetActive(false);
    }

    public void SetCamDefault()
    {
        H_camera.CurCamera.PaningX = 0f;
        H_camera.CurCamera.PaningZ = 0f;
    }
}
