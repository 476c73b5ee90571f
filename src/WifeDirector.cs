/*
 * Runs the wife as a state machine: each state has an Enter method that sets CurrentState and
 * resets that state's struct, and an update method that Update dispatches to every frame. Start
 * sends her to the Kitchen entrance. On arrival she targets, paths to a random interactive point,
 * interacts and targets again, and once the room's time is used up she walks to another room.
 * While targeting, pathing or changing rooms, any item WifeVision reports moves her to FoundItem,
 * which ends the round; other scripts read the state through the static GWifeDirector.
 */
using UnityEngine;
using System.Collections.Generic;

/*
 * High-Level Class managing all state and AI logic pertaining to the wife
 * AI Logic is encapsulated and calls into several different helper or data encapsulation classes
 * 
 * Is silent bottleneck through which all other classes communicate
 */
public class WifeDirector : MonoBehaviour {

	/* Types */
	public enum WifeState { Interacting, Targeting, TransitionToNewRoom, Pathing, FoundItem, EndGame };

	/* Utility Types, containing state data per state */
	public struct InteractingState   { public float TimeSpent;		public float TimeSinceLastBabble; };
	/// <summary>
	/// PreviousTarget is an index into the current room's point list; -1 means no earlier pick, and
	/// it is not reset when she changes rooms.
	/// </summary>
	public struct TargetingState     { public float TimeSpent;		public int	PreviousTarget; };
	public struct PathingState       { public InteractivePoint CurrentDestination;	public float TimeSpent; };
	public struct NewRoomTransitionState { public Room NewRoom;		public Vector3 CurrentDestination; };

	/* Constants */
	protected const float			BabbleInterval			= 0.4f;

	/* Attributes */
	public static WifeDirector GWifeDirector;

	public InteractivePointManager		InteractivePointManagerRef;
	public BabbleSpawner				BabbleSpawnerRef;
	protected PathDirector				PathDirectorRef;
	protected WifeVision				VisionRef;

	protected WifeState					CurrentState = WifeState.Targeting;
	/// <summary>
	/// This is updated only when she reaches a new room's entrance, so while she walks between
	/// rooms it still names the room she left.
	/// </summary>
	protected Room						 CurrentRoom = Room.Kitchen;


	/// <summary>
	/// A room is added here when she first sets off for it and again on every arrival. The list
	/// therefore holds duplicates, and rooms visited more often become likelier picks later;
	/// Kitchen is in it twice right after the first arrival.
	/// </summary>
	protected List<Room>				VisitedRooms = new List<Room>();
	/// <summary>
	/// Balcony is absent, so ordinary wandering never leads there; only the endgame sends her to
	/// it.
	/// </summary>
	protected List<Room>				UnvisitedRooms = new List<Room>{Room.BathRoom, Room.BedRoom, Room.Den, Room.Kitchen, Room.LivingRoom};
	/// <summary>
	/// This accumulates in every state, walking included, and is reset only on arrival in a new
	/// room.
	/// </summary>
	protected float						TimeSpentInCurrentRoom;
	public float						InteractingTimeSeconds = 2.0f;		// Time wife will spend interacting with an object
	InteractingState					InteractingStateData;
	
	public float						TargetingTimeSeconds = 5.0f;		// Time wife will spend thinking aout next target
	TargetingState						TargetingStateData;

	PathingState						PathingStateData;
	NewRoomTransitionState				NewRoomTransitionStateData;

	bool								bStoryStarted;

	/* Methods */

	/*
	 * Access current state of Wife
	 */
	public WifeState GetCurrentState() {
		return this.CurrentState;
	}

	void Awake() {
		WifeDirector.GWifeDirector = this;
	}

	/*
	 * Set Default Attribute values
	 */
	void Start () {
		this.PathDirectorRef = GetComponent<PathDirector> ();
		this.VisionRef	 = GetComponent<WifeVision> ();
		this.TargetingStateData.PreviousTarget = -1;
	
		EnterNewRoomTransitionState (Room.Kitchen);
	}

	void Update () {

		/* Increment generic timers that are always accumulated, regardless of state */
		TimeSpentInCurrentRoom += Time.deltaTime;

		/* Once at most one item is left unhidden, the endgame begins */
		if (CurrentState != WifeState.FoundItem && CurrentState != WifeState.EndGame && PlayerInteractionController.GInteractionController.GetItemManifest ().Count <= 1) {
			// The count covers items still registered with PlayerInteractionController; hidden
			// items have been removed, so with three items the endgame starts once the second is
			// hidden. She enters EndGame once.
			EnterEndgameState ();
		}

		/* Update sub-state */
		switch (CurrentState) {
			case WifeState.Interacting: {
				InteractingStateUpdate ();
				break;
			}
			case WifeState.Targeting: {
				TargetingStateUpdate ();
				break;
			}			
			case WifeState.Pathing: {
				PathingStateUpdate ();
				break;
			}			
			case WifeState.TransitionToNewRoom: {
				NewRoomTransitionStateUpdate ();
				break;
			}			
			case WifeState.FoundItem: {
				FoundItemStateUpdate ();
				break;
			}
			case WifeState.EndGame: {
				EndGameStateUpdate ();
				break;
			}

		}

	}

