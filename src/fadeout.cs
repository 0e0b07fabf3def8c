/*
 * Fades a UI Image to invisible and then deactivates its GameObject. The fade speed grows each
 * frame by FadeAccel, and StartVis scales the original alpha. Unscaled time keeps the fade running
 * even when the game's time scale is zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class fadeout : MonoBehaviour
{
	[SerializeField]
	public float FadeOutSpd;

	[SerializeField]
	public float FadeAccel = 0.04f;

	[SerializeField]
	public float StartVis = 1f;

	private Image MyImage;

	private Color startColor;

	private void Start()
	{
		this.MyImage = base.GetComponent<Image>();
		this.startColor = this.MyImage.color;
	}

	/// <summary>
	/// Shows the popup again with a new text, starting from full visibility.
	/// </summary>
	public void CallMe(string text)
	{
		base.transform.GetChild(0).GetComponent<Text>().text = text;
		this.StartVis = 1f;
		this.FadeOutSpd = 0f;
		base.gameObject.SetActive(true);
	}

	private void Update()
	{
		this.FadeOutSpd += this.FadeAccel * Time.unscaledDeltaTime;
		this.StartVis -= this.FadeOutSpd * Time.unscaledDeltaTime;
		Color color = this.startColor;
		// Alpha is scaled from the colour saved in Start, not from the previous frame's colour, so
		// the fade is linear in StartVis.
		color.a *= this.StartVis;
		this.MyImage.color = color;
		if (this.StartVis <= 0f)
		{
			base.gameObject.SetActive(false);
		}
	}
}
