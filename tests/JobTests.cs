/*
 * One test a job of shared/JOBS.md, each played through the example's levels and commands.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/*
 * Starts the example afresh with a fixed seed; what it prints is kept in Printed.
 */
public abstract class GameTest
{
	/// <summary>
	/// Every test gets a fresh game from the GameTest constructor, which sends console output into
	/// Printed and starts the example. Each test then drives the game with text commands through
	/// Play, or with single frames through Engine.Frame. It checks the scene by finding objects by
	/// name. The helpers build on each other: Apartment clicks through the intro and runs one
	/// frame, Hide aims and clicks twice, and EndGame hides two items to reach the last phase.
	/// Parallel test runs are turned off for the assembly because the console, Game and the scene
	/// lookups are process-wide statics.
	/// </summary>
	protected readonly StringWriter Printed = new StringWriter ();

	protected GameTest () {
		// Output is redirected before Game.Start, so any text printed while starting is captured
		// as well.
		Console.SetOut (Printed);
		Game.Start (7);
	}

	protected static void Play (params string[] commands) {
		foreach (string command in commands) {
			// Commands run strictly in order, and each one sees the state the previous one left
			// behind.
			Game.Run (command);
		}
	}

	/*
	 * Clicks through the intro into the apartment and runs its first frame.
	 */
	protected static WifeDirector Apartment () {
		// The three clicks step through the three intro prompts, and the third loads level 2.
		// Waiting one Step then runs a single frame, so that Wife and the other apartment objects
		// can be found.
		Play ("click", "click", "click", "wait " + Game.Step);
		return GameObject.Find ("Wife").GetComponent<WifeDirector> ();
	}

	protected static void Hide (string item, string spot) {
		// Looking at the item and clicking picks it up, and looking at the spot and clicking tries
		// to hide it there. A spot that is already used refuses, and the item stays held.
		Play ("look " + item, "click", "look " + spot, "click");
	}

	protected static void FrameUntil (Func<bool> done) {
		// Stops at the first frame where done holds, or after 3200 frames, which is 100 s at 1/32
		// s steps. The final assert fails the test if the condition never came true.
		for (int frame = 0; frame < 3200 && !done (); frame++) {
			Engine.Frame (Game.Step);
		}
		Assert.True (done ());
	}

	protected static string Shown (string name) {
		GUIText text = GameObject.Find (name).GetComponent<GUIText> ();
		// A disabled GUIText gives null, so tests can assert that a message is hidden rather than
		// compare against stale text.
		return text.enabled ? text.text : null;
	}

	protected static AudioSource Voice {
		get { return GameObject.Find ("Wife").GetComponent<AudioSource> (); }
	}
}

public class JobTests : GameTest
{
	[Fact]
	public void IntroShowsThePromptsInTurnThenLoadsTheApartment () {
		Assert.StartsWith ("You've been cheating", Shown ("Intro"));
		Play ("click");
		// The first click also locks the cursor.
		Assert.True (Screen.lockCursor);
		Assert.StartsWith ("Use WASD", Shown ("Intro"));
		Play ("click");
		Assert.StartsWith ("Hide everything", Shown ("Intro"));
		// The level stays 0 through the first two prompts, and the third click loads level 2
		// directly.
		Assert.Equal (0, Application.loadedLevel);
		Play ("click");
		Assert.Equal (2, Application.loadedLevel);
	}

	[Fact]
	public void FlashingTextPulsesEveryTwoSeconds () {
		GUIText hint = GameObject.Find ("Hint").GetComponent<GUIText> ();
		float start = hint.color.a;
		var alphas = new List<float> ();
		for (int frame = 0; frame < 64; frame++) {
			Engine.Frame (Game.Step);
			alphas.Add (hint.color.a);
		}
		// 64 frames at 1/32 s span two seconds. Over that time the alpha must sweep nearly from 0
		// to 1 and end where it started, to three decimal places.
		Assert.True (alphas.Min () < 0.05f && alphas.Max () > 0.95f);
		Assert.Equal (start, alphas.Last (), 3);
	}

