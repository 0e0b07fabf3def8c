/*
 * Replaces a building with an upgraded version once one of its production counters drops far
 * enough below zero. The check runs every 2 seconds. The first counter that passes its threshold
 * spawns the matching prefab at the same position and Y rotation, closes the properties panel,
 * asks the UI to refresh and then destroys the old building.
 */
using UnityEngine;

public class grader : MonoBehaviour
{
	private float TimerCheck;

	[SerializeField]
	private BLD BuildHere;

	private void Start()
	{
	}

	private void Update()
	{
		// After a check the timer resets to zero rather than subtracting 2, so the leftover part
		// of a frame is dropped.
		this.TimerCheck += Time.deltaTime;
		if (this.TimerCheck > 2f)
		{
			this.TimerCheck = 0f;
			// Thresholds are tested in order: index 20 at -600, then 21 at -650, then 22 at -700,
			// so only one upgrade is made per check. For example, if Tov_PROD[20] is -650, prefab
			// 216 is spawned even if the other counters also qualify.
			if (this.BuildHere.Tov_PROD[20] <= -600)
			{
				float y = this.BuildHere.transform.rotation.eulerAngles.y;
				Vector3 position = this.BuildHere.transform.position;
				USER_UI.TerraCheck = 50f;
				// The new building is created before BuildDestroy removes the old one, with the
				// position and angle saved before the destroy call.
				Object.Instantiate<GameObject>(USER_UI.singletone.BuildPrefabs[216], position, Quaternion.Euler(0f, y, 0f));
				USER_UI.singletone.BuildProperties.SetActive(false);
				USER_UI.NeedRefresh = true;
				this.BuildHere.BuildDestroy(false, false, false, false);
			}
			else
			{
				if (this.BuildHere.Tov_PROD[21] <= -650)
				{
					float y = this.BuildHere.transform.rotation.eulerAngles.y;
					Vector3 position = this.BuildHere.transform.position;
					USER_UI.TerraCheck = 50f;
					Object.Instantiate<GameObject>(USER_UI.singletone.BuildPrefabs[217], position, Quaternion.Euler(0f, y, 0f));
					USER_UI.singletone.BuildProperties.SetActive(false);
					USER_UI.NeedRefresh = true;
					this.BuildHere.BuildDestroy(false, false, false, false);
				}
				else
				{
					if (this.BuildHere.Tov_PROD[22] <= -700)
					{
						float y = this.BuildHere.transform.rotation.eulerAngles.y;
						Vector3 position = this.BuildHere.transform.position;
						USER_UI.TerraCheck = 50f;
						Object.Instantiate<GameObject>(USER_UI.singletone.BuildPrefabs[218], position, Quaternion.Euler(0f, y, 0f));
						USER_UI.singletone.BuildProperties.SetActive(false);
						USER_UI.NeedRefresh = true;
						this.BuildHere.BuildDestroy(false, false, false, false);
					}
				}
			}
		}
	}
}
