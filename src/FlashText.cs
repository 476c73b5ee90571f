/*
 * Pulses this GUIText's alpha from 0 to 1 and back every two seconds on real time, unaffected by
 * timeScale.
 */
using UnityEngine;

public class FlashText : MonoBehaviour
{
	protected GUIText TextRef;

	private void Start ()
	{
		this.TextRef = GetComponent<GUIText>(); 
	}

	private void Update ()
	{
		this.TextRef.color = new Color(1, 1, 1, Mathf.PingPong(Time.realtimeSinceStartup, 1));
	}
}
