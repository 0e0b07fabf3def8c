/*
 * Spawns three aircraft at an upgraded storage's parking place half a second after it starts, then
 * disables itself. It spawns only if a BLD component is present and the planet has no drones, or
 * if the stored reference or its planet is null.
 */
using UnityEngine;

public class firstStorageAsUpgr : MonoBehaviour
{
	private BLD MyStorage;

	private float TimerToSpown = 0.5f;

	public firstStorageAsUpgr()
	{
	}

	private void Start()
	{
		this.MyStorage = base.GetComponent<BLD>();
	}

	private void Update()
	{
		this.TimerToSpown -= Time.deltaTime;
		bool flag = this.TimerToSpown <= 0f;
		if (flag)
		{
			// The BLD is fetched again here because the spawn positions read ParkingPlace from it.
			bool flag2 = USER_UI.singletone != null && base.GetComponent<BLD>() != null;
			if (flag2)
			{
				bool flag3 = this.MyStorage == null || this.MyStorage.MyTerra == null || this.MyStorage.MyTerra.DronesCnt == 0;
				if (flag3)
				{
					Object.Instantiate<GameObject>(USER_UI.singletone.AviationPrefab[1], base.GetComponent<BLD>().ParkingPlace.transform.position - Vector3.left * 2.5f + Vector3.up, H.ZeroAngle);
					Object.Instantiate<GameObject>(USER_UI.singletone.AviationPrefab[1], base.GetComponent<BLD>().ParkingPlace.transform.position + Vector3.up, H.ZeroAngle);
					Object.Instantiate<GameObject>(USER_UI.singletone.AviationPrefab[1], base.GetComponent<BLD>().ParkingPlace.transform.position + Vector3.left * 2.5f + Vector3.up, H.ZeroAngle);
				}
			}
			base.enabled = false;
		}
	}
}