	[Fact]
	public void AimingShowsTheNameAndAClickPicksTheItemUp () {
		Apartment ();
		Play ("look Lipstick");
		Assert.Equal ("Lipstick", Shown ("Prompt"));
		Assert.Equal ("Left Click to pick up Suspect Objects", Shown ("Instruction"));
		Play ("click", "look Hamper");
		Transform lipstick = GameObject.Find ("Lipstick").transform;
		// Picking up moves the item onto Hands.
		Assert.True ((lipstick.position - GameObject.Find ("Hands").transform.position).magnitude < 0.001f);
		Assert.Equal ("Hide the Lipstick", Shown ("Prompt"));
		Assert.Equal ("Left Click to Try to Hide Suspect Object", Shown ("Instruction"));
		// The held lipstick's hitbox lies on the ray to the hamper; the click still reaches it.
		Play ("click");
		Assert.False (PlayerInteractionController.GInteractionController.IsHoldingItem ());
	}

	[Fact]
	public void HidingRemovesTheItemAndAUsedSpotRefuses () {
		Apartment ();
		Hide ("Lipstick", "Cabinet");
		Assert.Equal ("Hid Lipstick in Cabinet", Shown ("Prompt"));
		// Find gives null for a hidden item, and the implicit bool of a Unity object turns that
		// into false.
		Assert.False (GameObject.Find ("Lipstick"));
		Assert.Equal (2, PlayerInteractionController.GInteractionController.GetItemManifest ().Count);
		// The message is still shown at 2.4 s and is gone by 2.6 s.
		Play ("wait 2.4");
		Assert.Equal ("Hid Lipstick in Cabinet", Shown ("Prompt"));
		Play ("wait 0.2");
		Assert.Null (Shown ("Prompt"));
		// The cabinet is already used, so the love letter stays held: the prompt still asks to
		// hide it and the manifest count does not drop.
		Hide ("Love Letter", "Cabinet");
		Assert.Equal ("Hide the Love Letter", Shown ("Prompt"));
		Assert.Equal (2, PlayerInteractionController.GInteractionController.GetItemManifest ().Count);
	}

	[Fact]
	public void TheWifeVisitsEveryRoomBeforeAnyRepeatAndNeverRepeatsAPoint () {
		WifeDirector wife = Apartment ();
		Hide ("Lipstick", "Cabinet");
		// Sending the love letter far off keeps it out of her sight, so she never catches it
		// during the walk.
		GameObject.Find ("Love Letter").transform.position = new Vector3 (0, 0, -100);
		NavMeshAgent legs = wife.GetComponent<NavMeshAgent> ();
		string Room () {
			// Names the room whose entrance lies within 0.1 units of the agent's destination,
			// since the squared distance must be below 0.01.
			return Enum.GetNames<Room> ().First (room => (GameObject.Find (room + " Entrance").transform.position - legs.destination).sqrMagnitude < 0.01f);
		}
		var rooms = new List<string> { Room () };
		var points = new List<Vector3> ();
		var stays = new Dictionary<WifeDirector.WifeState, int> ();
		WifeDirector.WifeState state = wife.GetCurrentState ();
		// Runs until seven rooms are recorded or 20000 frames pass.
		for (int frame = 0; frame < 20000 && rooms.Count < 7; frame++) {
			Engine.Frame (Game.Step);
			// The count includes the frame on which the state changes.
			stays[state] = stays.GetValueOrDefault (state) + 1;
			if (wife.GetCurrentState () == state) {
				continue;
			}
			if (state == WifeDirector.WifeState.Targeting) {
				// Targeting lasts exactly 160 frames (5 s), and Interacting lasts 64 frames (2 s).
				Assert.Equal (160, stays[state]);
			} else if (state == WifeDirector.WifeState.Interacting) {
				Assert.Equal (64, stays[state]);
			}
			state = wife.GetCurrentState ();
			stays[state] = 0;
			if (state == WifeDirector.WifeState.TransitionToNewRoom) {
				rooms.Add (Room ());
			} else if (state == WifeDirector.WifeState.Pathing) {
				// Consecutive Pathing points must differ. The first comparison is against the zero
				// vector.
				Assert.NotEqual (points.LastOrDefault (), legs.destination);
				points.Add (legs.destination);
			}
		}
		Assert.Equal (7, rooms.Count);
		Assert.Equal ("Kitchen", rooms[0]);
		// The first five rooms are all different, so each is visited before any repeat. Balcony
		// never appears in the rotation.
		Assert.Equal (5, rooms.Take (5).Distinct ().Count ());
		Assert.DoesNotContain ("Balcony", rooms);
	}

