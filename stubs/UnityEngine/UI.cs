/* -------------------------------------------------------------------*
 * UI.cs : plain stand-in for Unity's UI and scene management, not Unity
 * itself. The player's builder makes a scene's objects; onValueChanged
 * is the call the scene wires to a slider or toggle.
 * -------------------------------------------------------------------*/
using System;
using System.Collections.Generic;

namespace UnityEngine {

public class CanvasRenderer {

	private float alpha = 1;

	public void SetAlpha(float value) { alpha = value; }
	public float GetAlpha() { return alpha; }
}
}

namespace UnityEngine.UI {

public class Text : Behaviour {
	public string text;
}

public class Slider : Behaviour {
	public float value;
	public Action onValueChanged;
}

public class Toggle : Behaviour {
	public bool isOn;
	public Action onValueChanged;
}

public class Image : Behaviour {

	public CanvasRenderer canvasRenderer { get; } = new CanvasRenderer();
	private float from, to;
	private int frames, done;

	/* Moves the alpha evenly over the frames of duration, ending exactly on alpha */
	public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
	{
		from = canvasRenderer.GetAlpha();
		to = alpha;
		frames = Math.Max(1, (int) Math.Round(duration / Time.deltaTime));
		done = 0;
	}

	internal override void tick()
	{
		if(done < frames)
		{
			done++;
			canvasRenderer.SetAlpha(done == frames ? to : from + (to - from) * done / frames);
		}
	}
}
}

namespace UnityEngine.SceneManagement {

public enum LoadSceneMode { Single, Additive }

public class Scene {

	public string name;
	public readonly List<GameObject> roots = new List<GameObject>();

	public bool isLoaded { get { return SceneManager.scenes.Contains(this); } }
}

public static class SceneManager {

	/* The player's builder: makes the objects of the scene of that name */
	public static Action<Scene> build;
	internal static readonly List<Scene> scenes = new List<Scene>();
	internal static readonly List<(string name, LoadSceneMode mode)> pending = new List<(string, LoadSceneMode)>();

	/* Takes effect at the end of the frame */
	public static void LoadScene(string name, LoadSceneMode mode = LoadSceneMode.Single) { pending.Add((name, mode)); }

	public static Scene GetSceneByName(string name) { return scenes.Find(scene => scene.name == name) ?? new Scene { name = name }; }

	/* Single unloads every loaded scene; Additive loads beside them */
	internal static void loadPending()
	{
		var loads = pending.ToArray();
		pending.Clear();
		foreach(var load in loads)
		{
			if(load.mode == LoadSceneMode.Single)
				scenes.Clear();
			Scene scene = new Scene { name = load.name };
			scenes.Add(scene);
			build(scene);
		}
	}
}
}
