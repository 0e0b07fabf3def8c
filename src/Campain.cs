/*
 * The campaign's task list. CurrentTaskID is the task in progress (-1 for a free game); the
 * airport counters record how often airports were switched off and on for the tasks that ask it.
 * SystemSkip ends the campaign when a game leaves it (simulation mode).
 */
using UnityEngine;

public class Campain : MonoBehaviour {

public static Campain singletone;
public static int CurrentTaskID = -1;
public static int DisableAeroport;
public static int EnableAeroport;

	void Awake () {
		singletone = this;
	}

	public void SystemSkip () {
		CurrentTaskID = -1;
		SpecTaskManage.CurrSQwest = 0;
	}
}