	[Fact]
	public void BabbleRisesFadesFacesAwayAndGoes () {
		WifeDirector wife = Apartment ();
		Hide ("Lipstick", "Cabinet");
		FrameUntil (() => wife.GetCurrentState () == WifeDirector.WifeState.Interacting);
		FrameUntil (() => Object.FindObjectsOfType<BabbleSpawn> ().Length == 1);
		BabbleSpawn mark = Object.FindObjectsOfType<BabbleSpawn> ()[0];
		Assert.Contains (mark.GetComponent<TextMesh> ().text, new[] { "blah", "mm-hm", "yadda" });
		float spawned = mark.transform.position.y;
		// Frames of 1/32 s: the next mark comes at the first frame past 0.4 s, the 13th.
		int frame = 0;
		for (; Object.FindObjectsOfType<BabbleSpawn> ().Length == 1; frame++) {
			Engine.Frame (Game.Step);
		}
		Assert.Equal (13, frame);
		for (; frame < 16; frame++) {
			Engine.Frame (Game.Step);
		}
		// By frame 16, which is 0.5 s, the mark has risen 0.3 units and its alpha has fallen to
		// 0.5 plus one Step.
		Assert.Equal (spawned + 0.3f, mark.transform.position.y, 3);
		Assert.Equal (0.5f + Game.Step, mark.GetComponent<Renderer> ().material.GetColor ("_Color").a, 3);
		Vector3 away = mark.transform.position - GameObject.Find ("Player").transform.position;
		// Height is dropped, so only the horizontal direction away from the player is compared
		// with the mark's facing.
		away.y = 0;
		Assert.Equal (1, Vector3.Dot (mark.transform.forward, away.normalized), 3);
		for (; frame < 39; frame++) {
			Assert.True (mark);
			Engine.Frame (Game.Step);
		}
		// The loop checks that the mark exists on every frame before the 39th, and it is gone
		// after that frame.
		Assert.False (mark);
	}

	[Fact]
	public void TheWifeTellsHerStoryBetweenRoomInterruptions () {
		WifeDirector wife = Apartment ();
		Assert.Contains ("Kitchen", Shown ("Wife says"));
		Assert.Contains (Voice.clip.name, new[] { "hm", "oh" });
		Assert.True (Voice.isPlaying);
		Hide ("Lipstick", "Cabinet");
		FrameUntil (() => wife.GetCurrentState () == WifeDirector.WifeState.Interacting);
		var lines = new List<string> { Shown ("Wife says") };
		AudioClip clip = Voice.clip;
		int clipFrames = 0, lineFrames = 0;
		// The story ends with an empty line, and the loop runs until that line is shown.
		while (lines.Last () != "") {
			Assert.True (Voice.isPlaying);
			Engine.Frame (Game.Step);
			clipFrames++;
			lineFrames++;
			if (Voice.clip != clip) {
				// Each clip plays for its full length, counted in frames, before the next clip
				// replaces it.
				Assert.Equal (clip.length, clipFrames * Game.Step);
				clip = Voice.clip;
				clipFrames = 0;
			}
			if (Shown ("Wife says") != lines.Last ()) {
				// Each line stays up for at least 4 s.
				Assert.True (lineFrames * Game.Step >= 4);
				lines.Add (Shown ("Wife says"));
				lineFrames = 0;
			}
		}
		// Quotes around the shown lines are trimmed before comparing.
		Assert.Equal (new[] { "The flight was cancelled, so I drove.", "Traffic was awful the whole way.", "Anyway, I missed you.", "" }, lines.Select (line => line.Trim ('"')));
		Engine.Frame (Game.Step);
		Assert.Null (Shown ("Wife says"));
		FrameUntil (() => wife.GetCurrentState () == WifeDirector.WifeState.TransitionToNewRoom);
		Engine.Frame (Game.Step);
		// On entering a new room she announces it by name.
		Assert.Matches ("Den|LivingRoom|BedRoom|BathRoom", Shown ("Wife says"));
		Assert.Contains (Voice.clip.name, new[] { "hm", "oh" });
	}

