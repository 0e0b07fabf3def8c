/*
 * A raider: sits on the first child of a raid prefab whose root carries the BLD. StorageStealLink
 * is the storage it is robbing, set by Attack on the main ship. While its ship is alive, the raider
 * flies it along -forward, the way Attack turns it toward the colony, until a building of its
 * planet (for the main ship, StorageStealLink) is within its enemy turret's reach, and holds there.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {

public BLD StorageStealLink;
[HideInInspector]
public BLD asBLD;
/// <summary>
/// Units per second.
/// </summary>
public float Speed = 10f;

	void Awake () {
		asBLD = GetComponentInParent<BLD>();
	}

	void Update () {
		if(asBLD == null || asBLD.HP <= 0 || InReach()) return;
		asBLD.transform.Translate(-asBLD.transform.forward * Speed * Time.deltaTime, Space.World);
	}

	/// <summary>
	/// True when StorageStealLink, or without it any building of the planet that is not a raid
	/// ship, lies within squared distance 4000, the reach ShootPointEnemy scans.
	/// </summary>
	bool InReach () {
		if(StorageStealLink != null) return (StorageStealLink.transform.position - transform.position).sqrMagnitude < 4000f;
		foreach(BLD b in asBLD.MyTerra.AllBlds)
			if(b != null && (b.BuildID < 99 || b.BuildID > 102) && (b.transform.position - transform.position).sqrMagnitude < 4000f) return true;
		return false;
	}
}
