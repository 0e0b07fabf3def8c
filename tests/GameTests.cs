// The engine state is static, so the tests run one at a time, each on a freshly built scene.
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    public GameTests()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "terra-tests");
        foreach (string f in Directory.GetFiles(Application.persistentDataPath)) File.Delete(f);
        Scene.Build();
        EngineLoop.Frame(0.02f);
    }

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
        Scene.Terras[0].ICmoney = 0;
        Scene.UI.DayOfRule = 1;
        H.Main_Gameplay = false;
        Scene.Slots.gameObject.SetActive(false);
        Scene.Slots.gameObject.SetActive(true);
        Assert.True(Scene.Slots.SaveBtnWhole[2].activeSelf);
        Assert.False(Scene.Slots.SaveBtnWhole[3].activeSelf);

        Scene.Slots.CLickOnSlot(2);
        Assert.Equal(1234, Scene.Terras[0].ICmoney);
        Assert.StartsWith("7 January", Scene.UI.DateOut.text);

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
        EngineLoop.RunFrames(30, 0.2f);
        Assert.True(File.Exists(Application.persistentDataPath + "/save138.save"));
    }

    [Fact]
    public void SleepToggleUncountsAndRecountsTheBuilding()
    {
        NewGame();
        Assert.Equal(1, Scene.Terras[0].StorageCount);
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
        Scene.UI.BuildUnderConstructPrefab = new[] { EngineLoop.MakePrefab(site) };
        GameObject plan = new GameObject("Workshop");
        plan.AddComponent<BLD>().BuildPrice_Metal = 40;
        Scene.UI.BuildPrefabs[11] = EngineLoop.MakePrefab(plan);
        Scene.Work.BldSizeID = 1;
        Scene.Work.HP = 0;
        EngineLoop.RunFrames(5, 0.1f);
        Assert.True(Scene.Work.isRuin && Scene.Work.Sleep);

        Scene.UI.BuildHere = Scene.Work;
        Scene.UI.CurrentTerra = Scene.Terras[0];
        int money = Scene.Terras[0].ICmoney;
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
        foreach (GameObject go in GameObject.FindGameObjectsWithTag(Scene.Terras[0].gameObject.tag))
            if (go.GetComponentInChildren<Enemy>() != null && go.GetComponentInChildren<Enemy>().StorageStealLink != null) raider = go.GetComponentInChildren<Enemy>();
        Assert.Equal(Scene.Storage, raider.StorageStealLink);
        Assert.Equal(Scene.Terras[0], raider.asBLD.MyTerra);
        raider.asBLD.HP = 0;
        EngineLoop.RunFrames(2, 0.1f);
        Assert.True(raider.asBLD == null);
    }

    [Fact]
    public void MoreThanTenStoragesAreAllListed()
    {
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
        raider.transform.position = Scene.Turret.transform.position + new Vector3(20f, 5f, 0f);
        new GameObject("Hull").transform.SetParent(raider.transform, false);
        Scene.UI.UnderAttCliff[0].SetActive(true);
        EngineLoop.RunFrames(200, 0.05f);
        Assert.True(raider.HP < 100);
    }
}
