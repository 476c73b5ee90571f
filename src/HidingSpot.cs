/*
 * A place that accepts one held item. HideItem shows a message, removes the item from
 * PlayerInteractionController's list, which the wife's endgame check counts, and destroys it. If
 * the item is the paramour, the spot also starts a timer in Update that loads scene index 3 three
 * seconds later. Any unused spot accepts the paramour, not just one on the balcony.
 */
using UnityEngine;

public class HidingSpot : MonoBehaviour 
{
	protected bool 				bIsUsed = false;
	public string				HidingSpotName;
	private bool   				bParamoured = false;
	private float  				TimedEndingTimer = 0.0f;
	/* Methods */
	void Start () 
	{
		
	}
	
	void Update () 
	{
		//if you dispose of the paramour
		//delay before ending the game
		if(bParamoured)
		{
			TimedEndingTimer += Time.deltaTime;
			if(TimedEndingTimer >=3.0f)
				Application.LoadLevel(3);
		}
	}

	/*
	 * HideItem overload, "ItemToAdd" parameter is used for when balcony dialog is enabled
	 */
	public bool HideItem(HideableItem ItemToAdd) {
		// A used spot stays used; returning false leaves the item in the player's hands.
		if (!bIsUsed) {
			bIsUsed = true;

			if (!ItemToAdd.bIsParamour) {
				PromptController.GPromptController.AddTimedMessage ("Hid " + ItemToAdd.ItemName + " in " + HidingSpotName, 2.5f);
				PlayerInteractionController.GInteractionController.RemoveHideableItem (ItemToAdd);
				Destroy (ItemToAdd.gameObject);
			} else {
				PromptController.GPromptController.AddTimedMessage ("Threw " + ItemToAdd.ItemName + " from Balcony", 2.5f);
				bParamoured = true;
				PlayerInteractionController.GInteractionController.RemoveHideableItem (ItemToAdd);
				Destroy (ItemToAdd.gameObject);
			}

			return true;
		}

		return false;
	}
}
