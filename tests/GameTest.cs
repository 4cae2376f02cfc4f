using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the player program does, on saved progress of its own and seeded random
/// numbers; Restart emulates a new process on the same saved progress.
/// </summary>
public abstract class GameTest : IDisposable
{
	readonly string prefs = Path.GetTempFileName();

	protected GameTest()
	{
		File.Delete(prefs);
		Restart();
	}

	public void Dispose()
	{
		File.Delete(prefs);
	}

	protected void Restart(Action beforeStart = null)
	{
		ResetStatics();
		PlayerPrefs.path = prefs;
		beforeStart?.Invoke();
		UnityEngine.Random.InitState(7);
		Program.Start();
		Engine.Run(3);
		Assert.Equal("HOME", Scene);
	}

	// Every static field of the engine, the stand-ins, the game and the start back to its first value.
	static unsafe void ResetStatics()
	{
		Type[] types = new[] { typeof(Engine), typeof(iTween), typeof(GameManager), typeof(Scenes) }
			.SelectMany(a => a.Assembly.GetTypes())
			.SelectMany(t => new[] { t, t.BaseType })
			.Where(t => t != null && !t.ContainsGenericParameters && t.Assembly != typeof(object).Assembly)
			.Distinct().ToArray();
		foreach (Type type in types)
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!field.IsLiteral && !field.IsInitOnly)
					field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
			}
		}
		foreach (Type type in types.Where(t => t.TypeInitializer != null))
		{
			((delegate*<void>)type.TypeInitializer.MethodHandle.GetFunctionPointer())();
		}
	}

	protected static string Scene => SceneManager.GetActiveScene().name;

	protected static void Wait(float seconds) => Engine.Run(seconds);

	protected static void Click(string name) => Assert.True(Program.Click(name), "no button " + name);

	// Plays until the scene is loaded and faded in.
	protected static void ClickAndLoad(string button, string scene)
	{
		Click(button);
		Wait(1);
		Assert.Equal(scene, Scene);
	}

	protected static bool Recorded(string record) => Engine.Records.Contains(record);

	protected static T Find<T>(string name) where T : Component
	{
		return UnityEngine.Object.FindObjectsOfType<T>().First(c => c.name == name);
	}
}
