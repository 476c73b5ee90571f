/*
 * The rules that the jobs rest on, played in the example's apartment.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Checks single rules with values just inside and just outside their limits, starting from
/// GameTest's fresh game and apartment. Sees moves the lipstick relative to the wife's Head and
/// reads WifeVision.FoundItem after one frame. The arrival check switches off the director and the
/// agent, so that only PathDirector judges her position and speed.
/// </summary>
public class RuleTests : GameTest
{
	/*
	 * Puts the lipstick ahead of her eyes, turned by degrees and at a height that does not count.
	 */
	static bool Sees (float distance, float degrees) {
		Transform eyes = GameObject.Find ("Head").transform;
		// Turns a forward offset about the head's up axis: 0 degrees is straight ahead and
		// positive degrees turn toward the head's right.
		Vector3 way = eyes.TransformDirection (new Vector3 (Mathf.Sin (degrees * Mathf.Deg2Rad), 0, Mathf.Cos (degrees * Mathf.Deg2Rad)));
		GameObject.Find ("Lipstick").transform.position = eyes.position + way * distance + new Vector3 (0, -1.5f, 0);
		Engine.Frame (Game.Step);
		return GameObject.Find ("Wife").GetComponent<WifeVision> ().FoundItem;
	}

	[Fact]
	public void SheSeesWithinHerAngleAndDistanceOnly () {
		Apartment ();
		// The sight limits lie between 4.9 and 5.1 units of distance and between 22 and 23 degrees
		// to either side.
		Assert.False (Sees (5.1f, 0));
		Assert.False (Sees (3, 23));
		Assert.False (Sees (3, -23));
		Assert.True (Sees (4.9f, 22));
	}

	[Fact]
	public void SheArrivesOnlyWhenNearAndSlow () {
		WifeDirector wife = Apartment ();
		wife.enabled = false;
		wife.GetComponent<NavMeshAgent> ().enabled = false;
		PathDirector path = wife.GetComponent<PathDirector> ();
		path.SetNewDestinationPoint (Vector3.zero);
		bool Arrived (float away, float speed) {
			// Her position one frame's travel farther out, followed by the position at away, makes
			// her last move match speed.
			wife.transform.position = new Vector3 (away + speed * Game.Step, 0, 0);
			Engine.Frame (Game.Step);
			wife.transform.position = new Vector3 (away, 0, 0);
			Engine.Frame (Game.Step);
			return path.HasArrivedAtDestination ();
		}
		// Arrival needs both conditions: a distance limit between 0.9 and 1.1, and a speed limit
		// between 0.4 and 0.6.
		Assert.False (Arrived (0.9f, 0.6f));
		Assert.False (Arrived (1.1f, 0.4f));
		Assert.True (Arrived (0.9f, 0.4f));
	}

	[Fact]
	public void PromptsTakeTurnsByPriority () {
		Apartment ();
		PromptController.GPromptController.AddTimedMessage ("Timed", 1);
		Play ("wait 0.9");
		Assert.Equal ("Timed", Shown ("Prompt"));
		Play ("wait 0.2");
		Assert.Null (Shown ("Prompt"));
		Play ("look Lipstick");
		Assert.Equal ("Lipstick", Shown ("Prompt"));
		PromptController.GPromptController.AddTimedMessage ("Timed", 1);
		Play ("look Lipstick");
		// A timed message outranks the aimed item's name.
		Assert.Equal ("Timed", Shown ("Prompt"));
		Play ("click");
		// After the pickup, the hide prompt shows even though the timed message has not run out.
		Assert.Equal ("Hide the Lipstick", Shown ("Prompt"));
		Play ("wait 3");
		Assert.Equal (WifeDirector.WifeState.FoundItem, WifeDirector.GWifeDirector.GetCurrentState ());
		// Once she finds the held lipstick, the retry prompt takes over.
		Assert.Equal ("Click to try again.", Shown ("Prompt"));
	}
}
