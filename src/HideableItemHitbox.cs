/*
 * A collider the player's ray can hit; Clicked passes the click on to HideableItemRef.
 */
using UnityEngine;

public class HideableItemHitbox : MonoBehaviour {

	/* Attributes */
	public HideableItem 		HideableItemRef;
	/* Methods */
	void Start () {
		
	}
	
	void Update () {
		
	}


	public void Clicked () {
		this.HideableItemRef.HideableItemHitboxClicked ();
	}
}
