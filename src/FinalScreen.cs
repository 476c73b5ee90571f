/*
 * On the end screen, a left click relocks the cursor and loads scene index 0.
 */
using UnityEngine;

public class FinalScreen : MonoBehaviour 
{
	void Start () 
	{

	}

	void Update ()
	{	
		//return to level 1 if the screen is clicked
		if (Input.GetMouseButtonDown (0)) 
		{
			//load intro screen or first level
			Screen.lockCursor = true;
			Application.LoadLevel(0);
		}
	}
}
