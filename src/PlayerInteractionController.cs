/*
 * Handles the player's aim and clicks and keeps the list of items not yet hidden. Each frame it
 * casts a ray from the camera up to InteractDistance. Empty-handed, a click on a
 * HideableItemHitbox starts a pickup through the item, which calls back into PickupItem, and
 * merely aiming at one sets the hover name. Holding an item, a click on a HidingSpot hands it
 * over. Items add themselves to the manifest, HidingSpot removes them, and WifeDirector reads its
 * count.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerInteractionController : MonoBehaviour {

	/* Attributes */
	public static PlayerInteractionController 				GInteractionController;

	public float											InteractDistance = 5.0f;
	public Transform										CameraTransform;
	public Transform										ItemAttachPoint;

	/// <summary>
	/// Set inside PickupItem and cleared only after a HidingSpot accepts the item.
	/// </summary>
	protected bool											bHoldingItem = false;
	protected HideableItem									HeldItem;

	protected List<HideableItem>							ItemManifest = new List<HideableItem>();

	/* Methods */
	public bool IsHoldingItem() {
		return bHoldingItem;
	}

	public HideableItem GetHeldItem() {
		return HeldItem;
	}

	void Awake() {
		PlayerInteractionController.GInteractionController = this;
	}

	void Start () {

	}
	
	void Update () {
		if (Input.GetMouseButtonDown (0))
		{
			Screen.lockCursor = true;
		}

		// Cleared every frame, so the hover name lasts only while the ray keeps hitting a hitbox.
		PromptController.GPromptController.MouseOverMessage = string.Empty;
		RaycastHit RaycastResult;

		bool bRaycastHit;

		if (!bHoldingItem) {
			bRaycastHit = Physics.Raycast (CameraTransform.position, CameraTransform.forward, out RaycastResult, InteractDistance);
		} else {
			// While holding, the ray ignores the ItemHideable layer so items do not block it; if
			// that layer is 8, the mask is ~256, every bit except bit 8.
			LayerMask layerMask = ~(1 << LayerMask.NameToLayer("ItemHideable"));
			bRaycastHit = Physics.Raycast (CameraTransform.position, CameraTransform.forward, out RaycastResult, InteractDistance, layerMask.value);
		}

		/* We hit an object w/ trace, now see if its an interactive one */
		if (bRaycastHit) {
			Collider ClickedCollider = RaycastResult.collider;

			// They clicked on an item!
			if (Input.GetMouseButtonDown(0)) {
				Debug.Log ("Clicked " + ClickedCollider.gameObject.name);
				if (!bHoldingItem) {
					HideableItemHitbox HitBox = ClickedCollider.GetComponent<HideableItemHitbox> ();
					if (HitBox) {
						HitBox.Clicked ();
						// HeldItem is assigned whatever PickupItem returned; bHoldingItem is the
						// flag that marks the pickup.
						HeldItem = HitBox.HideableItemRef;
					}
				} else {
					HidingSpot HidingSpotRef = ClickedCollider.GetComponent<HidingSpot> ();
					if (HidingSpotRef) {
						if (HidingSpotRef.HideItem (HeldItem)) {
							HeldItem = null;
							bHoldingItem = false;
						}
					}
				}
			} else {

				if (!bHoldingItem) {
					HideableItemHitbox HitBox = ClickedCollider.GetComponent<HideableItemHitbox> ();

					if (HitBox) {
						PromptController.GPromptController.MouseOverMessage = HitBox.HideableItemRef.ItemName;
					}
				}
			}

		}
	}

	/* Explicitly Clicked, return true if we're allowed to */
	public bool PickupItem(HideableItem TargetItem) {
		if (!bHoldingItem) {
			Transform ItemTransform = TargetItem.transform;
			// Snapping to ItemAttachPoint and parenting under it makes the item follow the camera
			// until a hiding spot destroys it.
			ItemTransform.position = ItemAttachPoint.position;
			ItemTransform.rotation = ItemAttachPoint.rotation;
			ItemTransform.parent = ItemAttachPoint;

			this.bHoldingItem = true;
			return true;
		}

		return false;
	}

	public List<HideableItem> GetItemManifest() {
		return ItemManifest;
	}

	public void RegisterHideableItem(HideableItem NewItem) {
		this.ItemManifest.Add (NewItem);
	}

	public void RemoveHideableItem(HideableItem ItemToRemove) {
		// List.Remove drops the first match and does nothing if the item is absent;
		// RegisterHideableItem does not check for duplicates.
		this.ItemManifest.Remove (ItemToRemove);
	}
}
