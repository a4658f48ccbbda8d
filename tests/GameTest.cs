using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from clean prefs and the game scene as the start loads it: the start scene,
/// whose LoadGameOnStart loads "Game", then one frame so that every Start has run.
/// </summary>
public abstract class GameTest
{
	protected const float Frame = 1f / 60f;

	protected GameTest()
	{
		Engine.Reset();
		PlayerPrefs.path = null;
		PlayerPrefs.DeleteAll();
		UIItemSlot.draggedItem = null;
		UnityEngine.Random.InitState(1);
		GameScene.Register();
		SceneManager.LoadScene("Start");
		Engine.Step(Frame);
		Engine.Step(Frame);
		Engine.Step(Frame);
	}

	protected static GameObject Find(string path) { return Engine.Find(path); }

	protected static T Find<T>(string path) { return Engine.Find(path).GetComponent<T>(); }

	protected static void Click(string path) { Engine.Find(path).SendMessage("OnClick"); }

	protected static void Call(string path, string method) { Engine.Find(path).SendMessage(method); }

	/// <summary>What the action prints: logs and the sounds played.</summary>
	protected static string Output(Action action)
	{
		var old = Console.Out;
		var writer = new StringWriter();
		Console.SetOut(writer);
		try { action(); }
		finally { Console.SetOut(old); }
		return writer.ToString();
	}

	protected static void Run(float seconds)
	{
		for (float t = 0; t < seconds; t += Frame) Engine.Step(Frame);
	}
}
