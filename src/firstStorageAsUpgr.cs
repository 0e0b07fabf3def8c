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

	private void Start()
	{
		this.MyStorage = base.GetComponent<BLD>();
	}

	private void Update()
	{
		this.TimerToSpown -= Time.deltaTime;
		if (this.TimerToSpown <= 0f)
		{
			// The BLD is fetched again here because the spawn positions read ParkingPlace from it.
			if (USER_UI.singletone != null && base.GetComponent<BLD>() != null)
			{
				if (this.MyStorage == null || this.MyStorage.MyTerra == null || this.MyStorage.MyTerra.DronesCnt == 0)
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
