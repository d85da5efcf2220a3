// The host's part, which the Unity engine plays in the game: loads scene 0, then turns typed commands
// into frames, key presses, clicks and movement, one command a line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Printed for an unknown command and for one whose argument fails its check, such as "wait
	/// soon", or "press" on an object with no Button.
	/// </summary>
	const string usage = "commands: wait SECONDS | key Escape | key Space | click | press NAME | aim NAME | walk NAME | look";

	public static void Main()
	{
		Scenes.Register();
		Host.Load(0);
		string line;
		while (!Host.Quitted && (line = Console.ReadLine()) != null)
		{
			Run(line);
		}
	}

	public static void Run(string line)
	{
		// A line splits into at most two parts, so "press Main Menu" looks up the whole name "Main
		// Menu"; a line with no argument gets an empty name.
		string[] words = line.Trim().Split(' ', 2);
		string name = words.Length > 1 ? words[1] : "";
		GameObject target = GameObject.Find(name);
		Transform player = Player.playerTransform;
		switch (words[0])
		{
			// At 60 frames a second, "wait 0.5" runs 30 frames and "wait 0" runs none; the
			// invariant culture makes "." the decimal point on any locale.
			case "wait" when float.TryParse(name, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
				for (int frame = 0; frame < seconds * 60 && !Host.Quitted; frame++) Host.Frame();
				break;
			case "key" when Enum.TryParse(name, out KeyCode key):
				Host.Press(key);
				break;
			case "click":
				// This only queues the button for the next frame, so nothing reacts until a wait
				// runs frames.
				Host.Click();
				break;
			case "press" when target?.GetComponent<Button>() is Button button:
				// Calls the handler at once, outside any frame, and only if the button is active
				// in the hierarchy and interactable.
				Host.Click(button);
				break;
			case "aim" when target != null && player != null:
				Vector3 point = target.transform.position;
				// The body turns only about the vertical: with the player at (0, 1, 0) and the
				// target at (4, 3, 4), it faces (4, 1, 4), while the camera tilts to the exact
				// point.
				player.LookAt(new Vector3(point.x, player.position.y, point.z));
				Camera.main.transform.LookAt(point);
				break;
			case "walk" when target != null && player != null:
				player.position = target.transform.position;
				break;
			case "look":
				Look();
				break;
			default:
				Console.WriteLine(usage);
				break;
		}
	}

	/// <summary>Prints each active object with what it shows, then the scene, time scale and cursor.</summary>
	static void Look()
	{
		foreach (GameObject shown in Host.Objects)
		{
			string line = shown.name + " " + shown.transform.position;
			foreach (Graphic graphic in shown.GetComponents<Graphic>())
			{
				line += $" {graphic.GetType().Name} {graphic.color}" + (graphic is Text text ? $" \"{text.text}\"" : "");
			}
			if (shown.GetComponent<Button>() is Button button) line += " interactable " + button.interactable;
			if (shown.GetComponent<Renderer>() is Renderer renderer)
			{
				Material material = renderer.material;
				line += $" material {material.color} queue {material.renderQueue}" + string.Concat(material.values.Select(v => $" {v.Key} {v.Value}"));
			}
			// Only disabled behaviours are listed.
			foreach (Behaviour script in shown.GetComponents<Behaviour>().Where(b => !b.enabled))
			{
				line += " disabled " + script.GetType().Name;
			}
			Console.WriteLine(line);
		}
		Console.WriteLine($"scene {Application.loadedLevel}, time scale {Time.timeScale}, cursor {(Cursor.visible ? "shown" : "hidden")}");
	}
}
