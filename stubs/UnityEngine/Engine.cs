/* -------------------------------------------------------------------*
 * Engine.cs : plain stand-in for Unity's player loop, not Unity itself.
 * The player runs the frames and reports what physics and the mouse
 * would: a frame calls Start once, then FixedUpdate, the trigger
 * contacts that stay, Update, and at its end destroys and loads scenes.
 * -------------------------------------------------------------------*/
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {

public static class Engine {

	/* Trigger contacts that last: OnTriggerStay runs on face at every physics step */
	public static readonly List<(GameObject face, Collider other)> stays = new List<(GameObject, Collider)>();
	internal static readonly List<GameObject> destroyed = new List<GameObject>();

	/* Clears every scene, contact and input, as a new start of the program */
	public static void Reset()
	{
		SceneManager.scenes.Clear();
		SceneManager.pending.Clear();
		stays.Clear();
		destroyed.Clear();
		Input.mousePosition = Input.mouseDelta = Vector3.zero;
		Input.mouse0 = false;
		Cursor.visible = true;
		Application.quitting = null;
	}

	/* Active objects of the loaded scenes, parents before their children */
	public static List<GameObject> objects()
	{
		List<GameObject> found = new List<GameObject>();
		foreach(Scene scene in SceneManager.scenes)
			foreach(GameObject root in scene.roots)
				collect(root, found);
		return found;
	}

	static void collect(GameObject gameObject, List<GameObject> found)
	{
		if(! gameObject.activeSelf)
			return;
		found.Add(gameObject);
		foreach(Transform child in gameObject.transform.children)
			collect(child.gameObject, found);
	}

	/* Calls the method of that name, private ones included, on every script of the object */
	public static void Send(GameObject target, string message, object argument = null)
	{
		foreach(MonoBehaviour script in target.components.OfType<MonoBehaviour>().ToList())
			call(script, message, argument);
	}

	static void call(MonoBehaviour script, string message, object argument = null)
	{
		MethodInfo method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if(method != null)
			method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { argument }, null);
	}

	public static void Frame()
	{
		List<GameObject> live = objects();
		List<MonoBehaviour> scripts = live.SelectMany(found => found.components.OfType<MonoBehaviour>()).ToList();

		foreach(MonoBehaviour script in scripts)
			if(script.enabled && ! script.started) { script.started = true; call(script, "Start"); }
		step(scripts, "FixedUpdate");

		stays.RemoveAll(stay => ! live.Contains(stay.face));
		foreach(var stay in stays.ToList())
			Send(stay.face, "OnTriggerStay", stay.other);

		step(scripts, "Update");
		foreach(GameObject found in objects())
			foreach(Component part in found.components)
				part.tick();

		/* End of the frame */
		foreach(GameObject gone in destroyed)
		{
			if(gone.transform.parent != null) gone.transform.parent = null;
			else SceneManager.scenes.ForEach(scene => scene.roots.Remove(gone));
		}
		destroyed.Clear();
		SceneManager.loadPending();
		Input.mouseDelta = Vector3.zero;
		Input.mouse0 = false;
	}

	static void step(List<MonoBehaviour> scripts, string message)
	{
		foreach(MonoBehaviour script in scripts)
			if(script.enabled && script.gameObject.activeInHierarchy)
				call(script, message);
	}
}
}
