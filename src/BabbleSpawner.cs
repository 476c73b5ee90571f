/*
 * Spawns the prefab at this object's pose and labels its TextMesh with a random line from
 * BabbleBank.
 */
using UnityEngine;

public class BabbleSpawner : MonoBehaviour {

	public GameObject BabbleSpawnPrefab;
	public string[] BabbleBank;

	protected Transform TransformRef;

	void Start () {
		TransformRef = GetComponent<Transform>();
	}

	public void SpawnRandomBabble()
	{
		GameObject instance = (GameObject)Instantiate(BabbleSpawnPrefab, TransformRef.position, TransformRef.rotation);
		TextMesh instanceTextMesh = instance.GetComponent<TextMesh>();
		// The integer Random.Range excludes its maximum, so any index from 0 to Length-1 can be
		// chosen.
		instanceTextMesh.text = BabbleBank[Random.Range(0, BabbleBank.Length)];
	}
	
}
