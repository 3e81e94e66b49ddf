/*
 * Runs the game from a console, with no game logic of its own. Main starts the MainMenu scene,
 * then reads lines until input ends or "quit", running each line as a command and saving
 * PlayerPrefs at the end. Command runs its input inside one Engine.Step. Input sends the words to
 * click, type, pause or show. Find and Resolve turn a slash path into an active object and print a
 * message instead of throwing when it is missing.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part in a console: loads MainMenu, steps frames of 1/60 s and takes a player's
/// taps as typed commands. It holds none of the game's logic.
/// </summary>
public static class Host
{
	public static void Main()
	{
		Console.OutputEncoding = Encoding.UTF8;
		Start();
		string command;
		while ((command = Console.ReadLine()) != null && command.Trim() != "quit")
			Command(command);
		PlayerPrefs.Save();
	}

	/// <summary>As the engine starts the first scene: MainMenu, build index 0.</summary>
	public static void Start()
	{
		Scenes.Register();
		UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
		Engine.Step();
	}

	/// <summary>Runs one command inside the next frame, as the player's input comes in a frame.</summary>
	public static void Command(string command)
	{
		// At most three parts, so typed text keeps its spaces: "type A/B hi there" gives ["type",
		// "A/B", "hi there"].
		string[] words = command.Trim().Split(new[] { ' ' }, 3);
		Engine.Step(() => Input(words));
		float seconds;
		// The frame above counts as the first of the wait: "wait 0.5" rounds to 30 frames, and the
		// loop adds 29 more.
		if (words[0] == "wait" && words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
			for (int frame = (int)Math.Round(seconds * 60); frame > 1; frame--) Engine.Step();
	}

	static void Input(string[] words)
	{
		switch (words[0])
		{
			case "click":
				Button button = Find<Button>(words, "click");
				// A button that is not interactable only prints a message; its onClick never runs.
				if (button != null && !button.interactable) Console.WriteLine("click: " + words[1] + " is not interactable");
				else if (button != null) button.onClick.Invoke();
				break;
			case "type":
				Text text = Find<Text>(words, "type");
				if (text != null) text.text = words.Length > 2 ? words[2] : string.Empty;
				break;
			case "pause":
				// Going to the background and coming back both happen within one frame.
				Engine.OnApplicationPause(true);
				Engine.OnApplicationPause(false);
				break;
			case "show":
				if (words.Length > 1) { GameObject root = Resolve(words[1]); if (root != null) Show(root, 0); else Console.WriteLine("show: no active object at " + words[1]); }
				else foreach (GameObject root in Engine.Roots()) Show(root, 0);
				break;
			case "wait":
			case "":
				break;
			default:
				Console.WriteLine("commands: click PATH, type PATH TEXT, wait SECONDS, pause, show [PATH], quit");
				break;
		}
	}

	static T Find<T>(string[] words, string command) where T : Component
	{
		GameObject go = words.Length > 1 ? Resolve(words[1]) : null;
		T component = go != null ? go.GetComponent<T>() : null;
		// The reason is printed, and null is returned, so the caller does nothing.
		if (go == null) Console.WriteLine(command + ": no active object at " + (words.Length > 1 ? words[1] : "(none)"));
		else if (component == null) Console.WriteLine(command + ": " + words[1] + " has no " + typeof(T).Name);
		return component;
	}

	/// <summary>GameObject.Find's rules, where a segment #N stands for the N-th child.</summary>
	public static GameObject Resolve(string path)
	{
		string[] parts = path.Split('/');
		GameObject go = GameObject.Find(parts[0]);
		for (int i = 1; i < parts.Length && go != null; i++)
		{
			int index;
			// Only "#" plus an integer picks a child by index. An index past the last child gives
			// null. A segment such as "#x" is looked up as a name.
			Transform child = parts[i].StartsWith("#") && int.TryParse(parts[i].Substring(1), out index)
				? (index < go.transform.childCount ? go.transform.GetChild(index) : null) : go.transform.FindChild(parts[i]);
			go = child != null ? child.gameObject : null;
		}
		// An object that is found but inactive in the hierarchy counts as missing.
		return go != null && go.activeInHierarchy ? go : null;
	}

	static void Show(GameObject go, int depth)
	{
		// Components whose Describe returns null are left out of the line.
		string seen = string.Join(" | ", go.GetComponents().Select(c => c.Describe()).Where(d => d != null));
		Console.WriteLine(new string(' ', depth * 2) + go.name + (seen.Length > 0 ? ": " + seen : string.Empty));
		foreach (Transform child in go.transform)
			if (child.gameObject.activeSelf) Show(child.gameObject, depth + 1);
	}
}
