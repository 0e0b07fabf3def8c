/*
 * The special quest in progress on planet 10; TERRA changes its economy for quests 3 and 5.
 */
using UnityEngine;

public class SpecTaskManage : MonoBehaviour {

public static int CurrSQwest;
}
