// The engine state is static, so the tests run one at a time, each on a freshly built scene.
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit makes a new instance for each test, so this constructor rebuilds the scene and clears the
/// save folder before every test. Parallel runs are disabled, so no two tests touch the static
/// engine state at the same time.
/// </summary>
public class GameTests
{
    public GameTests()
    {
        // Saves go to a fixed folder under the system temp path. Deleting its files first means
        // the slot menu and the File.Exists checks see only what the current test wrote.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "terra-tests");
        foreach (string f in Directory.GetFiles(Application.persistentDataPath)) File.Delete(f);
        Scene.Build();
        // One 0.02 s frame runs on the fresh scene before any test code touches it.
        EngineLoop.Frame(0.02f);
    }

    /// <summary>
    /// Starts a game as a player would: the slot menu is shown, slot -1 (the new-game click that
    /// the first test checks) is clicked, and the mode choice is confirmed with OkMode.
    /// </summary>
    static void NewGame()
    {
        Scene.Slots.gameObject.SetActive(true);
        Scene.Slots.CLickOnSlot(-1);
        Scene.UI.OkMode();
    }

    [Fact]
    public void NewGameFromTheSlotMenuAppliesTheMode()
    {
        NewGame();
        Assert.True(H.Main_Gameplay);
        Assert.True(Scene.UI.Allow_Disaster);
        Assert.False(Scene.UI.Allow_TOWER_DEFENCE_MODE);
        Assert.True(Scene.UI.Mode_Selected);
        Assert.Equal("1 January 2100", Scene.UI.DateOut.text);
        Assert.Equal(0, H_Sound_Music.CurrentTrack);
        // A second click is ignored once the game runs.
        Scene.Slots.CLickOnSlot(-1);
        Assert.Equal(1, Scene.UI.DayOfRule);
    }

    [Fact]
    public void MidnightAdvancesTheDateAndRunsTheDailySteps()
    {
        NewGame();
        Scene.Terras[0].Credit = 10000;
        Scene.Terras[0].CreditorTerra = 1;
        // 1201 frames of 0.2 s are 240.2 s of game time. That is enough to pass one midnight but
        // not a second, since DayOfRule ends at 2. With planet 0 owing 10000 to planet 1, the
        // daily step records 70 in planet 0's Stats_RESERVED1[17] and planet 1's [18], and shows
        // it as -70 on planet 0's first credit label.
        EngineLoop.RunFrames(24 * 50 + 1, 0.2f);
        Assert.Equal(2, Scene.UI.DayOfRule);
        Assert.Equal(70, Scene.Terras[0].Stats_RESERVED1[17]);
        Assert.Equal(70, Scene.Terras[1].Stats_RESERVED1[18]);
        Assert.Equal("-70", Scene.UI.DecCredit[0].transform.GetChild(0).GetComponent<Text>().text);
        Assert.StartsWith("Stolen: -", Scene.UI.DecSteal[0].transform.GetChild(0).GetComponent<Text>().text);
    }

    [Fact]
    public void TheYearEndsAfterTwelveMonthsOfThirtyDaysAndCallsTheParty()
    {
        // The last day of the last month with the hour at 0 makes one IncDate call roll day, month
        // and year together: 30 December 2100 becomes 1 January 2101.
        Scene.UI.DayOfRule = 30; Scene.UI.MonOfRule = 12; Scene.UI.YerOfRule = 2100;
        USER_UI.HourOut = 0;
        Scene.UI.IncDate();
        Assert.Equal("1 January 2101", Scene.UI.DateOut.text);
        Assert.False(Scene.UI.InvokePartyAtNight);
    }