	/*
	 *	BEGIN STATE SPCIFIC METHODS
	 */

	// Entering of state -- sets defaults and tells relevant classes about what is happening
	// State Logic
	// state query access methods

	/*
	 * Entering WifeState.Interacting state, setting defaults
	 */
	void EnterInteractingState() {
		CurrentState = WifeState.Interacting;

		/* The conversation begins at the first interaction */
		if (!bStoryStarted) {
			// Runs once per round, at her first arrival at an interactive point.
			SpouseConversation.instance.StartStory ();
			bStoryStarted = true;
		}

		/* Defaults for state */
		InteractingStateData.TimeSpent = 0.0f;
		InteractingStateData.TimeSinceLastBabble = 0.0f;
	}

	/*
	 * Continued Interacting state, exiting if interacting with Point Compltes
	 */
	void InteractingStateUpdate() {

		InteractingStateData.TimeSpent += Time.deltaTime;
		InteractingStateData.TimeSinceLastBabble += Time.deltaTime;

		// The timer restarts from zero rather than carrying the overshoot, so babbles are at least
		// 0.4 s apart. With the default 2 s interaction that gives about five, because this check
		// runs before the exit check.
		if (InteractingStateData.TimeSinceLastBabble >= BabbleInterval) {
			InteractingStateData.TimeSinceLastBabble = 0.0f;
			BabbleSpawnerRef.SpawnRandomBabble ();
		}

		if (InteractingStateData.TimeSpent >= InteractingTimeSeconds) {
			EnterTargetingState ();
		}
	}


	/*
	 *  Entering WifeState.Targeting State, resetting defaults
	*/
	void EnterTargetingState() {
		CurrentState = WifeState.Targeting;

		/* Defaults for state */
		TargetingStateData.TimeSpent = 0.0f;
	}

	/*
	 *  Continued Targeting state, exiting out if target has been found
	*/
	void TargetingStateUpdate() {
		
		TargetingStateData.TimeSpent += Time.deltaTime;

		// Vision is checked here, while pathing and while changing rooms, but not in Interacting
		// or EndGame, so she cannot spot items in those states.
		if (VisionRef.FoundItem) {
			EnterFoundItemState (VisionRef.FoundItem);	// Found the item, so we can't let her continue on
		} else if (TargetingStateData.TimeSpent >= TargetingTimeSeconds) {
			
			/* 
			 * When the wife is in most rooms, she will select a random point in the room to go towards next
			 * So the "TargetingState" is similar to a "Thinking State" in this sense
			*/

			if (TimeSpentInCurrentRoom >= InteractivePointManagerRef.GetCurrentRoomData (CurrentRoom).TimeToSpendInRoom) {
				// The room limit, 30 s by default, is tested only when a targeting pause ends, so
				// she leaves at the first pause that ends at or after it.
				EnterNewRoomTransitionState ();
			} else {
				List<InteractivePoint> CurrentPoints = InteractivePointManagerRef.GetCurrentPointsInRoom (CurrentRoom);
				if (CurrentPoints.Count == 0) {
					Debug.LogError ("NO TARGETS IN ROOM TO SELECT!");
				}
							
				int SelectedIndex;
				// Picks any point except the last one chosen. The integer Random.Range excludes
				// its upper bound, so with 4 points and PreviousTarget 2 it draws 0, 1 or 2. The 2
				// is bumped to 3, giving 0, 1 or 3 with equal chance.
				if (TargetingStateData.PreviousTarget >= 0 && CurrentPoints.Count > 1) {
					SelectedIndex = Random.Range (0, CurrentPoints.Count - 1);

					/* 
					 * Don't want wife to reselect old points; Any points above old index have been shifted down one
					 * by removing the old point.  Therofore we have to accomodate and "get around"
					 * the old location
					*/
					if (SelectedIndex >= TargetingStateData.PreviousTarget) {
						SelectedIndex++;	
					}
				} else {
					// Old conditions don't exist or there is only one pooint !
					SelectedIndex = Random.Range (0, CurrentPoints.Count);
				}

				TargetingStateData.PreviousTarget = SelectedIndex;	// Record selected Index for next time we select a target

				InteractivePoint SelectedPoint = CurrentPoints [SelectedIndex];
			
				EnterPathingState (SelectedPoint);
			}
		}
	}


	/*
	 *  Entering WifeState.Pathing State, resetting defaults
	*/
	void EnterPathingState(InteractivePoint NewTarget) {
		CurrentState = WifeState.Pathing;

		/* Defaults for state */
		PathingStateData.CurrentDestination = NewTarget;

		PathDirectorRef.SetNewDestinationPoint (NewTarget.StandingPosition.position);

	}

	/*
	 *  Continued Pathing state, exiting out to new states if necessary
	*/
	void PathingStateUpdate() {
		if (VisionRef.FoundItem) {
			EnterFoundItemState (VisionRef.FoundItem);	// Found the item, so we can't let her continue on
		} else if (PathDirectorRef.HasArrivedAtDestination ()) {
			// Arrival is judged by PathDirector's speed and distance thresholds, not by the
			// agent's own path state.
			EnterInteractingState ();
		}
	}

