using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's stand-in is static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example's scenes afresh and plays typed commands, as the example does.</summary>
public abstract class Play
{
	readonly StringWriter output = new StringWriter();

	protected Play()
	{
		Host.Reset();
		Console.SetOut(output);
		Scenes.Register();
		Host.Load(0);
	}

	protected static void Run(params string[] lines) => Array.ForEach(lines, Program.Run);

	protected static void InLevel() => Run("press Play", "press Level1", "wait 1");

	protected static void Shoot(string name, int times)
	{
		for (int i = 0; i < times; i++) Run("aim " + name, "click", "wait 0.6");
	}

	/// <summary>How many times the sound was printed.</summary>
	protected int Heard(string sound) => output.ToString().Split('\n').Count(line => line == "sound: " + sound);

	protected static GameObject Find(string name) => GameObject.Find(name);

	protected static Text Health => Find("Health").GetComponent<Text>();

	protected static void SetHealth(int health) => Host.Set(Find("PlayerPrefab").GetComponent<Player>(), "health", health);

	protected static int Saved => PlayerPrefs.GetInt(Menu.levelSaveKey, 0);
}
