/*
 * The engine's part of the game scene, built in code: the menu host H, the three game cameras,
 * five planets with their buildings (a storage, houses, a workplace, a turret), the building,
 * construction-site, raid and aircraft prefabs, the USER_UI controller with its windows and
 * research icons, and the save-slot menu. Every UI reference a scene would fill in
 * is a plain object here.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    public static USER_UI UI;
    public static H Host;
    public static TERRA[] Terras;
    public static ShowSaveGames Slots;
    public static BLD Storage, House, Work, Turret;
    public static GameObject RaidPrefab;

    public static void Build()
    {
        EngineLoop.Reset();
        USER_UI.singletone = null;
        H.Main_Gameplay = H.Pause = false;
        H.UserSlowMo = 1f;
        USER_UI.SIMULATION = false;
        USER_UI.HourOut = 0;
        USER_UI.AutoSaveTimer = USER_UI.TerraCheck = 0f;

        GameObject host = new GameObject("H");
        Host = host.AddComponent<H>();
        host.AddComponent<Campain>();
        host.AddComponent<SkyboxSwitching>();
        host.AddComponent<Img2Sprite>();
        host.AddComponent<AudioSource>();
        host.AddComponent<H_Sound_Music>().Tracks = new AudioClip[] { new AudioClip() };
        Fill(Host, host.transform);
        Host.Settings_Cutscenes.isOn = false;

        foreach (string cam in new[] { "H_Camera_Main", "H_Camera_MainISO", "H_Camera_Turist" })
            new GameObject(cam).AddComponent<H_camera>();

        Terras = new TERRA[5];
        for (int i = 0; i < 5; i++)
        {
            GameObject p = new GameObject("Terra" + i);
            p.tag = "Terra" + i;
            p.transform.position = new Vector3(i * 2000f, 0f, 0f);
            p.AddComponent<MeshRenderer>();
            new GameObject("CitySound").transform.SetParent(p.transform, false);
            p.transform.GetChild(0).gameObject.AddComponent<AudioSource>();
            Terras[i] = p.AddComponent<TERRA>();
            Terras[i].ID = i;
            Terras[i].ICmoneyStart = 7000;
            // The first colonists; arrivals are brought by the transport, which is not part of these scripts.
            Terras[i].PopulationCount = Terras[i].PopulationCountVirt = 300;
            Terras[i].ConsRate_Food = Terras[i].ConsRate_Water = 0.002f;
            Terras[i].ConsRate_Food2 = Terras[i].ConsRate_Food2_bad = Terras[i].ConsRate_Meb = 0.001f;
            Terras[i].ConsRate_Tec = Terras[i].ConsRate_Gad = Terras[i].ConsRate_Wine = 0.001f;
            // No trade building sells above a limit until one is entered (77777, an empty field).
            foreach (int[] sellMore in new[] { Terras[i].Portal_SellMore, Terras[i].Space_SellMore, Terras[i].Bridge1_SellMore, Terras[i].Bridge2_SellMore })
                Array.Fill(sellMore, 77777);
        }

        GameObject ui = new GameObject("USER_UI");
        new GameObject("MainPanel").transform.SetParent(ui.transform, false);
        UI = ui.AddComponent<USER_UI>();
        UI.AllTERRA = Terras;
        UI.NewCliff = new GameObject[13];
        UI.UnderAttCliff = new GameObject[5];
        UI.Admin_OnFlag = new GameObject[10];
        UI.UnivIcons = new GameObject[UI.UnivDone.Length];
        // A research icon and, as its first child, the fill that shows the research's progress.
        for (int i = 0; i < UI.UnivIcons.Length; i++)
        {
            UI.UnivIcons[i] = new GameObject("UnivIcon" + i);
            UI.UnivIcons[i].transform.SetParent(ui.transform, false);
            UI.UnivIcons[i].AddComponent<Image>();
            GameObject fill = new GameObject("Fill");
            fill.transform.SetParent(UI.UnivIcons[i].transform, false);
            fill.AddComponent<Image>().fillAmount = 0f;
        }
        UI.BtnSelectShuttleTarg = new Transform[4];
        UI.CategoryGroups = new GameObject[4];
        UI.Grid = new GameObject[12];
        UI.OtherSound = new AudioClip[] { new AudioClip(), new AudioClip() };
        UI.DecCredit = new fadeout[5]; UI.IncCredit = new fadeout[5]; UI.DecSteal = new fadeout[5];
        Fill(UI, ui.transform);
        foreach (GameObject off in new[] { UI.TuristON, UI.PauseON, UI.SpeedON, UI.IsometricON }) off.SetActive(false);
        // No planet starts under attack.
        foreach (GameObject off in UI.UnderAttCliff) off.SetActive(false);
        Host.SetSingletone = UI;
        Host.UserUI = ui;

        Storage = Building(Terras[0], "Storage", 0, 0);
        Storage.Storage = true;
        for (int t = 0; t < 15; t++) { Storage.TovMax[t] = 200; Storage.Tov[t] = Storage.TovVIRT[t] = 60; }
        House = Building(Terras[0], "House", 1, 40);
        Work = Building(Terras[0], "Workshop", 11, -30);
        Work.Energy = 100;
        Work.EcologyPoint = 80;
        Turret = Building(Terras[0], "Turret", 29, 0);
        // The turret guards the storage, which a raid's main ship makes for.
        Turret.transform.position = Storage.transform.position + new Vector3(2f, 0f, 0f);
        GameObject gun = new GameObject("Gun");
        gun.transform.SetParent(Turret.transform, false);
        ShootPoint sp = gun.AddComponent<ShootPoint>();
        sp.HeadRot = sp.DULO = gun.transform;
        sp.ShootFx1 = sp.ShootFx2 = gun.AddComponent<H_FX>();
        sp.OBOJMA = 3;
        sp.Bull = new bullet[3];
        for (int b = 0; b < 3; b++)
        {
            GameObject bo = new GameObject("Bullet" + b);
            bo.transform.SetParent(gun.transform, false);
            sp.Bull[b] = bo.AddComponent<bullet>();
            sp.Bull[b].myself = bo.AddComponent<MeshRenderer>();
            sp.Bull[b].myself.enabled = false;
            sp.Bull[b].BulletHitFX = new GameObject("Hit").AddComponent<H_FX>();
        }
        for (int i = 1; i < 5; i++) Building(Terras[i], "House", 1, 40);

        // The raid ship prefab: the BLD on the root, the Enemy on its first child and the ship's
        // gun under that, with its two bullets and their hit effects.
        RaidPrefab = new GameObject("Raider");
        BLD raider = RaidPrefab.AddComponent<BLD>();
        raider.BuildID = 99;
        raider.AllowSleep = false;
        new GameObject("Crew").transform.SetParent(RaidPrefab.transform, false);
        RaidPrefab.transform.GetChild(0).gameObject.AddComponent<Enemy>();
        GameObject enemyGun = new GameObject("EnemyGun");
        enemyGun.transform.SetParent(RaidPrefab.transform.GetChild(0), false);
        ShootPointEnemy spe = enemyGun.AddComponent<ShootPointEnemy>();
        spe.HeadRot = spe.DULO = enemyGun.transform;
        spe.ShootFx1 = spe.ShootFx2 = enemyGun.AddComponent<H_FX>();
        spe.Bullet = new GameObject[2];
        spe.BulletHitFX = new H_FX[2];
        for (int b = 0; b < 2; b++)
        {
            spe.Bullet[b] = new GameObject("EnemyBullet" + b);
            spe.BulletHitFX[b] = new GameObject("EnemyHit" + b).AddComponent<H_FX>();
            spe.Bullet[b].transform.SetParent(enemyGun.transform, false);
            spe.BulletHitFX[b].transform.SetParent(enemyGun.transform, false);
        }
        EngineLoop.MakePrefab(RaidPrefab);
        UI.BuildPrefabs = new GameObject[219];
        for (int id = 99; id <= 102; id++) UI.BuildPrefabs[id] = RaidPrefab;
        // The other building prefabs, as the scene's buildings were placed, and one construction
        // site for every size, which a loaded game makes anew by its BuildID.
        foreach (BLD b in new[] { Storage, House, Work, Turret }) UI.BuildPrefabs[b.BuildID] = EngineLoop.MakePrefab(UnityEngine.Object.Instantiate(b.gameObject));
        GameObject site = new GameObject("Construction");
        site.AddComponent<BLD>().BuildID = 200;
        site.GetComponent<BLD>().ImUndeConstruct = true;
        UI.BuildPrefabs[200] = EngineLoop.MakePrefab(site);
        UI.BuildUnderConstructPrefab = new GameObject[21];
        for (int i = 0; i < 21; i++) UI.BuildUnderConstructPrefab[i] = site;

        // The first storage sends out the colony's first aircraft from its parking place.
        UI.AviationPrefab = new GameObject[] { null, EngineLoop.MakePrefab(new GameObject("Aircraft")) };
        Storage.ParkingPlace = new GameObject("ParkingPlace");
        Storage.ParkingPlace.transform.SetParent(Storage.transform, false);
        Storage.ParkingPlace.transform.localPosition = new Vector3(0f, 0f, 10f);
        Storage.gameObject.AddComponent<firstStorage>();

        GameObject menu = new GameObject("SaveSlots");
        menu.SetActive(false);
        Slots = menu.AddComponent<ShowSaveGames>();
        Slots.SaveIcons = new Image[9];
        Slots.SaveDeleteBtns = new GameObject[9];
        Slots.SaveBtnWhole = new GameObject[9];
        Slots.SaveTime = new Text[9];
        Fill(Slots, menu.transform);
        foreach (Image icon in Slots.SaveIcons) { GameObject frame = new GameObject("Frame"); frame.transform.SetParent(menu.transform, false); icon.transform.SetParent(frame.transform, false); }
    }

    public static BLD Building(TERRA terra, string name, int buildID, int humans)
    {
        GameObject go = new GameObject(name);
        go.tag = terra.gameObject.tag;
        go.transform.position = terra.transform.position + new Vector3(UnityEngine.Random.Range(-50f, 50f), 0f, UnityEngine.Random.Range(-50f, 50f));
        BLD b = go.AddComponent<BLD>();
        b.MyTerra = terra;
        b.BuildID = buildID;
        b.Humans = humans;
        b.BldSizeID = 1;
        b.MyZZZAsAllowSleep = new GameObject("ZZZ");
        b.MyZZZAsAllowSleep.transform.SetParent(go.transform, false);
        b.MyZZZAsAllowSleep.SetActive(false);
        return b;
    }

    /// <summary>
    /// Gives each empty UI reference of a component, and each empty element of its arrays, a plain
    /// object of that type under parent, as the scene's windows would be.
    /// </summary>
    static void Fill(Component c, Transform parent)
    {
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (f.FieldType.IsArray)
            {
                Array a = (Array)f.GetValue(c);
                for (int i = 0; a != null && i < a.Length; i++)
                    if (a.GetValue(i) == null) a.SetValue(Make(f.FieldType.GetElementType(), f.Name + i, parent), i);
            }
            else if (f.GetValue(c) == null || f.GetValue(c).Equals(null)) f.SetValue(c, Make(f.FieldType, f.Name, parent));
        }
    }

    static object Make(Type t, string name, Transform parent)
    {
        if (t != typeof(GameObject) && t != typeof(Transform) && !typeof(Graphic).IsAssignableFrom(t)
            && !typeof(Selectable).IsAssignableFrom(t) && t != typeof(fadeout)) return null;
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        // A button's label is its first child.
        GameObject label = new GameObject("Label");
        label.transform.SetParent(go.transform, false);
        label.AddComponent<Text>();
        if (t == typeof(GameObject)) return go;
        if (t == typeof(Transform)) return go.transform;
        if (t == typeof(fadeout)) { go.AddComponent<Image>(); go.SetActive(false); }
        return typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(t).Invoke(go, null);
    }
}
