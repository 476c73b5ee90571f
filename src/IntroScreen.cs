/*
 * Steps through the intro prompts on left clicks, then loads scene index 2.
 */
using UnityEngine;

public class IntroScreen : MonoBehaviour 
{
	private GUIText 	TextBox;
	protected string[] 	Prompts =  { 
			"You've been cheating on your spouse,\nAnd she's returned home early from a business trip...",
			"Use WASD and your mouse\nto move about your apartment,\n\nPick-up/Hide objects with the left mouse button",
			"Hide everything suspicious without her seeing any\nto ensure your affair remains a secret"
		};
	/// <summary>
	/// Starts at 1 because Start already shows Prompts[0].
	/// </summary>
	private int pos = 1;

	void Start()
	{
		TextBox 		= GetComponent<GUIText> ();
		TextBox.text	= Prompts[0];
	}

	void Update()
	{
		if (Input.GetMouseButtonDown (0)) 
		{
			Screen.lockCursor = true;
			//set the text to the next set of instructions
			//or to move onto level 1 if last set is done
			if (pos < Prompts.Length) 
			{
				// With three prompts, the first click shows Prompts[1], the second Prompts[2], and
				// the third loads scene 2.
				TextBox.text = Prompts[pos];
				pos++;
			}
			else
				Application.LoadLevel(2);;
		}
	}
	
}
