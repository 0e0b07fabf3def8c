/*
 * Each frame, after other updates, sets a global flag once the building's stock at index 4 reaches
 * its required amount. It never clears the flag.
 */
using UnityEngine;

public class uranKeepAliveMsg : MonoBehaviour
{
	public BLD Myself;

	private void Start()
	{
	}

	private void LateUpdate()
	{
		if (this.Myself.Tov[4] >= this.Myself.Tov_REQ[4])
		{
			USER_UI.HaveUranAnyPad = true;
		}
	}
}
