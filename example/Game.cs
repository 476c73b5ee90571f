/*
 * The host's part, which Unity and the project's scenes play in the editor: builds each level in
 * code from the project's own classes and runs frames on typed commands, one a line:
 *   click          one frame with the left button pressed
 *   look NAME      the player steps within reach of NAME and aims at it; one frame
 *   wait SECONDS   frames of a fixed step for that long
 *   select NAME    the editor's part: draws NAME's gizmos and prints the rays
 * An optional first argument seeds Random. After each command it prints what the screen shows.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Builds each level in code from the project's components and drives the engine frame by frame
/// from console commands. Main passes the optional seed to Start, which registers the level
/// builders and the layer name, loads level 0 and runs one frame. Each input line then goes to Run,
/// which picks the verb, runs frames or sends a message, and prints the resulting state through
/// Show. Apartment sets Door and DoorStart, and Show reads them to report how far the door has
/// turned. Start must run before Run, because Run acts on whatever level is loaded.
/// </summary>
public static class Game
{
	/// <summary>
	/// 1/32 s per frame, so "wait 1" rounds 1 / 0.03125 to 32 frames.
	/// </summary>
	public const float Step = 1.0f / 32;

	/// <summary>
	/// Set only by Apartment. Show tests it with Object's bool conversion, which is false before
	/// that level is built and after the door is destroyed.
	/// </summary>
	static Transform Door;
	static Quaternion DoorStart;

	public static void Main (string[] args) {
		// A first argument that is not an integer makes int.Parse throw before any level loads.
		Start (args.Length > 0 ? int.Parse (args[0]) : null);
		string line;
		while ((line = Console.ReadLine ()) != null) {
			Run (line);
		}
	}

	/*
	 * Names the levels and the user layer, as the build and layer settings do, and loads level 0.
	 */
	public static void Start (int? seed) {
		// Makes float.TryParse in "wait" and the numeric formats in Show use '.' on every machine
		// locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		if (seed.HasValue) {
			UnityEngine.Random.InitState (seed.Value);
		}
		Screen.lockCursor = false;
		// Item looks this layer up with NameToLayer; without the name it would get -1.
		Engine.LayerNames[8] = "ItemHideable";
		// The builders must be registered first, because LoadLevel looks up the index and only
		// logs an error if none is found.
		Engine.Levels[0] = Intro;
		Engine.Levels[2] = Apartment;
		Engine.Levels[3] = Ending;
		Engine.LoadLevel (0);
		// LoadLevel only sends Awake, and Start runs inside a frame. This frame lets Show see what
		// the scripts set up in Start.
		Engine.Frame (Step);
		Show ();
	}

	public static void Run (string line) {
		// The limit of 2 keeps the rest of the line as one name, so "look Love Letter" finds "Love
		// Letter".
		string[] words = line.Trim ().Split (' ', 2);
		string name = words.Length > 1 ? words[1] : "";
		// Find returns null when no live object has that name. The bool conversion then sends
		// "look" and "select" to the help branch.
		GameObject named = GameObject.Find (name);
		Console.WriteLine ("> " + line);
		if (words[0] == "click") {
			Engine.Frame (Step, true);
		} else if (words[0] == "wait" && float.TryParse (name, out float seconds)) {
			// The count is rounded, so "wait 0.01" gives 0.32 frames, which rounds to 0. Show
			// still runs, but no frame does.
			for (int frame = (int)Math.Round (seconds / Step); frame > 0; frame--) {
				Engine.Frame (Step);
			}
		} else if (words[0] == "look" && named && PlayerInteractionController.GInteractionController) {
			Transform eye = PlayerInteractionController.GInteractionController.CameraTransform;
			Vector3 target = named.transform.position;
			// The eye goes 1 up and 1.5 back along -z from the target. For the Lipstick at (1,
			// 0.8, 3.5) it lands at (1, 1.8, 2.0), about 1.80 units away.
			eye.position = target + new Vector3 (0, 1, -1.5f);
			eye.LookAt (target, Vector3.up);
			Engine.Frame (Step);
		} else if (words[0] == "select" && named) {
			// The list is cleared first so only this object's rays print. The return skips both
			// the frame and Show.
			Engine.GizmoRays.Clear ();
			// SendMessage reaches only the components on this object, not on its children.
			named.SendMessage ("OnDrawGizmosSelected");
			foreach (var ray in Engine.GizmoRays) {
				Console.WriteLine ("ray from " + ray.from + " by " + ray.direction + ", " + ray.direction.magnitude.ToString ("F2") + " long, colour " + ray.color.r + "," + ray.color.g + "," + ray.color.b);
			}
			return;
		} else {
			Console.WriteLine ("? commands: click, look NAME, wait SECONDS, select NAME; NAME must be in this level");
			return;
		}
		Show ();
	}

	/*
	 * What the screen shows, in a few lines.
	 */
	static void Show () {
		var lines = new List<string> { "cursor " + (Screen.lockCursor ? "locked" : "free") };
		// Disabled texts and empty texts are skipped, and alpha is shown only below 1.
		foreach (GUIText text in Object.FindObjectsOfType<GUIText> ().Where (text => text.enabled && text.text != "")) {
			lines.Add (text.name + ": " + text.text.Replace ("\n", " / ") + (text.color.a < 1 ? " (alpha " + text.color.a.ToString ("F2") + ")" : ""));
		}
		foreach (WifeDirector wife in Object.FindObjectsOfType<WifeDirector> ()) {
			// The angle is measured from the door's rotation when it was built. A door turned
			// fully to its "Door Open" marker reads 90.
			lines.Add ("wife " + wife.GetCurrentState () + " at " + wife.transform.position + (Door ? ", door open " + Quaternion.Angle (DoorStart, Door.rotation).ToString ("F0") + " degrees" : ""));
		}
		BabbleSpawn[] marks = Object.FindObjectsOfType<BabbleSpawn> ();
		if (marks.Length > 0) {
			lines.Add ("babble " + string.Join (", ", marks.Select (mark => "\"" + mark.GetComponent<TextMesh> ().text + "\" at height " + mark.transform.position.y.ToString ("F2"))));
		}
		foreach (AudioSource source in Object.FindObjectsOfType<AudioSource> ().Where (source => source.isPlaying)) {
			// AudioSource.Play sets isPlaying only when a clip is assigned, so clip is not null
			// here.
			lines.Add (source.name + " plays " + source.clip.name + (source.loop ? ", looping" : ""));
		}
		Console.WriteLine (string.Join ("\n", lines));
	}

	/// <summary>
	/// The position is set before the parent. The parent setter keeps the world pose, so position
	/// is always in world coordinates.
	/// </summary>
	static GameObject Make (string name, Vector3 position, Transform parent = null) {
		var made = new GameObject (name);
		made.transform.position = position;
		made.transform.parent = parent;
		return made;
	}

	static void Intro () {
		Console.WriteLine ("level 0");
		GameObject intro = Make ("Intro", Vector3.zero);
		intro.AddComponent<GUIText> ();
		intro.AddComponent<IntroScreen> ();
		Hint ();
	}

	static void Ending () {
		Console.WriteLine ("level 3");
		GameObject ending = Make ("Ending", Vector3.zero);
		ending.AddComponent<FinalScreen> ();
		ending.AddComponent<GUIText> ().text = "Your secret is safe. For now.";
		Hint ();
	}

	static void Hint () {
		GameObject hint = Make ("Hint", Vector3.zero);
		hint.AddComponent<GUIText> ().text = "Click to continue";
		hint.AddComponent<FlashText> ();
	}

	/*
	 * Six rooms 30 units apart, out of each other's sight; the wife starts in the hall south of the
	 * Kitchen, where the Lipstick lies in her way.
	 */
	static void Apartment () {
		Console.WriteLine ("level 2");
		// Room offsets are relative to the entrance, so Den Point 3 ends up at (60, 0, -3).
		var apartment = new ApartmentData {
			Kitchen = Room ("Kitchen", new Vector3 (0, 0, 0), new Vector3 (-2, 0, 3), new Vector3 (3, 0, 2), new Vector3 (0, 0, 5)),
			LivingRoom = Room ("LivingRoom", new Vector3 (30, 0, 0), new Vector3 (-3, 0, 3), new Vector3 (3, 0, 3)),
			Den = Room ("Den", new Vector3 (60, 0, 0), new Vector3 (-2, 0, 2), new Vector3 (2, 0, 3), new Vector3 (0, 0, -3)),
			BedRoom = Room ("BedRoom", new Vector3 (0, 0, 30), new Vector3 (-3, 0, 2), new Vector3 (3, 0, 2)),
			BathRoom = Room ("BathRoom", new Vector3 (30, 0, 30), new Vector3 (-2, 0, 3), new Vector3 (2, 0, 3), new Vector3 (0, 0, -2)),
			Balcony = Room ("Balcony", new Vector3 (60, 0, 30))
		};
		InteractivePointManager manager = Make ("Apartment", Vector3.zero).AddComponent<InteractivePointManager> ();
		manager.Apartment = apartment;

		GameObject player = Make ("Player", new Vector3 (10, 1.7f, -8));
		player.AddComponent<Camera> ();
		PlayerInteractionController hands = player.AddComponent<PlayerInteractionController> ();
		// The camera transform is the player object itself, so "look" moves the player and the
		// Hands child moves with it.
		hands.CameraTransform = player.transform;
		// Placed 0.3 below and 1 ahead of the player in world space, then kept in step as a child.
		hands.ItemAttachPoint = Make ("Hands", new Vector3 (10, 1.4f, -7), player.transform).transform;

		GUIObject Gui (string name) {
			GameObject gui = Make (name, Vector3.zero);
			return new GUIObject { Text = gui.AddComponent<GUIText> (), Background = gui.AddComponent<GUITexture> () };
		}
		PromptController prompts = Make ("Prompts", Vector3.zero).AddComponent<PromptController> ();
		prompts.PromptObject = Gui ("Prompt");
		prompts.SpouseDialogObject = Gui ("Wife says");
		prompts.InstructionObject = Gui ("Instruction");

		Item<HideableItem> ("Lipstick", new Vector3 (1, 0.8f, 3.5f));
		Item<HideableItem> ("Love Letter", new Vector3 (-1, 0.8f, 34));
		Item<ParamourItem> ("Paramour", new Vector3 (61, 1, 22)).bIsParamour = true;
		Spot ("Cabinet", new Vector3 (-4, 1, 1));
		Spot ("Hamper", new Vector3 (33, 1, 34));
		Spot ("Balcony Railing", new Vector3 (62, 1, 33));

		GameObject door = Make ("Door", new Vector3 (60, 1, 24));
		// An unparented marker at the door's spot, turned 90 degrees about y, given to the opener
		// as its target pose.
		Transform open = Make ("Door Open", new Vector3 (60, 1, 24)).transform;
		open.rotation = Quaternion.Euler (0, 90, 0);
		door.AddComponent<DoorOpener> ().OpenTarget = open;
		Door = door.transform;
		// Captured before any frame runs, as the zero point for Show's angle.
		DoorStart = Door.rotation;

		Vector3 start = new Vector3 (0, 0, -8);
		GameObject wife = Make ("Wife", start);
		wife.AddComponent<NavMeshAgent> ();
		wife.AddComponent<PathDirector> ();
		WifeVision vision = wife.AddComponent<WifeVision> ();
		// World (0, 1.6, -8), parented so it walks with the wife.
		vision.VisionRoot = Make ("Head", start + new Vector3 (0, 1.6f, 0), wife.transform).transform;

		GameObject babble = Make ("Babble", Vector3.zero);
		babble.AddComponent<TextMesh> ();
		babble.AddComponent<Renderer> ();
		babble.AddComponent<BabbleSpawn> ();
		// Takes the template out of the level so it gets no messages and is not rendered. Only its
		// Instantiate copies join the level.
		Engine.Prefab (babble);
		// Placed 2.2 above the wife's feet and parented, so babble starts from over her head as
		// she walks.
		BabbleSpawner spawner = Make ("Babble Spawner", start + new Vector3 (0, 2.2f, 0), wife.transform).AddComponent<BabbleSpawner> ();
		spawner.BabbleSpawnPrefab = babble;
		spawner.BabbleBank = new[] { "blah", "mm-hm", "yadda" };

		SpouseConversation talk = wife.AddComponent<SpouseConversation> ();
		talk.m_spouseAudioSource = wife.AddComponent<AudioSource> ();
		talk.m_story = new List<string> { "The flight was cancelled, so I drove.", "Traffic was awful the whole way.", "Anyway, I missed you." };
		// Adds one interruption for each value of the Room enum, each with two lines that name the
		// room.
		foreach (Room room in Enum.GetValues<Room> ()) {
			talk.m_interruptions.Add (new SpouseConversation.Interruption { m_room = room, m_possibleRoomInterruptions = { "Let me look in the " + room + ".", "What's in the " + room + "?" } });
		}
		// The lengths come through Clip. For example, 1.5 s becomes 66150 samples, which reads
		// back as 66150 / 44100 = 1.5.
		talk.m_storyClips = new List<AudioClip> { Clip ("story A", 1.5f), Clip ("story B", 2.25f), Clip ("story C", 3) };
		talk.m_interruptionClips = new List<AudioClip> { Clip ("hm", 0.75f), Clip ("oh", 1) };
		talk.m_angryResponse = Clip ("angry", 2);
		talk.m_targetStorySegmentLength = 4;

		// Added after her talk, so that a story begun by her director is timed from the next frame.
		WifeDirector director = wife.AddComponent<WifeDirector> ();
		director.InteractivePointManagerRef = manager;
		director.BabbleSpawnerRef = spawner;
	}

	/*
	 * A room with its entrance and its interactive points, placed relative to the entrance.
	 */
	static RoomData Room (string name, Vector3 entrance, params Vector3[] points) {
		Transform room = Make (name, entrance).transform;
		for (int index = 0; index < points.Length; index++) {
			// Points are named from 1, as in "Kitchen Point 1", and parented under the room
			// object.
			Make (name + " Point " + (index + 1), entrance + points[index], room).AddComponent<InteractivePoint> ();
		}
		// The entrance marker sits at the room's own position.
		return new RoomData { ParentObject = room, RoomEntrancePoint = Make (name + " Entrance", entrance, room).transform };
	}

	static T Item<T> (string name, Vector3 position) where T : HideableItem {
		GameObject item = Make (name, position);
		T hideable = item.AddComponent<T> ();
		hideable.ItemName = name;
		// The collider sits on a child on the ItemHideable layer, so a raycast masked to that
		// layer hits the hitbox and not the item object.
		GameObject hitbox = Make (name + " Hitbox", position, item.transform);
		hitbox.layer = LayerMask.NameToLayer ("ItemHideable");
		hitbox.AddComponent<SphereCollider> ();
		hitbox.AddComponent<HideableItemHitbox> ().HideableItemRef = hideable;
		return hideable;
	}

	static void Spot (string name, Vector3 position) {
		GameObject spot = Make (name, position);
		spot.AddComponent<SphereCollider> ();
		spot.AddComponent<HidingSpot> ().HidingSpotName = name;
	}

	static AudioClip Clip (string name, float seconds) {
		// Mono, 44100 samples per second. AudioClip's length is samples divided by frequency, so
		// 0.75 s gives 33075 samples and reads back exactly.
		return AudioClip.Create (name, (int)(seconds * 44100), 1, 44100, false);
	}
}
