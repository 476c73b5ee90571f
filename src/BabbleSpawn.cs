/*
 * A floating speech mark that rises 0.6 units per second, fades with age and destroys itself at
 * 1.2 s, turning to face each camera that renders it.
 */
using UnityEngine;

/*
 * Instances of this class are spawned from "BabbleSpawner"
 * It's an extremely simple, independent object that timestamps their lifetime and usees it to drive animation, position, etc
 */
public class BabbleSpawn : MonoBehaviour {

	/* Constants */
	private const float			RiseSpeed		= 0.6f;
	private const float			TotalLifeTime	= 1.2f;

	/* Attributes */
	protected Transform			TransformRef;
	protected Renderer			RendererRef;
	protected float				LifeTime;

	/* Methods */
	void Start () {

		this.TransformRef	= GetComponent<Transform> ();
		this.RendererRef 	= GetComponent<Renderer>();
	}
	
	void Update () {
		Vector3 TempPosition 	= this.TransformRef.position;
		TempPosition.y			+= RiseSpeed * Time.deltaTime;

		// Alpha is 1 minus the age, set before the age grows: 1 on the first frame, 0.5 at 0.5 s,
		// 0 at 1 s and below zero for the last 0.2 s. Reading .material gives this renderer its
		// own material instance, which is destroyed with the mark.
		RendererRef.material.SetColor ("_Color", new Color (1.0f, 1.0f, 1.0f, 1.0f - LifeTime));

		this.TransformRef.position	= TempPosition;
		this.LifeTime				+= Time.deltaTime;

		if (this.LifeTime >= BabbleSpawn.TotalLifeTime) {
			Destroy (RendererRef.material);
			Destroy (this.gameObject);
		}
	}

	void OnWillRenderObject() {
		Transform cam = Camera.current.transform;

		Vector3 cameraLevel = cam.position;
		cameraLevel.y		= this.TransformRef.position.y;

		Vector3 direction 	= this.TransformRef.position - cameraLevel;
		// Looking at a point beyond the object, on the far side from the camera at the object's
		// height, turns its forward axis straight away from the camera and keeps it upright. With
		// the camera at (0,5,0) and the object at (3,1,0), the target is (6,1,0).
		this.TransformRef.LookAt(cameraLevel + direction * 2.0f, Vector3.up);
	}
}
