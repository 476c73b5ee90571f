/*
 * Swings this door toward OpenTarget's rotation once the wife is in EndGame, and holds it at its
 * start rotation after the paramour item is picked up; that check comes first.
 */
using UnityEngine;

public class DoorOpener : MonoBehaviour 
{
	/*Attributes*/

	public Transform OpenTarget;
	protected Transform TransformRef;

	private float tValue = 0;
	private Quaternion initialRot;
	private float speed = 1.0f;

	/*Methods*/
	void Start()
	{
		this.TransformRef = GetComponent <Transform> ();
		initialRot = TransformRef.rotation;
	}

	void Update()
	{

		if (HideableItem.bParamorePickedUp) {
			TransformRef.rotation = initialRot;
		} else if (WifeDirector.GWifeDirector.GetCurrentState () == WifeDirector.WifeState.EndGame) {
			tValue += speed * Time.deltaTime;
			// Slerp clamps t to 1, so at speed 1 the door is fully open after one second and stays
			// there; tValue is never reset.
			TransformRef.rotation = Quaternion.Slerp (initialRot, OpenTarget.rotation, tValue);
		}

	}
}
