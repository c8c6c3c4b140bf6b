using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/* Each test starts the player afresh on a scene and types its commands */
public abstract class GameTest {

	protected GameTest()
	{
		Console.SetError(TextWriter.Null);
	}

	protected static void play(string scene, params string[] commands)
	{
		Player.start(scene);
		run(commands);
	}

	protected static void run(params string[] commands)
	{
		foreach(string command in commands)
			Assert.Equal("", Player.run(command));
	}

	protected static T get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
	protected static string text(string name) { return get<Text>(name).text; }
	protected static bool loaded(string scene) { return SceneManager.GetSceneByName(scene).isLoaded; }
	protected static GameObject[] dice() { return GameObject.FindGameObjectsWithTag("dice"); }

	protected static void near(Vector3 expected, Vector3 actual) { Assert.True((expected - actual).magnitude < 0.001f, $"expected {expected}, got {actual}"); }
}
