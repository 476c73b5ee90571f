/*
 * Extends HideableItem with ragdoll, rigidbody, object and hitbox references plus a force value,
 * adding no behavior.
 */
using UnityEngine;

public class ParamourItem : HideableItem
{
	public GameObject paramourRagdollRef;
	public Rigidbody paramourRagdollRigid;
	

	public GameObject paramourObjectRef;
	public GameObject pickupHitbox;

	public float force = 0.0f;

}