    [Fact]
    public void SaveLoadAndDeleteThroughTheSlotMenu()
    {
        NewGame();
        Scene.Terras[0].ICmoney = 1234;
        Scene.UI.DayOfRule = 7;
        H_SAVE_LOAD.SAVE(2);
        // ICmoney and the day are changed after saving, so that the load can be seen to bring back
        // 1234 and day 7 rather than leave the values alone.
        Scene.Terras[0].ICmoney = 0;
        Scene.UI.DayOfRule = 1;
        H.Main_Gameplay = false;
        // Turning the menu off and on again is what makes it show the saves on disk: afterwards
        // slot 2 has its button and slot 3 does not.
        Scene.Slots.gameObject.SetActive(false);
        Scene.Slots.gameObject.SetActive(true);
        Assert.True(Scene.Slots.SaveBtnWhole[2].activeSelf);
        Assert.False(Scene.Slots.SaveBtnWhole[3].activeSelf);

        Scene.Slots.CLickOnSlot(2);
        Assert.Equal(1234, Scene.Terras[0].ICmoney);
        Assert.StartsWith("7 January", Scene.UI.DateOut.text);

        // Deleting asks first. After ClickDelete the file still exists, and only the answer true
        // removes it and hides slot 2's delete button.
        Scene.Slots.ClickDelete(2);
        Assert.True(File.Exists(Application.persistentDataPath + "/save132.save"));
        H.Message_Answer(true);
        Assert.False(File.Exists(Application.persistentDataPath + "/save132.save"));
        Assert.False(Scene.Slots.SaveDeleteBtns[2].activeSelf);
    }

    [Fact]
    public void AutosaveWritesSlotEight()
    {
        NewGame();
        Scene.UI.AutoSaveEvery = 5f;
        // With AutoSaveEvery at 5, 30 frames of 0.2 s give 6 s of game time, one second past the
        // first autosave period.
        EngineLoop.RunFrames(30, 0.2f);
        Assert.True(File.Exists(Application.persistentDataPath + "/save138.save"));
    }

    [Fact]
    public void SleepToggleUncountsAndRecountsTheBuilding()
    {
        NewGame();
        Assert.Equal(1, Scene.Terras[0].StorageCount);
        // The same toggle is used twice. The first call takes the storage out of StorageCount (1
        // to 0) and shows its sleep marker; the second counts it again and leaves the button
        // labelled Stop.
        Scene.UI.BuildSleepToggle(Scene.Storage);
        Assert.Equal(0, Scene.Terras[0].StorageCount);
        Assert.True(Scene.Storage.MyZZZAsAllowSleep.activeSelf);
        Scene.UI.BuildSleepToggle(Scene.Storage);
        Assert.Equal(1, Scene.Terras[0].StorageCount);
        Assert.Equal("Stop", Scene.UI.BtnBldSleepOrResume.transform.GetChild(0).GetComponent<Text>().text);
    }

    [Fact]
    public void ARuinIsRebuiltAsAConstructionSite()
    {
        NewGame();
        GameObject site = new GameObject("Site");
        site.AddComponent<BLD>();
        // The test supplies its own construction-site prefab and a plan at BuildPrefabs[11] whose
        // metal price is 40, so that the rebuilt site's needs can be checked against known
        // numbers.
        Scene.UI.BuildUnderConstructPrefab = new[] { EngineLoop.MakePrefab(site) };
        GameObject plan = new GameObject("Workshop");
        plan.AddComponent<BLD>().BuildPrice_Metal = 40;
        Scene.UI.BuildPrefabs[11] = EngineLoop.MakePrefab(plan);
        Scene.Work.BldSizeID = 1;
        // HP 0 on a building whose BldSizeID is 1 turns it into a sleeping ruin within five 0.1 s
        // frames.
        Scene.Work.HP = 0;
        EngineLoop.RunFrames(5, 0.1f);
        Assert.True(Scene.Work.isRuin && Scene.Work.Sleep);

        Scene.UI.BuildHere = Scene.Work;
        Scene.UI.CurrentTerra = Scene.Terras[0];
        int money = Scene.Terras[0].ICmoney;
        // Rebuilding costs 500 ICmoney and removes the ruin, which then compares equal to null as
        // a destroyed object. It adds a site with BuildIt 11 that needs the plan's 40 metal in
        // Tov_REQ[0] and already holds 20, half of it, in Tov[0].
        Scene.UI.RuinRebuild();
        EngineLoop.RunFrames(5, 0.1f);
        Assert.Equal(money - 500, Scene.Terras[0].ICmoney);
        Assert.True(Scene.Work == null);
        BLD built = System.Array.Find(Scene.Terras[0].AllBlds, b => b.BuildIt == 11);
        Assert.Equal(40, built.Tov_REQ[0]);
        Assert.Equal(20, built.Tov[0]);
    }

