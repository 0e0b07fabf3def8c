/*
 * Adds pointer handlers to a building's grid cell through its EventTrigger. On pointer-up with the
 * right mouse button, when the main UI is active and right-button movement is not in progress, it
 * toggles the building's sleep state. On pointer-enter it fills in the building hint. Start must
 * run on an object that already has an EventTrigger, because the component is fetched, not added.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class grid : MonoBehaviour
{
	[SerializeField]
	public BLD BuildHere;

	[SerializeField]
	public int sizeX = 1;

	[SerializeField]
	public int sizeY = 1;

	private void Start()
	{
		EventTrigger trigger = base.GetComponent<EventTrigger>();
		EventTrigger.Entry upEntry = new EventTrigger.Entry();
		EventTrigger.Entry enterEntry = new EventTrigger.Entry();
		upEntry.eventID = EventTriggerType.PointerUp;
		upEntry.callback.AddListener(delegate(BaseEventData eventData)
		{
			if (USER_UI.singletone.gameObject.activeSelf)
			{
				// Both held and just-released states of the right button are accepted, so the
				// toggle works whichever one this frame reports.
				if (Input.GetMouseButton(1) || Input.GetMouseButtonUp(1))
				{
					if (!H.Input_Moving[1] && this.BuildHere != null)
					{
						USER_UI.singletone.BuildSleepToggle(this.BuildHere);
					}
				}
			}
		});
		trigger.triggers.Add(upEntry);
		enterEntry.eventID = EventTriggerType.PointerEnter;
		enterEntry.callback.AddListener(this.ShowHint);
		trigger.triggers.Add(enterEntry);
	}

	/// <summary>
	/// Writes the hover hint from localized names. A building under construction shows the name of
	/// what is being built, followed by the short under-construction text. A finished building
	/// shows its own name, and if BuildWas is 0 or more, the earlier building's name in
	/// parentheses. For example, BuildID 7 with BuildWas 3 gives the text for Name7, followed by
	/// the text for Name3 in brackets.
	/// </summary>
	private void ShowHint(BaseEventData eventData)
	{
		if (this.BuildHere != null)
		{
			USER_UI.singletone.BldHint.SetActive(true);
			if (this.BuildHere.BuildIt != -1)
			{
				USER_UI.singletone.BldHintName.text = H_Localization.GetTextLang("Name" + this.BuildHere.BuildIt.ToString(), string.Empty) + H_Localization.GetTextLang("UnderConstructShort", string.Empty);
			}
			else
			{
				USER_UI.singletone.BldHintName.text = H_Localization.GetTextLang("Name" + this.BuildHere.BuildID.ToString(), string.Empty);
				if (this.BuildHere.BuildWas >= 0)
				{
					USER_UI.singletone.BldHintName.text += " (" + H_Localization.GetTextLang("Name" + this.BuildHere.BuildWas.ToString(), string.Empty) + ")";
				}
			}
		}
		else
		{
			// Hovering a cell with no building hides the hint, so a stale hint is not left on
			// screen.
			USER_UI.singletone.BldHint.SetActive(false);
		}
	}
}
