// The host example: builds a scene, then runs its frames and takes the player's input as typed commands.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Host {
	public static void Main(string[] args){
		// The invariant culture makes "click 1.5 2" parse and the "0.00" positions in show print
		// with a dot, whatever the machine's locale.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		string scene = args.Length > 0 ? args [0] : "game";
		Console.WriteLine ("scene " + scene + "; commands: frames N, click X Y, touch X Y, press NAME, show, quit");
		load (scene);
		string line;
		// Input ends at end of stream or at "quit". Engine.Quit then sends OnApplicationQuit,
		// which lets UIControl save a game in progress.
		while ((line = Console.ReadLine ()) != null && line.Trim () != "quit") {
			command (line);
		}
		Engine.Quit ();
	}

	/// <summary>
	/// Builds the scene; then it loads as in Unity: its behaviours wake and start.
	/// </summary>
	public static void load(string scene){
		// The name must match a public static method of Scenes exactly, case included. An unknown
		// name gives null from GetMethod, so Invoke throws.
		typeof (Scenes).GetMethod (scene).Invoke (null, null);
		// One frame wakes and starts the new behaviours. It also runs physics and Update once.
		Engine.Frame ();
	}

	public static void command(string line){
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words.Length > 0 ? words [0] : "") {
		case "frames":
			// A missing count throws on words[1]. A count of zero or less runs no frame.
			for (int i = int.Parse (words [1]); i > 0; i--) {
				Engine.Frame ();
			}
			break;
		case "click":
			Input.Click (float.Parse (words [1]), float.Parse (words [2]));
			break;
		case "touch":
			Input.TouchScreen (float.Parse (words [1]), float.Parse (words [2]));
			break;
		case "press":
			// FindObjectsOfType returns only components active in the hierarchy, so a button under
			// a hidden panel can't be pressed. Each active button with that name fires.
			foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button> ()) {
				if (button.name == words [1]) {
					button.onClick.Invoke ();
				}
			}
			break;
		case "show":
			show ();
			break;
		default:
			Console.WriteLine ("unknown command: " + line);
			break;
		}
	}

	private static void show(){
		foreach (Component c in UnityEngine.Object.FindObjectsOfType<Component> ()) {
			// Text and TextMesh give their text. A SpriteRenderer gives "", so it prints without
			// quotes. Any other component gives null and prints only if it is a Button.
			string text = c is Text t ? t.text : c is TextMesh m ? m.text : c is SpriteRenderer ? "" : null;
			Color color = c is Graphic g ? g.color : c is TextMesh tm ? tm.color : c is SpriteRenderer s ? s.color : default;
			if (text != null) {
				text = text == "" ? "" : " \"" + text + "\"";
				Console.WriteLine ($"{c.name} at ({c.transform.position.x:0.00}, {c.transform.position.y:0.00}){text} colour {rgb (color.r)},{rgb (color.g)},{rgb (color.b)}");
			} else if (c is Button) {
				Console.WriteLine ("button " + c.name);
			}
		}
		GUI.drawn.ForEach (Console.WriteLine);
	}

	private static int rgb(float channel){
		// Out-of-range channels are clamped first. For example, 0.5 gives 127.5, which Math.Round
		// sends to the even 128.
		return (int)Math.Round (Math.Clamp (channel, 0, 1) * 255);
	}
}
