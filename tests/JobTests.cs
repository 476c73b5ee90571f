/*
 * One test a job of shared/JOBS.md, each played through the example's levels and commands.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class JobTests
{
	/*
	 * Starts the example with a fixed seed; what it prints is kept in Printed.
	 */
	protected readonly StringWriter Printed = new StringWriter ();

	public JobTests () {
		Console.SetOut (Printed);
		Game.Start (7);
	}

	protected static void Play (params string[] commands) {
		foreach (string command in commands) {
			Game.Run (command);
		}
	}

	protected static GUIText Text (string name) {
		return GameObject.Find (name).GetComponent<GUIText> ();
	}

	[Fact]
	public void IntroShowsThePromptsInTurnThenLoadsTheApartment () {
		Assert.StartsWith ("You've been cheating", Text ("Intro").text);
		Play ("click");
		Assert.True (Screen.lockCursor);
		Assert.StartsWith ("Use WASD", Text ("Intro").text);
		Play ("click");
		Assert.StartsWith ("Hide everything", Text ("Intro").text);
		Assert.Equal (0, Application.loadedLevel);
		Play ("click");
		Assert.Equal (2, Application.loadedLevel);
		Assert.Contains ("level 2", Printed.ToString ());
	}
}