	/*
	 *  Entering WifeState.TransitionToNewRoom State, resetting defaults - ENTRY POINT for InteractivePoint moves.
	 *  Generally called when we want to move to a new destination
	*/
	void EnterNewRoomTransitionState() {
		// Unvisited rooms are chosen uniformly. Once all five have been entered, the pick comes
		// from VisitedRooms with its duplicates and may be the room she is already in, in which
		// case she walks back to its entrance.
		if (UnvisitedRooms.Count > 0) {
			int NewRoomIndex = Random.Range (0, UnvisitedRooms.Count);
			Room NewRoom = UnvisitedRooms [NewRoomIndex];
		
			EnterNewRoomTransitionState (NewRoom);
		} else {
			// All rooms visited at least once!  Use our list of Visited rooms as a guide now

			int NewRoomIndex = Random.Range (0, VisitedRooms.Count);
			Room NewRoom = VisitedRooms [NewRoomIndex];	// Does not remove!

			EnterNewRoomTransitionState (NewRoom, false);
		}
	}

	/* Overload method, allows user to specify a target of a room change
	 * Whether or not to remove from the "not visited" list is optional
	 */ 
	void EnterNewRoomTransitionState(Room NewRoom, bool bRemoveFromUnvisted = true) {
		CurrentState = WifeState.TransitionToNewRoom;

		if (bRemoveFromUnvisted) {
			UnvisitedRooms.Remove (NewRoom);
			VisitedRooms.Add (NewRoom);
		}

		SpouseConversation.instance.Interrupt (NewRoom);

		/* Defaults for state */
		NewRoomTransitionStateData.NewRoom = NewRoom;

		// Prefers the entrance, then the room's ParentObject; with neither, CurrentDestination
		// keeps its earlier value, and that value is what the agent is sent to.
		if (InteractivePointManagerRef.GetCurrentRoomData (NewRoom).RoomEntrancePoint) {
			NewRoomTransitionStateData.CurrentDestination = InteractivePointManagerRef.GetCurrentRoomData (NewRoom).RoomEntrancePoint.position;

		} else if (InteractivePointManagerRef.GetCurrentRoomData (NewRoom).ParentObject) {
			Debug.LogWarning ("Falling back to parent object for room destination");
			NewRoomTransitionStateData.CurrentDestination = InteractivePointManagerRef.GetCurrentRoomData (NewRoom).ParentObject.position;
		} else {
			Debug.LogError ("No Valid Destination to new room!");
		}


		PathDirectorRef.SetNewDestinationPoint (NewRoomTransitionStateData.CurrentDestination);
	}

	/*
	 *  Continued NewRoomTransitionState State, exiting out to new states if necessary
	*/
	void NewRoomTransitionStateUpdate() {
		if (VisionRef.FoundItem) {
			EnterFoundItemState (VisionRef.FoundItem);	// Found the item, so we can't let her continue on
		} else if (PathDirectorRef.HasArrivedAtDestination ()) {

			/* Complete transition steps here */
			TimeSpentInCurrentRoom = 0.0f;
			// CurrentRoom changes and the room timer is zeroed only here, so point lists and the
			// time limit apply to the new room from arrival on.
			CurrentRoom = NewRoomTransitionStateData.NewRoom;
			VisitedRooms.Add (CurrentRoom);

			EnterTargetingState ();
		}
	}


	/*
	 *  Entering WifeState.FoundItem State, resetting defaults
	 *  This state terminates all other actions; using halt on path, etc
	*/
	void EnterFoundItemState(HideableItem FoundItem) {
		CurrentState = WifeState.FoundItem;
		// FoundItemStateUpdate does nothing, so she stays halted; PromptController sees this state
		// and offers the reload.
		PathDirectorRef.Halt ();

		SpouseConversation.instance.StopStory ();
		SpouseConversation.instance.AngryResponse ();

		PromptController.GPromptController.ShowSpouseDialog ("\"WHY is there " + FoundItem.ItemName + " here???\nHave you been cheating on me?\nHow could you...");

		Debug.Log ("WIFE SAW: " + FoundItem.ItemName);
	}

	/*
	 *  Continued FoundItemState State
	 *  Generally doesn't do anything at this point
	 */
	void FoundItemStateUpdate() {

	}

	/*
	 *  Entering WifeState.EndGame State, sending the wife to the balcony
	 */
	void EnterEndgameState() {
		CurrentState = WifeState.EndGame;
		SpouseConversation.instance.Interrupt (Room.Balcony);

		// Unlike room transitions there is no fallback here, so the Balcony's RoomEntrancePoint
		// must be assigned.
		PathDirectorRef.SetNewDestinationPoint (InteractivePointManagerRef.GetCurrentRoomData (Room.Balcony).RoomEntrancePoint.position);
	}

	/*
	 *  Continued EndGame State
	 */
	void EndGameStateUpdate() {

	}

}
