/*
 * Shows up to four bridge objects depending on how many entries the linked planet's AllBldsBOOL
 * array has. All bridges are hidden on enable, and the array length is checked every 20 seconds of
 * physics time against 5, 12, 20 and 32. Bridges must hold at least four entries.
 */
using UnityEngine;

public class subbridgeConnector : MonoBehaviour
{
	[SerializeField]
	private GameObject[] Bridges;

	[SerializeField]
	private TERRA TerrLinkk;

	private float refreshTimer;

	private void OnEnable()
	{
		// Starting the timer at 20 means the first FixedUpdate already passes the check, so the
		// bridges are set right away instead of after 20 seconds.
		this.refreshTimer = 20f;
		for (int i = 0; i < this.Bridges.Length; i++)
		{
			this.Bridges[i].SetActive(false);
		}
	}

	private void Start()
	{
	}

	private void FixedUpdate()
	{
		this.refreshTimer += Time.deltaTime;
		if (this.refreshTimer > 20f)
		{
			this.refreshTimer = 0f;
			// A length above a threshold turns its bridge on, and a shorter length turns it off
			// again. For example, a length of 15 shows bridges 0 and 1 only.
			this.Bridges[0].SetActive(this.TerrLinkk.AllBldsBOOL.Length > 5);
			this.Bridges[1].SetActive(this.TerrLinkk.AllBldsBOOL.Length > 12);
			this.Bridges[2].SetActive(this.TerrLinkk.AllBldsBOOL.Length > 20);
			this.Bridges[3].SetActive(this.TerrLinkk.AllBldsBOOL.Length > 32);
		}
	}
}