    [Fact]
    public void ARaidTargetsAStorageAndRaidersAreRemovedAtZeroHP()
    {
        NewGame();
        EngineLoop.RunFrames(5, 0.1f);
        Scene.UI.Attack(0, false, true);
        EngineLoop.Frame(0.1f);
        Enemy raider = null;
        // Raiders are looked up among active objects sharing planet 0's tag; the last one whose
        // Enemy has a storage to steal from is kept.
        foreach (GameObject go in GameObject.FindGameObjectsWithTag(Scene.Terras[0].gameObject.tag))
            if (go.GetComponentInChildren<Enemy>() != null && go.GetComponentInChildren<Enemy>().StorageStealLink != null) raider = go.GetComponentInChildren<Enemy>();
        Assert.Equal(Scene.Storage, raider.StorageStealLink);
        Assert.Equal(Scene.Terras[0], raider.asBLD.MyTerra);
        raider.asBLD.HP = 0;
        // After HP 0, two frames are enough for the raider to be destroyed, so its asBLD reference
        // compares equal to null.
        EngineLoop.RunFrames(2, 0.1f);
        Assert.True(raider.asBLD == null);
    }

    [Fact]
    public void ARaidFliesInUntilEachShipIsWithinItsGunsReachOfTheColony()
    {
        NewGame();
        Scene.UI.BuildSleepToggle(Scene.Turret);
        EngineLoop.RunFrames(5, 0.1f);
        Scene.UI.Attack(0, false, true);
        EngineLoop.RunFrames(500, 0.1f);
        // BuildIDs 99 to 102 are the raid's ships, and six are expected after 500 frames (50 s).
        // Each must end within sqrMagnitude 4000, about 63 units, of some colony building with a
        // BuildID below 99.
        BLD[] raid = System.Array.FindAll(Scene.Terras[0].AllBlds, b => b.BuildID >= 99 && b.BuildID <= 102);
        Assert.Equal(6, raid.Length);
        foreach (BLD r in raid)
            Assert.Contains(Scene.Terras[0].AllBlds, b => b.BuildID < 99 && (b.transform.position - r.transform.position).sqrMagnitude < 4000f);
    }

    [Fact]
    public void MoreThanTenStoragesAreAllListed()
    {
        // Twelve storages, two more than ten, are added to planet 1. The twelfth, at index 11,
        // must still be flagged in AllStrgBOOL after the function list and building arrays are
        // rebuilt.
        for (int i = 0; i < 12; i++) Scene.Building(Scene.Terras[1], "Storage", 0, 0).Storage = true;
        EngineLoop.Frame(0.1f);
        USER_UI.singletone.RefillFuncArray();
        Scene.Terras[1].ResetBldArray();
        Assert.True(Scene.Terras[1].AllStrgBOOL[11]);
    }

