/* -------------------------------------------------------------------*
 * Scenes.cs : builds in code, for the player, the objects that each
 * scene holds and the scripts find or are linked to. There are no
 * Unity scene or prefab files; the sounds are blank placeholders.
 * -------------------------------------------------------------------*/
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Builds, for each loaded scene, the objects its scripts find or are linked to; a scene whose name
/// is not listed gets nothing.
/// </summary>
public static class Scenes {

	private static Scene scene; // The scene being built

	public static void build(Scene loaded)
	{
		scene = loaded;
		switch(loaded.name)
		{
			case "Intro"	: intro(); break;
			case "Menu"		: menu(); break;
			case "Main"		: main(); break;
			case "Options"	: options(); break;
		}
	}

	/* A child of parent, or else a root of the scene being built */
	static GameObject make(string name, GameObject parent = null, string tag = "Untagged")
	{
		// The tag is set at creation; "Untagged" is the default so only callers that need a tag
		// pass one.
		GameObject made = new GameObject(name) { tag = tag };
		if(parent != null) made.transform.parent = parent.transform;
		else scene.roots.Add(made);
		return made;
	}

	static void intro()
	{
		Image blackFading = make("blackFading").AddComponent<Image>();
		introScript script = make("intro").AddComponent<introScript>();
		script.blackFading = blackFading;
		script.nextScene = "Menu";
	}

	static void menu()
	{
		Text label = make("label").AddComponent<Text>();
		label.text = "enter the tavern";
		make("menu").AddComponent<menuScript>().label = label;
	}

	static void main()
	{
		UIScript ui = make("UI").AddComponent<UIScript>();
		GameObject canvas = make("Canvas");

		// Every label and slider UIScript is linked to, named after its field; minimums start at 1.
		foreach(FieldInfo field in typeof(UIScript).GetFields())
		{
			if(field.FieldType == typeof(Text))
			{
				Text label = make(field.Name, canvas).AddComponent<Text>();
				// The "...Score" labels start at "1" to match the sliders below, which also start
				// at 1.
				label.text = field.Name.EndsWith("Score") ? "1" : "0";
				field.SetValue(ui, label);
			}
			if(field.FieldType == typeof(Slider))
			{
				Slider slider = make(field.Name, canvas).AddComponent<Slider>();
				// The colour is the field name without "Slider", so "redSlider" calls
				// updateNeededScore("red").
				string color = field.Name.Replace("Slider", "");
				slider.value = 1;
				slider.onValueChanged = () => ui.updateNeededScore(color);
				field.SetValue(ui, slider);
			}
		}

		// The dice are prefabs that the UI clones, so they are made outside the scene and not
		// added to its roots.
		ui.redDice = dice("red");
		ui.blueDice = dice("blue");
		ui.greenDice = dice("green");
		ui.whiteDice = dice("white");

		make("valueChecker").AddComponent<Collider>();
		make("Main Camera", null, "MainCamera").AddComponent<Camera>().transform.position = new Vector3(0, 5, -5);

		ui.musicPlayer = make("musicPlayer");
		ui.musicPlayer.AddComponent<AudioSource>();
		ui.musicPlayer.AddComponent<musicScript>();

		// Plays on awake, looped.
		AudioSource ambient = make("ambientPlayer").AddComponent<AudioSource>();
		// The clip is a blank placeholder; only its name and length are set.
		ambient.clip = new AudioClip { name = "ambient", length = 1 };
		ambient.loop = true;
		ambient.Play();

		GameObject candle = make("candleLight");
		candle.transform.position = new Vector3(0, 2, 0);
		Light light = candle.AddComponent<Light>();
		// The shadow options switch between ForcePixel and ForceVertex, and the resolution slider
		// starts at the step for High.
		light.renderMode = LightRenderMode.ForcePixel;
		light.shadowResolution = UnityEngine.Rendering.LightShadowResolution.High;
		candleLight flicker = candle.AddComponent<candleLight>();
		flicker.minIntensity = 0.8f;
		flicker.maxIntensity = 1.2f;
		flicker.minRange = 8;
		flicker.maxRange = 11;
		flicker.posRange = 0.1f;
		flicker.maxDuration = 0.2f;
	}

	/* A die prefab, made outside any scene: child 0 carries the colour tag, children 1 to 6 are the
	   face triggers, 8 to 10 the invalid, valid and broken halos */
	static GameObject dice(string color)
	{
		GameObject die = new GameObject(color + "Dice") { tag = "dice" };
		die.AddComponent<Rigidbody>();
		die.AddComponent<AudioSource>();
		die.AddComponent<Halo>();
		dicePhysics physics = die.AddComponent<dicePhysics>();
		physics.dice = new AudioClip { name = "dice", length = 0.3f };
		physics.diceShock = new AudioClip { name = "diceShock", length = 0.3f };

		// Child indexes follow the order of these calls: mesh is 0, faces 1 to 6, model 7, halos 8
		// to 10. The tests read the halos by index, so moving a call breaks them.
		make("mesh", die, color + "Dice");
		for(int face = 1; face <= 6; face++)
		{
			GameObject trigger = make("face" + face + "Up", die);
			trigger.AddComponent<Collider>();
			trigger.AddComponent<checkIfValid>();
		}
		make("model", die);
		foreach(string halo in new[] { "invalidHalo", "validHalo", "brokenHalo" })
			make(halo, die).AddComponent<Halo>();
		return die;
	}

	static void options()
	{
		optionsScript script = make("options").AddComponent<optionsScript>();
		GameObject menu = make("optionsMenu");
		make("OptionsCamera").AddComponent<Camera>();

		// Keys are the public field names of optionsScript. A field with no entry here throws
		// KeyNotFoundException when the scene is built.
		Dictionary<string, Action> calls = new Dictionary<string, Action> {
			["musicToggle"] = script.toggleMusic, ["ambientSoundsToggle"] = script.toggleAmbientSounds,
			["diceSoundsToggle"] = script.toggleDiceSounds, ["smartHighlightingToggle"] = script.toggleSmartHighlighting,
			["musicSlider"] = () => script.changeVolume("music"), ["ambientSlider"] = () => script.changeVolume("ambient"),
			["velocitySlider"] = script.changeDicesVelocity, ["dicesVolumeSlider"] = script.changeDicesVolume,
			["resolutionSlider"] = script.changeShadowsResolution };
		// Sliders not listed here start at 1. Step 2 is the one the tests map to High, which is
		// the candle's starting shadow resolution.
		Dictionary<string, float> start = new Dictionary<string, float> { ["velocitySlider"] = 0.7f, ["dicesVolumeSlider"] = 0.5f, ["resolutionSlider"] = 2 };

		// Every toggle (on at first) and slider optionsScript is linked to, named after its field.
		foreach(FieldInfo field in typeof(optionsScript).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
		{
			GameObject control = make(field.Name, menu);
			if(field.FieldType == typeof(Toggle))
			{
				Toggle toggle = control.AddComponent<Toggle>();
				// The scene is built again on each load, so every toggle comes back on.
				toggle.isOn = true;
				toggle.onValueChanged = calls[field.Name];
				field.SetValue(script, toggle);
			}
			else
			{
				Slider slider = control.AddComponent<Slider>();
				slider.value = start.GetValueOrDefault(field.Name, 1);
				slider.onValueChanged = calls[field.Name];
				field.SetValue(script, slider);
			}
		}
	}
}
