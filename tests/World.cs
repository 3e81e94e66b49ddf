using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The engine stand-in is one world: each test launches the game afresh through the host, as a
/// player starts it, and reads what a player would see.
/// </summary>
public abstract class World : IDisposable
{
	protected StringWriter log = new StringWriter();

	/// <summary>The game's static fields as a new process has them.</summary>
	static readonly List<KeyValuePair<FieldInfo, object>> statics = typeof(GlobalVariables).Assembly.GetTypes()
		.Where(t => (t.Namespace == null || t.Namespace == "Anima2D") && !t.ContainsGenericParameters && !t.Name.Contains("<"))
		.SelectMany(t => { RuntimeHelpers.RunClassConstructor(t.TypeHandle); return t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic); })
		.Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => new KeyValuePair<FieldInfo, object>(f, f.GetValue(null))).ToList();

	protected World()
	{
		Environment.SetEnvironmentVariable("GAME_SAVE_PATH", Path.Combine(Path.GetTempPath(), "story-tests", Guid.NewGuid().ToString("N")));
		Console.SetOut(log);
	}

	/// <summary>Starts the program as a new process would: no object and no static state survives.</summary>
	protected void Launch()
	{
		Engine.Reset();
		foreach (KeyValuePair<FieldInfo, object> field in statics) field.Key.SetValue(null, field.Value);
		Host.Start();
	}

	protected void Do(params string[] commands)
	{
		foreach (string command in commands) Host.Command(command);
	}

	/// <summary>A new player: English, a name, then the chapter list.</summary>
	protected void NewPlayer(string name = "Mia")
	{
		Launch();
		Do("click Canvas/StartLanguage/_usa", "type Canvas/InsertName/InputField/Text " + name, "click Canvas/InsertName/OK");
	}

	protected void OpenChapter(string chapter)
	{
		Do("click Canvas/MainMenu/Play", "wait 0.5");
		ClickEntry(chapter);
		Do("wait 1");
	}

	/// <summary>Clicks a chapter entry of the open chapter list, found by its chapter.</summary>
	protected void ClickEntry(string chapter)
	{
		Transform entry = Find("Canvas/Chapters/ChapterScroll/Scroll").transform.Cast<Transform>()
			.First(t => t.GetComponent<ScrolItemChapter>() != null && t.GetComponent<ScrolItemChapter>().data.name == chapter);
		Do("click Canvas/Chapters/ChapterScroll/Scroll/#" + entry.GetSiblingIndex());
	}

	/// <summary>Waits for the line to be typed, then goes on.</summary>
	protected void Next(int times = 1)
	{
		for (int i = 0; i < times; i++) Do("wait 3", "click Canvas/Panel/ButtonNext");
	}

	protected GameObject Find(string path) { return Host.Resolve(path); }

	protected Text FindTextBox()
	{
		return ((TextBox)UnityEngine.Object.FindObjectOfType(typeof(TextBox))).transform.FindChild("Text").GetComponent<Text>();
	}

	protected string Speaker() { return ((TextBox)UnityEngine.Object.FindObjectOfType(typeof(TextBox))).transform.parent.parent.parent.name; }

	protected string Log() { return log.ToString(); }

	public void Dispose()
	{
		Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
		int exception = log.ToString().IndexOf("EXCEPTION");
		Assert.True(exception < 0, exception < 0 ? null : log.ToString().Substring(exception, Math.Min(1500, log.ToString().Length - exception)));
	}
}
