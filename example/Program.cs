// The start: does Unity's part for the game. It loads the start scene, runs the frames and turns
// typed lines into clicks, messages, text input and drags, printing what each line changed.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	/// <summary>
	/// One step of simulated time, about 0.0167 seconds.
	/// </summary>
	const float FrameTime = 1f / 60f;

	public static void Main()
	{
		// Saved preferences go to a JSON file in the working directory, so runs from the same
		// folder share progress.
		PlayerPrefs.path = System.IO.Path.Combine(Directory.GetCurrentDirectory(), "PlayerPrefs.json");
		GameScene.Register();
		SceneManager.LoadScene("Start");
		// Runs a few frames so the Start scene can hand over to the Game scene before the first
		// prompt.
		Wait(0.1f);
		Console.WriteLine("Game started. Commands: click PATH, call PATH METHOD [ARG], type PATH TEXT, drag DX, wait SECONDS, pause, resume, show, quit");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// The split keeps at most four words, so everything after the third word stays
			// together. This lets "type PATH TEXT" and a call argument keep their spaces.
			var words = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			if (words[0] == "quit") break;
			// Labels are captured before and after the command plus one frame. The loops below
			// then print every label that is new or changed, and every label that vanished as
			// "(hidden)".
			var before = Labels();
			try
			{
				Console.WriteLine(Run(words));
			}
			catch (Exception e)
			{
				Console.WriteLine("Cannot do that: " + e.Message);
			}
			// One frame runs even after a failed command, so the world keeps moving.
			Engine.Step(FrameTime);
			var after = Labels();
			foreach (var label in after.Where(l => !before.TryGetValue(l.Key, out var text) || text != l.Value))
				Console.WriteLine("  " + label.Key + ": " + label.Value);
			foreach (var label in before.Keys.Where(k => !after.ContainsKey(k)))
				Console.WriteLine("  " + label + " (hidden)");
		}
		// Reached on quit or at the end of input.
		Engine.Broadcast("OnApplicationQuit");
	}

	static string Run(string[] w)
	{
		switch (w[0])
		{
			case "click":
				var clicked = Find(w[1]);
				// A click is refused on hidden objects, on disabled colliders and on buttons that
				// are not enabled.
				if (!clicked.activeInHierarchy) return w[1] + " is not shown";
				var collider = clicked.GetComponent<Collider>();
				var button = clicked.GetComponent<UIButton>();
				if ((collider != null && !collider.enabled) || (button != null && !button.isEnabled)) return w[1] + " cannot be clicked";
				clicked.SendMessage("OnClick");
				return "Clicked " + w[1];
			case "call":
				var target = Find(w[1]);
				// SetActive is handled directly because it is a GameObject method and cannot be
				// reached through SendMessage.
				if (w[2] == "SetActive") target.SetActive(bool.Parse(w[3]));
				else target.SendMessage(w[2], w.Length > 3 ? Argument(w[3]) : null);
				return "Called " + w[2] + " on " + w[1];
			case "type":
				var input = Find(w[1]).GetComponent<UIInput>();
				input.value = string.Join(" ", w.Skip(2));
				input.UpdateLabel();
				return "Typed into " + w[1];
			case "drag":
				Input.Set(true, float.Parse(w[1]));
				return "Dragged by " + w[1];
			case "wait":
				Wait(float.Parse(w[1]));
				return "Waited " + w[1] + " s";
			case "pause":
			case "resume":
				Engine.Broadcast("OnApplicationPause", w[0] == "pause");
				return w[0] == "pause" ? "Paused" : "Resumed";
			case "show":
				return Show();
			default:
				return "Unknown command: " + w[0];
		}
	}

	static GameObject Find(string path)
	{
		var go = Engine.Find(path);
		if (go == null) throw new ArgumentException("no object at " + path);
		return go;
	}

	static object Argument(string text)
	{
		// Integers are tried first, then booleans, so "5" becomes 5, "true" becomes true, and
		// anything else is passed on as text.
		if (int.TryParse(text, out int i)) return i;
		if (bool.TryParse(text, out bool b)) return b;
		return text;
	}

	/// <summary>Runs frames in real time.</summary>
	static void Wait(float seconds)
	{
		// Steps frames until the simulated time reaches the requested seconds, then sleeps for
		// however far simulation runs ahead of the real clock. A wait of 1 runs 60 frames in about
		// one second; frames that fall behind run without sleeping until they catch up.
		var clock = Stopwatch.StartNew();
		for (int frame = 1; frame * FrameTime <= seconds; frame++)
		{
			Engine.Step(FrameTime);
			int ahead = (int)(frame * FrameTime * 1000 - clock.ElapsedMilliseconds);
			if (ahead > 0) Thread.Sleep(ahead);
		}
	}

	static string Path(GameObject go)
	{
		// Joins the names from the root down, for example UI/Shop/Title, and these paths serve as
		// the keys in Labels.
		return go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;
	}

	static Dictionary<string, string> Labels()
	{
		var labels = new Dictionary<string, string>();
		// A later label with the same path overwrites an earlier one in the dictionary.
		foreach (var label in UnityEngine.Object.FindObjectsOfType<UILabel>()) labels[Path(label.gameObject)] = label.text;
		return labels;
	}

	/// <summary>
	/// Tries drags of +d and then -d for d = 1, 2, and so on. Each try turns the tower, tests for a
	/// part under the ball, and turns it back, so the tower ends where it started. Positive drags
	/// win ties, and 0 means no gap was found.
	/// </summary>
	static int NearestGap(HelixBlock block)
	{
		var rotate = HelixGame.Instance.rotateObject;
		for (int d = 1; d < 360; d++)
			foreach (int dx in new[] { d, -d })
			{
				float angle = -dx * HelixGame.Instance.rotateSpeed;
				rotate.Rotate(Vector3.up, angle);
				bool gap = HelixBall.Instance.GetPartUnderBall(block) == null;
				rotate.Rotate(Vector3.up, -angle);
				if (gap) return dx;
			}
		return 0;
	}

	/// <summary>The screen: every shown label, and the ball over the next standing block.</summary>
	static string Show()
	{
		var lines = Labels().Select(l => l.Key + ": " + l.Value).ToList();
		var ball = HelixBall.Instance;
		if (ball != null && BlockGenerator.Instance != null)
		{
			var blocks = BlockGenerator.Instance.blocks.Where(b => b != null && !b.isThrow).ToList();
			// BlockGenerator places block i at -i times blockDistance, so the first block in list
			// order that lies below the ball is the nearest one.
			var next = blocks.FirstOrDefault(b => b.transform.position.y < ball.transform.position.y);
			var part = next != null ? ball.GetPartUnderBall(next) : null;
			lines.Add("Ball height " + ball.transform.position.y.ToString("0.00") + ", " + blocks.Count + " blocks left, under the ball: "
				+ (next == null ? "nothing" : next.isLast ? "the last block" : part == null ? "a gap" : part.isDeath ? "a death part" : "a basic part"));
			if (next != null && part != null) lines.Add("The nearest gap is a drag of " + NearestGap(next) + " away");
		}
		return string.Join(Environment.NewLine, lines);
	}
}