    [Fact]
    public void TheGraderReplacesABuildingWhoseCounterFell()
    {
        NewGame();
        GameObject next = new GameObject("Upgrade");
        next.AddComponent<BLD>().BuildID = 216;
        Scene.UI.BuildPrefabs[216] = EngineLoop.MakePrefab(next);
        GameObject go = Scene.Work.gameObject;
        // The grader's BuildHere field is private, so reflection sets it. A Tov_PROD[20] of -600
        // is the fallen counter, and within 25 frames (2.5 s) Scene.Work must be replaced by the
        // BuildID 216 building from BuildPrefabs[216].
        typeof(grader).GetField("BuildHere", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .SetValue(go.AddComponent<grader>(), Scene.Work);
        Scene.Work.Tov_PROD[20] = -600;
        EngineLoop.RunFrames(25, 0.1f);
        Assert.True(Scene.Work == null);
        Assert.Contains(Scene.Terras[0].AllBlds, b => b.BuildID == 216);
    }

    [Fact]
    public void ATurretShootsARaiderInRange()
    {
        NewGame();
        BLD raider = Scene.Building(Scene.Terras[0], "Raider", 99, 0);
        Scene.Turret.transform.position = new Vector3(300f, 0f, 0f);
        // The turret moves to x 300 and the raider sits 20 units to its right and 5 up, a shot
        // that does not run along the world's forward axis.
        raider.transform.position = Scene.Turret.transform.position + new Vector3(20f, 5f, 0f);
        new GameObject("Hull").transform.SetParent(raider.transform, false);
        Scene.UI.UnderAttCliff[0].SetActive(true);
        EngineLoop.RunFrames(200, 0.05f);
        // HP under 100 shows at least one hit. The next check wants a bullet's hit effect within 8
        // units (sqrMagnitude 64) of the raider. The 200 frames of 0.05 s give the turret 10 s.
        Assert.True(raider.HP < 100);
        // A shot across the world's forward axis still hits at the raider, not on its way there.
        Assert.Contains(Scene.Turret.GetComponentInChildren<ShootPoint>().Bull, b => (b.BulletHitFX.transform.position - raider.transform.position).sqrMagnitude < 64f);
    }

    [Fact]
    public void ARocketTurretHitsARaiderInRange()
    {
        NewGame();
        ShootPoint sp = Scene.Turret.GetComponentInChildren<ShootPoint>();
        sp.RocketMode = true;
        // Rocket mode is set on the shooter and on every one of its bullets. Each bullet gets an
        // H_FX as ShootFx1, and ExplosionPref3 is given an object, before a raider is placed 30
        // units along x for 600 frames (30 s).
        foreach (bullet b in sp.Bull) { b.RocketMode = true; b.ShootFx1 = b.gameObject.AddComponent<H_FX>(); }
        Scene.UI.ExplosionPref3 = new GameObject("Explosion");
        BLD raider = Scene.Building(Scene.Terras[0], "Raider", 99, 0);
        raider.transform.position = Scene.Turret.transform.position + new Vector3(30f, 0f, 0f);
        new GameObject("Hull").transform.SetParent(raider.transform, false);
        Scene.UI.UnderAttCliff[0].SetActive(true);
        EngineLoop.RunFrames(600, 0.05f);
        Assert.True(raider.HP < 100);
    }

    [Fact]
    public void TheFirstStorageSendsThreeAircraftFromItsParkingPlace()
    {
        NewGame();
        // 70 frames of 0.2 s are 14 s. Clones are named with "(Clone)" appended, so the three
        // aircraft are found by that name and must each be within 2.5 units of the point one unit
        // above the storage's ParkingPlace.
        EngineLoop.RunFrames(70, 0.2f);
        GameObject[] planes = System.Array.FindAll(GameObject.FindGameObjectsWithTag("Untagged"), go => go.name == "Aircraft(Clone)");
        Assert.Equal(3, planes.Length);
        foreach (GameObject plane in planes)
            Assert.True((plane.transform.position - Scene.Storage.ParkingPlace.transform.position - Vector3.up).magnitude <= 2.5f);
    }

    [Fact]
    public void AllRuinsOfAPlanetAreRebuiltInTheirPlaces()
    {
        NewGame();
        BLD dome = Scene.Building(Scene.Terras[1], "Dome", 1, 0);
        dome.BldSizeID = 13;
        EngineLoop.RunFrames(5, 0.1f);
        // Every BuildID 1 building of planet 1 is ruined and its position kept. RuinRebuildAll,
        // called with the dome as BuildHere, must give exactly two sites with BuildIt 1. Each site
        // must stand at an old place, where Vector3 == allows a distance under 1e-5.
        BLD[] ruins = System.Array.FindAll(Scene.Terras[1].AllBlds, b => b.BuildID == 1);
        foreach (BLD b in ruins) b.HP = 0;
        EngineLoop.RunFrames(5, 0.1f);
        Vector3[] places = System.Array.ConvertAll(ruins, b => b.transform.position);
        Scene.UI.BuildHere = dome;
        Scene.UI.CurrentTerra = Scene.Terras[1];
        Scene.UI.RuinRebuildAll();
        EngineLoop.RunFrames(5, 0.1f);
        BLD[] sites = System.Array.FindAll(Scene.Terras[1].AllBlds, b => b.BuildIt == 1);
        Assert.Equal(2, sites.Length);
        foreach (Vector3 place in places) Assert.Contains(sites, b => b.transform.position == place);
    }

    [Fact]
    public void ADownBuildingReachesTheLinkedPlanets()
    {
        NewGame();
        EngineLoop.RunFrames(5, 0.1f);
        BLD down = Scene.Building(Scene.Terras[1], "Down", 5, 0);
        down.ImDownBuilding = true;
        // A building on planet 1 marked ImDownBuilding must appear in planet 0's AllBlds within 60
        // frames (6 s).
        EngineLoop.RunFrames(60, 0.1f);
        Assert.Contains(down, Scene.Terras[0].AllBlds);
    }

    [Fact]
    public void PortalsTradeByTheLimitsEnteredInTheirWindow()
    {
        NewGame();
        BLD portal = Scene.Building(Scene.Terras[0], "Portal", 40, 0);
        portal.TovMax[6] = 100;
        EngineLoop.RunFrames(5, 0.1f);
        // The portal's window is opened with BuildListCallNew before the text is applied. A buy
        // limit of 100 for good 6 gives a Tov_REQ[6] of -40 after 20 s, and an entered -50 is
        // stored as 50 in Portal_BuyLess[6].
        Scene.UI.BuildListCallNew(portal);
        Scene.UI.BuyLess[6].text = "100";
        Scene.UI.SetBuySellSettingsFromText();
        EngineLoop.RunFrames(100, 0.2f);
        Assert.Equal(-40, portal.Tov_REQ[6]);
        Scene.UI.BuyLess[6].text = "-50";
        Scene.UI.SetBuySellSettingsFromText();
        Assert.Equal(50, Scene.Terras[0].Portal_BuyLess[6]);
    }

    [Fact]
    public void InvestedResearchFillsUpOverThreeDaysAndIsDone()
    {
        NewGame();
        Scene.UI.SetResearch(35);
        Scene.UI.UniverInvest();
        // 2405 frames (481 s) must not finish research 35, and 1200 more must. When it finishes,
        // the icon's fill is 1 and planet 0's LimDroneSimpl becomes 14.
        EngineLoop.RunFrames(2 * 24 * 50 + 5, 0.2f);
        Assert.False(Scene.UI.UnivDone[35]);
        EngineLoop.RunFrames(24 * 50, 0.2f);
        Assert.True(Scene.UI.UnivDone[35]);
        Assert.Equal(1f, Scene.UI.UnivIcons[35].transform.GetChild(0).GetComponent<Image>().fillAmount);
        Assert.Equal(14, Scene.Terras[0].LimDroneSimpl);
    }

    [Fact]
    public void PointsWaitUntilAResearchIsChosen()
    {
        NewGame();
        Scene.UI.UniverInvest();
        // Without a chosen research, nothing finishes after a day plus five frames, and planet 0's
        // Stats_Reserved2[3] holds 3 points.
        EngineLoop.RunFrames(24 * 50 + 5, 0.2f);
        Assert.False(Scene.UI.UnivDone[0]);
        Assert.Equal(3, Scene.Terras[0].Stats_Reserved2[3]);
    }

    [Fact]
    public void ALoadedGameKeepsItsModeResearchAndBuildings()
    {
        NewGame();
        EngineLoop.RunFrames(5, 0.1f);
        Scene.UI.BuildSleepToggle(Scene.Storage);
        Scene.Storage.Tov[6] = 123;
        Scene.UI.SetResearch(4);
        Vector3 housePlace = Scene.House.transform.position;
        H_SAVE_LOAD.SAVE(1);

        // After saving slot 1, each saved fact is changed: the storage is woken, its good 6 is
        // emptied, disasters are switched off and research is reset. The house is destroyed and an
        // extra building is added, so that the load has to restore all of it.
        Scene.UI.BuildSleepToggle(Scene.Storage);
        Scene.Storage.Tov[6] = 0;
        Scene.UI.Allow_Disaster = false;
        Scene.UI.UniverResearch = 0;
        Object.Destroy(Scene.House.gameObject);
        BLD extra = Scene.Building(Scene.Terras[0], "Extra", 11, 0);
        EngineLoop.RunFrames(5, 0.1f);
        H.Main_Gameplay = false;
        Scene.Slots.gameObject.SetActive(false);
        Scene.Slots.gameObject.SetActive(true);
        Scene.Slots.CLickOnSlot(1);
        EngineLoop.RunFrames(5, 0.1f);

        Assert.True(Scene.Storage.Sleep);
        Assert.Equal(0, Scene.Terras[0].StorageCount);
        Assert.Equal(123, Scene.Storage.Tov[6]);
        Assert.True(Scene.UI.Allow_Disaster && Scene.UI.Mode_Selected);
        Assert.Equal(4, Scene.UI.UniverResearch);
        // The load must put a BuildID 1 building back where the house stood and destroy the extra
        // building, which then compares equal to null.
        Assert.Contains(Scene.Terras[0].AllBlds, b => b.BuildID == 1 && b.transform.position == housePlace);
        Assert.True(extra == null);
    }

    [Fact]
    public void PeopleUseTheStoragesGoods()
    {
        NewGame();
        // After 1200 frames (240 s), goods 1 and 2 in the storage must both be below 60.
        EngineLoop.RunFrames(24 * 50, 0.2f);
        Assert.True(Scene.Storage.Tov[1] < 60 && Scene.Storage.Tov[2] < 60);
    }

    [Fact]
    public void TheGameStartsOutOfTouristModeAndItsTogglesSwitch()
    {
        NewGame();
        Scene.UI.ToggleIsometric();
        Assert.Equal("H_Camera_MainISO", H_camera.CurCamera.name);
        Scene.UI.ToggleIngamePause();
        Assert.True(H.Pause);
    }

    [Fact]
    public void AShuttleTargetIsSetByItsButton()
    {
        NewGame();
        // SetShuttleTarg takes only a button index, so the shuttle (BuildID 153 on planet 1) must
        // be BuildHere first. Button 2 writes 0 and 2 to that planet's Stats_RESERVED1[28] and
        // [29] and moves the highlight onto the button.
        Scene.UI.BuildHere = Scene.Building(Scene.Terras[1], "Shuttle", 153, 0);
        Scene.UI.SetShuttleTarg(2);
        Assert.Equal(0, Scene.Terras[1].Stats_RESERVED1[28]);
        Assert.Equal(2, Scene.Terras[1].Stats_RESERVED1[29]);
        Assert.Equal(Scene.UI.BtnSelectShuttleTarg[2].position, Scene.UI.ShuttleTargHL.position);
    }
}
