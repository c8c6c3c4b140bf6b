/*
 * Starts the main scene and reads the candle light and the music and ambient audio sources after
 * waits. Options are driven by pressing buttons and setting controls by name, and each test that
 * uses them first waits 0.1 seconds, opens the menu and waits again before reading values.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;
using Xunit;

/* The candle, the music, the ambient sound and the shadows, and the rules they rest on */
public class SoundAndLightTests : GameTest {

	[Fact]
	public void TheCandleChangesEveryMaxDuration()
	{
		play("Main", "wait 0.1");
		Light candle = get<Light>("candleLight");
		near(new Vector3(0, 2, 0), candle.transform.position);
		Assert.Equal(1f, candle.intensity);

		// By 0.3 seconds the candle must have moved away from (0, 2, 0) and left its starting
		// intensity of 1.
		run("wait 0.2");
		Assert.NotEqual(new Vector3(0, 2, 0), candle.transform.position);
		Assert.NotEqual(1f, candle.intensity);
	}

	[Fact]
	public void TheCandleStaysWithinItsBoundsAroundItsCentre()
	{
		play("Main");
		Light candle = get<Light>("candleLight");
		// A hundred waits of 0.2 seconds cover 20 seconds. Only x and z may drift, within 0.1 of
		// the centre, while y stays exactly 2.
		for(int change = 0; change < 100; change++)
		{
			run("wait 0.2");
			Assert.InRange(candle.intensity, 0.8f, 1.2f);
			Assert.InRange(candle.range, 8, 10);
			Assert.InRange(candle.transform.position.x, -0.1f, 0.1f);
			Assert.InRange(candle.transform.position.z, -0.1f, 0.1f);
			Assert.Equal(2f, candle.transform.position.y);
		}
	}

	[Fact]
	public void MusicSkipsPausesWithoutMovingOnResumesAndSetsItsVolume()
	{
		play("Main", "wait 0.1", "press UIScript.openOptions", "wait 0.1");
		AudioSource music = get<AudioSource>("musicPlayer");
		AudioClip first = music.clip;
		Assert.True(music.isPlaying);

		run("press optionsScript.nextSong", "set musicSlider 0.3");
		Assert.NotEqual(first.name, music.clip.name);
		Assert.Equal(0.3f, music.volume);

		AudioClip paused = music.clip;
		run("set musicToggle off", "wait 3");
		Assert.False(music.isPlaying);
		Assert.Same(paused, music.clip);

		run("set musicToggle on");
		Assert.True(music.isPlaying);
		Assert.Same(paused, music.clip);
	}

	[Fact]
	public void AllTenSongsPlayOnceBeforeAnyPlaysAgain()
	{
		play("Main");
		AudioSource music = get<AudioSource>("musicPlayer");
		List<AudioClip> played = new List<AudioClip>();
		// At most 1500 waits of 0.02 seconds, 30 seconds in all, stopping once 20 songs are
		// recorded. A clip is added only when it differs from the last one, so a song spanning
		// many frames counts once.
		for(int frame = 0; frame < 1500 && played.Count < 20; frame++)
		{
			run("wait 0.02");
			if(music.clip != null && (played.Count == 0 || played[played.Count - 1] != music.clip))
				played.Add(music.clip);
		}

		Assert.Equal(20, played.Count);
		// The names "0" to "9" are single characters, so sorting them as strings matches numeric
		// order. The first ten recorded songs must therefore be exactly one of each.
		Assert.Equal(Enumerable.Range(0, 10).Select(song => song.ToString()), played.Take(10).Select(clip => clip.name).OrderBy(name => name));
		Assert.Equal(10, played.Skip(10).Select(clip => clip.name).Distinct().Count());
	}

	[Fact]
	public void TheAmbientToggleResumesItAndItsSliderSetsItsVolume()
	{
		play("Main", "wait 0.1", "press UIScript.openOptions", "wait 0.1");
		AudioSource ambient = get<AudioSource>("ambientPlayer");
		Assert.True(ambient.isPlaying);

		run("set ambientSoundsToggle off");
		Assert.False(ambient.isPlaying);
		run("set ambientSoundsToggle on", "set ambientSlider 0.2");
		Assert.True(ambient.isPlaying);
		Assert.Equal(0.2f, ambient.volume);
	}

	[Fact]
	public void TheShadowsButtonSwitchesPixelAndVertexLighting()
	{
		play("Main", "wait 0.1", "press UIScript.openOptions", "wait 0.1", "press optionsScript.toggleShadows");
		Light candle = get<Light>("candleLight");
		Assert.Equal(LightRenderMode.ForceVertex, candle.renderMode);

		run("press optionsScript.toggleShadows");
		Assert.Equal(LightRenderMode.ForcePixel, candle.renderMode);
	}

	[Fact]
	public void ResolutionStepsZeroToThreeSetTheShadowsAndOthersLeaveThem()
	{
		play("Main", "wait 0.1", "press UIScript.openOptions", "wait 0.1");
		Light candle = get<Light>("candleLight");
		// The last pair expects Medium because step 5 keeps the resolution set by step 1 just
		// before it.
		var steps = new[] { (3, LightShadowResolution.VeryHigh), (0, LightShadowResolution.Low), (2, LightShadowResolution.High), (1, LightShadowResolution.Medium), (5, LightShadowResolution.Medium) };
		foreach(var (step, resolution) in steps)
		{
			run("set resolutionSlider " + step);
			Assert.Equal(resolution, candle.shadowResolution);
		}
	}
}
