/*
 * A suspicious item. Start registers it with PlayerInteractionController, whose item count drives
 * the wife's endgame, and a hitbox click asks that controller to pick it up.
 */
using UnityEngine;

public class HideableItem : MonoBehaviour {

	/* Attributes */
	public string 				ItemName = "SomeItem";
	public bool					bIsParamour;
	public static bool			bParamorePickedUp = false;
	[HideInInspector]
	public Transform			TransformRef;
	protected bool				bPickedUp = false;
	
	/* Methods */
	void Start () {

		if (bIsParamour) {
			// Static fields survive Application.LoadLevel, so the flag is cleared here when a new
			// round's paramour item starts.
			bParamorePickedUp = false;
		}

		this.TransformRef = GetComponent<Transform> ();

		PlayerInteractionController.GInteractionController.RegisterHideableItem (this);

	}
	
	void Update () {

	}

	public void HideableItemHitboxClicked() {
		// bPickedUp never goes back to false, so each item can be taken only once.
		if (!bPickedUp) {
			if (PlayerInteractionController.GInteractionController.PickupItem (this)) {
				bPickedUp = true;
				if(bIsParamour){
					bParamorePickedUp = true;
				}
			}
		}

	}
}
