using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// The host's part: loads the first scene, runs the frame loop on the engine stand-in's clock and
/// turns a player's typed commands into input.
/// </summary>
public static class Program
{
	static void Main()
	{
		Start();
		Console.WriteLine("Commands: wait S, key K, hold S, drag X1 Y1 X2 Y2, click NAME, type NAME TEXT, show, quit");
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			if (words[0] == "quit")
				break;
			string error = Run(words);
			Console.Write(error == null ? "" : error + "\n");
		}
	}

	public static void Start()
	{
		Scenes.Register();
		SceneManager.LoadScene(0);
		Engine.Frame();
	}

	// One command; returns what was wrong with it, or null.
	static string Run(string[] words)
	{
		try
		{
			switch (words[0])
			{
			case "wait":
				Engine.Run(Number(words[1]));
				return null;
			case "key":
				Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
				return null;
			case "hold":
				Hold(Number(words[1]));
				return null;
			case "drag":
				Drag(Number(words[1]), Number(words[2]), Number(words[3]), Number(words[4]));
				return null;
			case "click":
				return Click(words[1]) ? null : "no button or link named " + words[1];
			case "type":
				return Type(words[1], string.Join(" ", words.Skip(2))) ? null : "no input field named " + words[1];
			case "show":
				Console.Write(Show());
				return null;
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
		{
			return "bad arguments: " + string.Join(" ", words);
		}
		return "unknown command: " + words[0];
	}

	static float Number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	public static void Key(KeyCode key)
	{
		Engine.PressKey(key);
		Engine.Frame();
	}

	// A touch held for that long, then let go.
	public static void Hold(float seconds)
	{
		Engine.SetTouch(TouchPhase.Began);
		Engine.Frame();
		Engine.SetTouch(TouchPhase.Stationary);
		Engine.Run(seconds);
		Engine.SetTouch(TouchPhase.Ended);
		Engine.Frame();
		Engine.ClearTouch();
	}

	// The play area's pointer down, drag and up, wired to the ball as the scene's event trigger is.
	public static void Drag(float x1, float y1, float x2, float y2)
	{
		Engine.MousePosition = new Vector3(x1, y1, 0);
		PlayerController._instance.MouseClicked();
		Engine.Frame();
		for (int step = 1; step <= 5; step++)
		{
			Engine.MousePosition = Vector3.Lerp(new Vector3(x1, y1, 0), new Vector3(x2, y2, 0), step / 5f);
			PlayerController._instance.MouseDragged();
			Engine.Frame();
		}
		PlayerController._instance.ReleaseMouse();
		Engine.Frame();
	}

	// Taps the active, interactable button of that name, or the text link of that name.
	public static bool Click(string name)
	{
		Button button = Active<Button>().FirstOrDefault(b => b.name == name && b.interactable && b.enabled);
		if (button != null)
		{
			button.onClick.Invoke();
		}
		else
		{
			TextPic link = Active<TextPic>().FirstOrDefault(t => t.text.Contains("href=" + name + ">"));
			if (link == null)
				return false;
			link.onHrefClick.Invoke(name);
		}
		Engine.Frame();
		return true;
	}

	public static bool Type(string name, string text)
	{
		InputField field = Active<InputField>().FirstOrDefault(f => f.name == name);
		if (field == null)
			return false;
		field.text = text;
		field.onEndEdit.Invoke(text);
		Engine.Frame();
		return true;
	}

	static IEnumerable<T> Active<T>() where T : Component
	{
		return UnityEngine.Object.FindObjectsOfType<T>().Where(c => c.gameObject.activeInHierarchy);
	}

	// What the player would see and hear since the last show.
	public static string Show()
	{
		StringBuilder text = new StringBuilder();
		text.AppendLine("scene: " + SceneManager.GetActiveScene().name);
		foreach (Text label in Active<Text>().Where(t => t.enabled && t.canvasAlpha > 0 && t.text != ""))
		{
			text.AppendLine(label.name + ": " + label.text);
		}
		text.AppendLine("buttons: " + string.Join(", ", Active<Button>().Where(b => b.interactable && b.enabled).Select(b => b.name)));
		if (SceneManager.GetActiveScene().name == "GAMEPLAY" && PlayerController._instance != null)
		{
			int rivals = DotSpawner._instance._spawnedPos.Count(go => go != null && go.CompareTag("enemy"));
			text.AppendLine(string.Format(CultureInfo.InvariantCulture, "ball: score {0}, size {1:0.00}, place {2}; board: {3} dots, {4} crystals, {5} rivals",
				ScoreManager._instance._GetCurrentScore(), PlayerController._instance.transform.localScale.x, ScoreBoard._instance.playerPosition,
				DotSpawner._instance._DotCount(), DotSpawner._instance._CrystalCount(), rivals));
		}
		// A run of the same record is printed once with its count.
		for (int i = 0, run; i < Engine.Records.Count; i += run)
		{
			for (run = 1; i + run < Engine.Records.Count && Engine.Records[i + run] == Engine.Records[i]; run++) ;
			text.AppendLine(Engine.Records[i] + (run > 1 ? " (x" + run + ")" : ""));
		}
		Engine.Records.Clear();
		return text.ToString();
	}
}
