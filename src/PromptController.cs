/*
 * Drives the on-screen prompts; GUIObject switches a text and its background together. Each frame
 * PromptController picks one prompt line by priority: the retry prompt after the wife finds an
 * item, the held item's name, a timed message, the hover name, the balcony hint in the endgame,
 * otherwise nothing. The spouse dialog shows whenever its text is not empty, and the instruction
 * line follows whether the player holds an item.
 */
using UnityEngine;

[System.Serializable]
public class GUIObject {
	public 	GUIText			Text;
	public 	GUITexture		Background;

	/// <summary>
	/// Write-only; both Text and Background must be assigned.
	/// </summary>
	public bool enabled {
		set {
			Text.enabled 		= value;
			Background.enabled 	= value;
		}
	}
}

public class PromptController : MonoBehaviour {
	/* Attributes */
	public static PromptController 	GPromptController;

	public GUIObject			PromptObject;
	public GUIObject			SpouseDialogObject;
	public GUIObject 			InstructionObject;

	[HideInInspector]
	public float 				TimedMessageTime;
	/// <summary>
	/// Runs every frame and is zeroed only by FlushTimedMessages, which AddTimedMessage calls, so
	/// it measures the time since the latest message.
	/// </summary>
	protected float 			TimedMessageTimer;
	[HideInInspector]
	public string				TimedMessage;
	[HideInInspector]
	protected bool				bDisplayTimedMessage;

	[HideInInspector]
	public string				MouseOverMessage = string.Empty;

	/* Methods */
	public void FlushTimedMessages() {
		this.TimedMessageTime = 0.0f;
		this.TimedMessageTimer = 0.0f;
		this.bDisplayTimedMessage = false;
	}

	void Awake() {
		PromptController.GPromptController = this;
	}

	void Start () {
		this.PromptObject.enabled = false;
		this.SpouseDialogObject.enabled = false;
	}
	
	void Update () {
		this.TimedMessageTimer += Time.deltaTime;

		// Found You Overriding Prompt
		if (WifeDirector.GWifeDirector.GetCurrentState () == WifeDirector.WifeState.FoundItem) {
			PromptObject.enabled = true;
			PromptObject.Text.text = "Click to try again.";

			// GetMouseButton is true while the button is held; the reload restarts the current
			// scene.
			if(Input.GetMouseButton(0)){
				Application.LoadLevel(Application.loadedLevel);
			}

		}
		// Player is holding an object
		else if (PlayerInteractionController.GInteractionController.IsHoldingItem ()) {
			this.PromptObject.enabled = true;
			this.PromptObject.Text.text = "Hide the " + PlayerInteractionController.GInteractionController.GetHeldItem ().ItemName;
		} else if (bDisplayTimedMessage && this.TimedMessageTimer < this.TimedMessageTime) {	// should display timed message
			this.PromptObject.enabled = true;
			this.PromptObject.Text.text = this.TimedMessage;
		} else if (MouseOverMessage != string.Empty) {
			this.PromptObject.enabled = true;
			this.PromptObject.Text.text = this.MouseOverMessage;
		}  else if (!HideableItem.bParamorePickedUp && WifeDirector.GWifeDirector.GetCurrentState() == WifeDirector.WifeState.EndGame) {
			this.PromptObject.enabled = true;
			this.PromptObject.Text.text = "Go to the Balcony.";
		}
		else {
			this.PromptObject.enabled = false;
		}

		if(bDisplayTimedMessage && this.TimedMessageTimer > this.TimedMessageTime){
			FlushTimedMessages();
		}

		// ShowSpouseDialog only sets the text, and this check turns the box on, so setting the
		// text to empty hides it.
		if (SpouseDialogObject.Text.text != string.Empty) {
			SpouseDialogObject.enabled = true;
		} else {
			SpouseDialogObject.enabled = false;
		}

		if (PlayerInteractionController.GInteractionController.IsHoldingItem ()) {
			InstructionObject.Text.text = "Left Click to Try to Hide Suspect Object";
		} else {
			InstructionObject.Text.text = "Left Click to pick up Suspect Objects";
		}
	}

	public void AddTimedMessage(string InMessage, float InTime) {
		this.FlushTimedMessages ();
		this.TimedMessage = InMessage;
		this.TimedMessageTime = InTime;
		this.bDisplayTimedMessage = true;
	}

	public void ShowSpouseDialog(string InText) {
		SpouseDialogObject.Text.text = InText;
	}
}
