/*
 * Checks the scene flow by starting a fresh player and replaying typed commands: the intro's fade
 * and its hand-over to the menu, the menu's buttons, and the options menu opened over the main
 * scene. Time moves only through wait commands, so fades and scene loads are read at chosen
 * moments.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/* The intro, the menu and the options menu */
public class ScenesTests : GameTest {

	[Fact]
	public void IntroFadesInThenBackToBlackAndLoadsTheMenuAfterFourSeconds()
	{
		play("Intro", "wait 1");
		CanvasRenderer black = get<Image>("blackFading").canvasRenderer;
		Assert.False(Cursor.visible);
		Assert.Equal(0.5f, black.GetAlpha(), 3);

		// The waits add up: alpha is 0.5 at one second, 0 at two, near half again at 4.5, and by
		// 5.2 seconds the menu has replaced the intro.
		run("wait 1");
		Assert.Equal(0f, black.GetAlpha());

		run("wait 2.5");
		Assert.InRange(black.GetAlpha(), 0.4f, 0.6f);
		Assert.True(loaded("Intro"));

		run("wait 0.7");
		Assert.True(loaded("Menu"));
		Assert.False(loaded("Intro"));
	}

	[Fact]
	public void ClickingSkipsTheIntroWithAOneSecondFade()
	{
		play("Intro", "wait 0.5", "click");
		Assert.InRange(get<Image>("blackFading").canvasRenderer.GetAlpha(), 0f, 0.05f);

		run("wait 1");
		Assert.True(loaded("Menu"));
	}

	[Fact]
	public void MenuShowsTheCursorEntersTheTavernAndQuits()
	{
		play("Intro", "wait 6");
		Assert.True(Cursor.visible);
		Text label = get<Text>("label");

		run("press menuScript.enterTheTavern");
		Assert.Equal("Loading...", label.text);
		Assert.True(loaded("Main"));
		Assert.False(loaded("Menu"));

		play("Menu", "press menuScript.exit");
		Assert.True(Player.quit);
	}

	[Fact]
	public void OptionsOpenOverMainResumeHidesThemAndReopenWithoutASecondCopy()
	{
		play("Main", "wait 0.1", "press UIScript.openOptions", "wait 0.1");
		Assert.True(loaded("Main"));
		Assert.NotNull(GameObject.Find("optionsMenu"));

		run("press optionsScript.resume");
		Assert.Null(GameObject.Find("optionsMenu"));
		Assert.Null(GameObject.Find("OptionsCamera"));

		run("press UIScript.openOptions", "wait 0.1");
		// Counts objects by name across the whole engine, so reopening the options must not leave
		// a second menu behind.
		Assert.Single(Engine.objects(), found => found.name == "optionsMenu");
		Assert.NotNull(GameObject.Find("OptionsCamera"));

		run("press optionsScript.exitToMenu");
		Assert.True(loaded("Menu"));
		Assert.False(loaded("Main") || loaded("Options"));

		play("Main", "press UIScript.openOptions", "wait 0.1", "press optionsScript.exit");
		Assert.True(Player.quit);
	}
}
