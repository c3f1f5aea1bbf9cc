using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Loads a scene as the host does, with a fixed seed, PlayerPrefs in a temporary file and the game
/// manager as a new run of the program finds it; then takes the host's typed commands.
/// </summary>
static class Play {
	public static void load(string scene = "game", int seed = 1){
		Environment.SetEnvironmentVariable ("PLAYERPREFS", Path.Combine (Path.GetTempPath (), "Game.Tests.PlayerPrefs.txt"));
		PlayerPrefs.DeleteAll ();
		GameMgr.inst ().canSave = false;
		UnityEngine.Random.InitState (seed);
		Host.load (scene);
	}

	public static Block[] newGame(int seed = 1){
		load ("game", seed);
		run ("press startBtn");
		return all<Block> ();
	}

	public static void run(params string[] commands){
		Array.ForEach (commands, Host.command);
	}

	public static void until(Func<bool> condition, int maxFrames = 3000){
		for (int i = 0; !condition (); i++) {
			Assert.True (i < maxFrames, "not reached in " + maxFrames + " frames");
			Engine.Frame ();
		}
	}

	public static T[] all<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T> ();

	public static string text(string name) => all<Text> ().Single (t => t.name == name).text;

	public static bool shown(string name) => all<Transform> ().Any (t => t.name == name);

	public static string number(Block block) => block.transform.Cast<Transform> ().Single ().Find ("text").GetComponent<TextMesh> ().text;
}
