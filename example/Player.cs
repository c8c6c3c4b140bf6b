/* -------------------------------------------------------------------*
 * Player.cs : the player, the start of the program. It does Unity's
 * part: loads the scenes that Scenes.cs builds, runs the frames, and
 * turns typed commands, one a line, into clicks, button presses,
 * slider moves and the contacts that Unity's physics would report.
 * -------------------------------------------------------------------*/
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Player {

	public static bool quit;

	static void Main()
	{
		start("Intro");
		string line;
		while(! quit && (line = Console.ReadLine()) != null)
		{
			try { Console.Write(run(line)); }
			catch(Exception error) { Console.WriteLine("error: " + error.Message); }
		}
	}

	/* A new start of the program on that scene */
	public static void start(string scene)
	{
		Engine.Reset();
		quit = false;
		Application.quitting += () => quit = true;
		SceneManager.build = Scenes.build;
		SceneManager.LoadScene(scene);
		Engine.Frame();
	}

	/* Runs one command; returns what it shows */
	public static string run(string line)
	{
		string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if(word.Length == 0)
			return "";

		switch(word[0])
		{
			case "show"		: return show();
			case "wait"		: for(int i = (int) Math.Round(float.Parse(word[1]) / Time.deltaTime); i > 0; i--) Engine.Frame(); return "";
			case "click"	: Input.mouse0 = true; break;
			case "press"	: press(word[1], word.Length > 2 ? word[2] : null); break;
			case "set"		: set(word[1], word[2]); break;
			case "land"		: land(dice(word[1]), int.Parse(word[2]), float.Parse(word[3])); break;
			case "lift"		: lift(dice(word[1])); break;
			case "bump"		: bump(dice(word[1]), dice(word[2]), float.Parse(word[3])); break;
			case "drag"		: drag(dice(word[1]), new Vector3(float.Parse(word[2]), float.Parse(word[3]), 0)); break;
			case "release"	: Engine.Send(dice(word[1]), "OnMouseUp"); break;
			default			: return "unknown command: " + word[0] + "\n";
		}
		Engine.Frame();
		return "";
	}

	/* A button: calls that public method on the loaded script of that class */
	static void press(string target, string argument)
	{
		string[] part = target.Split('.');
		MonoBehaviour script = Engine.objects().SelectMany(found => found.components).OfType<MonoBehaviour>().FirstOrDefault(found => found.GetType().Name == part[0]);
		if(script == null)
			throw new ArgumentException("no " + part[0] + " is loaded");
		script.GetType().GetMethod(part[1]).Invoke(script, BindingFlags.DoNotWrapExceptions, null, argument == null ? null : new object[] { argument }, null);
	}

	/* A slider or toggle takes the value; the wired call runs when it changes, as in Unity */
	static void set(string name, string value)
	{
		GameObject target = GameObject.Find(name) ?? throw new ArgumentException("no " + name + " is shown");
		Slider slider = target.GetComponent<Slider>();
		Toggle toggle = target.GetComponent<Toggle>();

		if(slider != null && slider.value != float.Parse(value)) { slider.value = float.Parse(value); slider.onValueChanged?.Invoke(); }
		if(toggle != null && toggle.isOn != (value == "on")) { toggle.isOn = value == "on"; toggle.onValueChanged?.Invoke(); }
	}

	/* Dice on the table, numbered from 1, oldest first */
	static GameObject dice(string number) { return GameObject.FindGameObjectsWithTag("dice")[int.Parse(number) - 1]; }

	/* The die hits the table and comes to rest on the face trigger faceNUp */
	static void land(GameObject die, int face, float speed)
	{
		GameObject table = GameObject.Find("valueChecker");
		Engine.Send(die, "OnCollisionEnter", new Collision { gameObject = table, relativeVelocity = new Vector3(0, speed, 0) });
		lift(die);
		Engine.stays.Add((die.transform.GetChild(face).gameObject, table.GetComponent<Collider>()));
	}

	/* The face the die rests on leaves the table */
	static void lift(GameObject die)
	{
		foreach(var stay in Engine.stays.Where(stay => stay.face.transform.parent == die.transform).ToList())
		{
			Engine.stays.Remove(stay);
			Engine.Send(stay.face, "OnTriggerExit", stay.other);
		}
	}

	static void bump(GameObject first, GameObject second, float speed)
	{
		Engine.Send(first, "OnCollisionEnter", new Collision { gameObject = second, relativeVelocity = new Vector3(0, speed, 0) });
		Engine.Send(second, "OnCollisionEnter", new Collision { gameObject = first, relativeVelocity = new Vector3(0, speed, 0) });
	}

	static void drag(GameObject die, Vector3 pointer)
	{
		Input.mouseDelta = pointer - Input.mousePosition;
		Input.mousePosition = pointer;
		Engine.Send(die, "OnMouseDrag");
	}

	/* What the screen would show: a line for each active object that shows something */
	static string show()
	{
		StringBuilder screen = new StringBuilder();
		foreach(GameObject found in Engine.objects())
		{
			string[] parts = found.components.Select(describe).Where(part => part != null).ToArray();
			if(parts.Length > 0)
				screen.AppendLine(found.name + ": " + string.Join(", ", parts));
		}
		return screen.AppendLine("cursor: " + (Cursor.visible ? "shown" : "hidden")).ToString();
	}

	static string describe(Component part)
	{
		switch(part)
		{
			case Text text			: return "text " + text.text;
			case Slider slider		: return "slider " + slider.value;
			case Toggle toggle		: return "toggle " + (toggle.isOn ? "on" : "off");
			case Image image		: return "alpha " + image.canvasRenderer.GetAlpha().ToString("0.00");
			case Halo halo			: return "halo " + (halo.enabled ? "on" : "off");
			case Light light		: return $"light {light.intensity:0.00} range {light.range} at {part.transform.position} {light.renderMode} shadows {light.shadowResolution}";
			case AudioSource audio	: return $"audio {audio.clip?.name ?? "none"} volume {audio.volume:0.00} {(audio.isPlaying ? "playing" : "stopped")}";
			case Rigidbody body		: return $"at {part.transform.position} turned {part.transform.eulerAngles} force {body.force} spin {body.torque}";
			default					: return null;
		}
	}
}
