/*
 * Backs the Options scene's controls, which is loaded additively over Main. Toggles and sliders
 * write straight into the music and ambient audio sources, the candle light, and the static
 * settings of dicePhysics. Start hands the menu and camera objects to UIScript, so resume can hide
 * the scene and openOptions can show it again without reloading.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/* -------------------------------------------------------------------*
 * optionsScript.cs : This script deals with the option menu
 * -------------------------------------------------------------------*/
public class optionsScript : MonoBehaviour {

	public Toggle diceSoundsToggle, ambientSoundsToggle, musicToggle, smartHighlightingToggle;
	public Slider musicSlider, ambientSlider, velocitySlider, dicesVolumeSlider, resolutionSlider;

	private GameObject musicPlayer, ambientPlayer;
	private Scene main;
	private bool ambientSounds = true, diceSounds = true, music = true;

	void Start()
	{
		main = SceneManager.GetSceneByName("Main");
		musicPlayer = GameObject.Find("musicPlayer");
		ambientPlayer = GameObject.Find("ambientPlayer");
		
		// Registered while still active; once resume deactivates them GameObject.Find no longer
		// returns them, so UIScript keeps these references for openOptions.
		UIScript.optionsMenu = GameObject.Find("optionsMenu");
		UIScript.optionsCamera = GameObject.Find("OptionsCamera");
	}	

	/******** Main buttons ********/
	public void resume()
	{
		GameObject.Find("optionsMenu").SetActive(false);
		GameObject.Find("OptionsCamera").SetActive(false);
	}
	/// <summary>
	/// Single mode unloads both Main and Options.
	/// </summary>
	public void exitToMenu() { SceneManager.LoadScene("Menu"); }
	public void nextSong() { musicPlayer.GetComponent<musicScript>().changeSong(); }

	public void exit() { 

        Application.Quit();

	}

	/* Music toggle */
	public void toggleMusic()
	{
		music = musicToggle.isOn;
		// musicScript is disabled while paused because its Update would otherwise call changeSong
		// as soon as the source stops playing.
		if(music) { musicPlayer.GetComponent<AudioSource>().Play(); musicPlayer.GetComponent<musicScript>().enabled = true; }
		else { musicPlayer.GetComponent<musicScript>().enabled = false; musicPlayer.GetComponent<AudioSource>().Pause(); }
	}

	/* Dices sounds */
	public void toggleDiceSounds()
	{
		diceSounds = diceSoundsToggle.isOn;
		// Read by every die on each collision.
		dicePhysics.soundsEnabled = this.diceSounds;
	}

	/* Ambient sounds */
	public void toggleAmbientSounds()
	{
		ambientSounds = ambientSoundsToggle.isOn;
        if(ambientSounds)  { GameObject.Find("ambientPlayer").GetComponent<AudioSource>().Play(); }
        else { GameObject.Find("ambientPlayer").GetComponent<AudioSource>().Pause(); }
	}

	/* Change the music or ambient volumes */
	public void changeVolume(string which)
	{
		// Any value other than "music" sets the ambient volume.
		if(which == "music") { musicPlayer.GetComponent<AudioSource>().volume = musicSlider.value; }
		else { ambientPlayer.GetComponent<AudioSource>().volume = ambientSlider.value; }
	}

	/* Change the dice throws velocity */
	public void changeDicesVelocity()
	{
		// Read by dicePhysics when a dragged die is released.
		dicePhysics.dicesVelocity = velocitySlider.value;
	}

	/* Change the dices sounds volume */
	public void changeDicesVolume()
	{
		dicePhysics.dicesVolume = dicesVolumeSlider.value;
	}

	/* Change the highlighting mode */
	public void toggleSmartHighlighting()
	{
		dicePhysics.smartHighlighting = smartHighlightingToggle.isOn;
	}

	/* Enable or disable shadows */
	public void toggleShadows()
	{
		GameObject candleLight = GameObject.Find("candleLight");

		// Switches between per-pixel and per-vertex rendering; any other mode, such as Auto,
		// becomes ForcePixel on the first click.
		if(candleLight.GetComponent<Light>().renderMode == LightRenderMode.ForcePixel)
		{
			Debug.Log("yolo");
			candleLight.GetComponent<Light>().renderMode = LightRenderMode.ForceVertex;
		}

		else
		{
			Debug.Log("oklm");
			candleLight.GetComponent<Light>().renderMode = LightRenderMode.ForcePixel;
		}
	}

	/* Change the shadow resolution */
	public void changeShadowsResolution()
	{
		GameObject candleLight = GameObject.Find("candleLight");

		// The slider value is truncated, with 0 to 3 mapping to Low through VeryHigh; any other
		// value leaves the resolution unchanged.
		switch((int)resolutionSlider.value)
		{
			case 0 : candleLight.GetComponent<Light>().shadowResolution = UnityEngine.Rendering.LightShadowResolution.Low;
				break;
			case 1 : candleLight.GetComponent<Light>().shadowResolution = UnityEngine.Rendering.LightShadowResolution.Medium;
				break;
			case 2 : candleLight.GetComponent<Light>().shadowResolution = UnityEngine.Rendering.LightShadowResolution.High;
				break;
			case 3 : candleLight.GetComponent<Light>().shadowResolution = UnityEngine.Rendering.LightShadowResolution.VeryHigh;
				break;
		}
	}
}
