/*
 * Starts the game the way a player does: the save-slot menu opens, "new game" is clicked, the
 * mode window is confirmed, a research is chosen and paid for, and the frame loop runs. Every
 * in-game day it prints the date and each planet's food, money, people and tax; then it shows the
 * finished research and the first aircraft, raids the colony, shows the fight a minute on, saves
 * to slot 0 and loads it again.
 */
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Application.persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "terra-example");
        Scene.Build();
        EngineLoop.Frame(0.02f);

        Scene.Slots.gameObject.SetActive(true);
        Scene.Slots.CLickOnSlot(-1);
        Scene.UI.OkMode();
        Console.WriteLine("New game, mode chosen: " + Scene.UI.DateOut.text);
        Scene.UI.SetResearch(35);
        Scene.UI.UniverInvest();
        Console.WriteLine("Research 35 chosen and 2500 invested: money " + Scene.Terras[0].ICmoney);

        for (int day = 0; day < 4; day++)
        {
            EngineLoop.RunFrames(24 * 50, 0.2f);
            Print();
        }
        Console.WriteLine("Research 35 done: " + Scene.UI.UnivDone[35] + ", drone limit " + Scene.Terras[0].LimDroneSimpl);
        Console.WriteLine("Aircraft sent from the first storage: " + Array.FindAll(GameObject.FindGameObjectsWithTag("Untagged"), go => go.name == "Aircraft(Clone)").Length);

        Scene.UI.BuildSleepToggle(Scene.Work);
        Console.WriteLine("Workshop asleep: " + Scene.Work.Sleep + ", button: " + Scene.UI.BtnBldSleepOrResume.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text);

        Scene.UI.Attack(0, false, true);
        EngineLoop.RunFrames(5, 0.1f);
        int ships = Array.FindAll(Scene.Terras[0].AllBlds, b => b.BuildID >= 99 && b.BuildID <= 102).Length;
        EngineLoop.RunFrames(600, 0.1f);
        int raiders = 0, hit = 0, ruined = 0;
        float nearest = float.MaxValue;
        foreach (BLD b in Scene.Terras[0].AllBlds)
        {
            if (b == null) continue;
            if (b.BuildID >= 99 && b.BuildID <= 102) { raiders++; nearest = Math.Min(nearest, (b.transform.position - Scene.Storage.transform.position).magnitude); }
            else if (b.HP < 100) { hit++; if (b.isRuin) ruined++; }
        }
        Console.WriteLine("Raid of " + ships + " ships, a minute on: " + raiders + " left" + (raiders > 0 ? ", the nearest " + nearest.ToString("0") + " units from the storage" : "") + "; colony buildings hit: " + hit + ", ruined: " + ruined);

        H_SAVE_LOAD.SAVE(0);
        int money = Scene.Terras[0].ICmoney;
        Scene.Terras[0].ICmoney = 0;
        Scene.UI.BuildSleepToggle(Scene.Work);
        H_SAVE_LOAD.SAVESLOT = 0;
        H_SAVE_LOAD.LOAD(false, true);
        Console.WriteLine("Saved slot 0 and loaded it: money " + money + " -> " + Scene.Terras[0].ICmoney + ", workshop asleep " + Scene.Work.Sleep);
        Scene.Slots.gameObject.SetActive(false);
        Scene.Slots.gameObject.SetActive(true);
        Console.WriteLine("Slot 0 in the menu: " + Scene.Slots.SaveBtnWhole[0].activeSelf + " (" + Scene.Slots.SaveTime[0].text + ")");
    }

    static void Print()
    {
        Console.Write(Scene.UI.DateOut.text + ", hour " + USER_UI.HourOut + ":");
        foreach (TERRA t in new[] { Scene.Terras[0], Scene.Terras[1] })
            Console.Write("  planet " + t.ID + ": food " + t.TovCntAll[2] + ", money " + t.ICmoney + ", people " + t.PopulationCount + " (wish " + t.PopulationWISH + ")" + ", tax " + t.TaxValue + ", buildings " + t.AllBlds.Length);
        Console.WriteLine();
    }
}