	[Fact]
	public void CaughtSheHaltsShoutsAndAClickRetries () {
		WifeDirector wife = Apartment ();
		Hide ("Lipstick", "Cabinet");
		FrameUntil (() => wife.GetCurrentState () == WifeDirector.WifeState.Interacting);
		// A letter placed 2 units straight ahead of her is found within 2.5 s.
		GameObject.Find ("Love Letter").transform.position = wife.transform.position + wife.transform.forward * 2;
		Play ("wait 2.5");
		Assert.Equal (WifeDirector.WifeState.FoundItem, wife.GetCurrentState ());
		Vector3 halted = wife.transform.position;
		Play ("wait 10");
		// After she is caught she stays in place, even 10 s later.
		Assert.Equal (halted, wife.transform.position);
		Assert.Equal ("\"WHY is there Love Letter here???\nHave you been cheating on me?\nHow could you...", Shown ("Wife says"));
		Assert.True (Voice.clip.name == "angry" && Voice.loop && Voice.isPlaying);
		Assert.Equal ("Click to try again.", Shown ("Prompt"));
		// The retry click reloads the apartment. One frame later the old wife is destroyed, and
		// the new director is in TransitionToNewRoom with all three items back.
		Play ("click", "wait " + Game.Step);
		Assert.False (wife);
		Assert.Equal (2, Application.loadedLevel);
		Assert.Equal (3, PlayerInteractionController.GInteractionController.GetItemManifest ().Count);
		Assert.Equal (WifeDirector.WifeState.TransitionToNewRoom, WifeDirector.GWifeDirector.GetCurrentState ());
	}

	protected static WifeDirector EndGame () {
		WifeDirector wife = Apartment ();
		Hide ("Lipstick", "Cabinet");
		// Hiding a second item leaves one, which switches her to EndGame at once.
		Hide ("Love Letter", "Hamper");
		return wife;
	}

	protected static float DoorAngle () {
		return Quaternion.Angle (Quaternion.identity, GameObject.Find ("Door").transform.rotation);
	}

	[Fact]
	public void WithOneItemLeftSheHeadsForTheBalconyAndTheDoorOpens () {
		WifeDirector wife = EndGame ();
		Assert.Equal (WifeDirector.WifeState.EndGame, wife.GetCurrentState ());
		Assert.Equal (GameObject.Find ("Balcony Entrance").transform.position, wife.GetComponent<NavMeshAgent> ().destination);
		string line = Shown ("Wife says");
		Assert.Contains ("Balcony", line);
		Assert.Equal ("Hid Love Letter in Hamper", Shown ("Prompt"));
		// Her line stays the same for a full second, and by then the door has turned 90 degrees.
		for (int frame = 0; frame < 32; frame++) {
			Engine.Frame (Game.Step);
			Assert.Equal (line, Shown ("Wife says"));
		}
		Assert.Equal (90, DoorAngle (), 0);
		Play ("wait 2.5");
		Assert.Equal ("Go to the Balcony.", Shown ("Prompt"));
		Play ("look Paramour");
		Assert.Equal ("Paramour", Shown ("Prompt"));
		// Picking up the paramour closes the door again within half a second.
		Play ("click", "wait 0.5");
		Assert.Equal ("Hide the Paramour", Shown ("Prompt"));
		Assert.Equal (0, DoorAngle (), 0);
	}

	[Fact]
	public void ThrowingTheParamourWins () {
		EndGame ();
		Hide ("Paramour", "Balcony Railing");
		Assert.Equal ("Threw Paramour from Balcony", Shown ("Prompt"));
		// Level 3 loads between 2.9 s and 3.1 s after the throw.
		Play ("wait 2.9");
		Assert.Equal (2, Application.loadedLevel);
		Play ("wait 0.2");
		Assert.Equal (3, Application.loadedLevel);
	}

	[Fact]
	public void TheEndingScreenClicksBackToTheIntro () {
		// Loads the ending directly instead of playing through to it.
		Engine.LoadLevel (3);
		Play ("wait 0.5");
		Assert.False (Screen.lockCursor);
		Play ("click");
		Assert.True (Screen.lockCursor);
		Assert.Equal (0, Application.loadedLevel);
	}

	[Fact]
	public void SelectingTheWifeDrawsHerVisionCone () {
		Apartment ();
		Play ("select Wife");
		// The selection draws two red rays from Head, each 5 units long.
		Assert.Equal (2, Engine.GizmoRays.Count);
		foreach (var ray in Engine.GizmoRays) {
			Assert.Equal (GameObject.Find ("Head").transform.position, ray.from);
			Assert.Equal (Color.red, ray.color);
			Assert.Equal (5, ray.direction.magnitude, 3);
		}
		// The dot product of the two unit directions equals cos 45°, so the rays are 45 degrees
		// apart.
		Assert.Equal (Mathf.Cos (45 * Mathf.Deg2Rad), Vector3.Dot (Engine.GizmoRays[0].direction.normalized, Engine.GizmoRays[1].direction.normalized), 3);
	}
}
