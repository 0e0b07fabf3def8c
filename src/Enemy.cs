/*
 * A raider: sits on the first child of a raid prefab whose root carries the BLD. StorageStealLink
 * is the storage it is robbing, set by ShootPointEnemy.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {

public BLD StorageStealLink;
[HideInInspector]
public BLD asBLD;

	void Awake () {
		asBLD = GetComponentInParent<BLD>();
	}
}
