/*
 * Each test starts a scene, plays a script of presses, slider sets, landings, drags and waits,
 * then reads labels, halos, forces and sounds. Main builds its count labels at "0" and its Score
 * labels and sliders at 1, so every expected count and rate can be traced from the commands alone.
 * Landing a die on face N rests it on its faceNUp trigger. A die that never lands is expected to
 * count as broken.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/* The dice table, and the rules it rests on */
public class DiceTests : GameTest {

	/// <summary>
	/// These are the four colour count labels. They are summed, or checked beside countTotal.
	/// </summary>
	static readonly string[] counts = { "countRed", "countBlue", "countGreen", "countWhite" };

	/* Which of the invalid, valid and broken halos show, as "010" */
	static string halos(GameObject die) { return string.Concat(new[] { 8, 9, 10 }.Select(child => die.transform.GetChild(child).gameObject.GetComponent<Halo>().enabled ? "1" : "0")); }

	[Fact]
	public void AddingDropsASpinningCloneAboveTheTableAndCountsIt()
	{
		// Waiting 0.1 s runs five frames of 0.02 s each.
		play("Main", "wait 0.1", "press UIScript.addDice red", "press UIScript.addRandom");
		// Added dice are copies of the die prefab, so Instantiate names them with the "(Clone)"
		// suffix.
		GameObject red = GameObject.Find("redDice(Clone)");

		near(new Vector3(0, 3, 0), red.transform.position);
		Assert.NotEqual(0f, red.GetComponent<Rigidbody>().torque.magnitude);
		// One red die and one random die are added, so the table, the total and the summed colour
		// counts all show 2.
		Assert.Equal(2, dice().Length);
		Assert.Equal("2", text("countTotal"));
		Assert.Equal(2, counts.Sum(count => int.Parse(text(count))));
	}

	[Fact]
	public void RemovingTakesOneDieOffAndResetClearsTheTable()
	{
		// Three dice are added and one red is removed, which leaves one red die and one blue die.
		play("Main", "wait 0.1", "press UIScript.addDice red", "press UIScript.addDice red", "press UIScript.addDice blue", "press UIScript.removeDice red");
		Assert.Equal(2, dice().Length);
		Assert.Equal("1", text("countRed"));
		Assert.Equal("2", text("countTotal"));

		run("press UIScript.reset");
		Assert.Empty(dice());
		Assert.All(counts.Append("countTotal"), count => Assert.Equal("0", text(count)));
	}

	[Fact]
	public void RemovingAColourWithNoDieKeepsItsCountAtZero()
	{
		play("Main", "wait 0.1", "press UIScript.addDice red", "press UIScript.removeDice green");
		Assert.Single(dice());
		Assert.Equal("0", text("countGreen"));
		Assert.Equal("1", text("countTotal"));
	}

	[Fact]
	public void TheTotalStartsAgainFromZeroWhenMainIsEnteredAgain()
	{
		play("Main", "wait 0.1", "press UIScript.addDice red", "press UIScript.openOptions", "wait 0.1",
			"press optionsScript.exitToMenu", "press menuScript.enterTheTavern", "wait 0.1", "press UIScript.addDice blue");
		// Main is built anew and its labels start at "0", so only the blue die added after
		// re-entering is counted.
		Assert.Equal("1", text("countTotal"));
	}

	[Fact]
	public void TheSliderSetsTheMinimumAndARestingDieIsJudgedAgain()
	{
		// The die rests on face3Up. With the red minimum still at the slider's start value of 1,
		// face 3 is a success.
		play("Main", "wait 0.1", "press UIScript.addDice red", "land 1 3 1", "wait 0.1");
		Assert.Equal("1", text("redSuccesses"));

		// Raising the minimum to 4 leaves face 3 below it, so the same resting die now counts as
		// no success.
		run("set redSlider 4", "wait 0.1");
		Assert.Equal("4", text("redScore"));
		Assert.Equal("0", text("redSuccesses"));
	}

	[Fact]
	public void SuccessesAndRatesCountRestingDiceAtOrAboveTheirMinimum()
	{
		// With red's minimum at 4, face 4 succeeds and face 2 fails, so red is 1 of 2, or 0.50.
		// Blue keeps minimum 1, so face 6 gives 1.00. The average pools 2 successes over 3 dice,
		// which is 0.67.
		play("Main", "wait 0.1", "press UIScript.addDice red", "press UIScript.addDice red", "press UIScript.addDice blue",
			"set redSlider 4", "land 1 4 3", "land 2 2 1", "land 3 6 2", "wait 0.1");
		Assert.Equal("1", text("redSuccesses"));
		Assert.Equal("0.50", text("redRate"));
		Assert.Equal("1", text("blueSuccesses"));
		Assert.Equal("1.00", text("blueRate"));
		Assert.Equal("0.67", text("averageRate"));
	}

	[Fact]
	public void ABrokenDieCountsInTheDivisorOnlyAndTheAverageIsPooled()
	{
		// Red's face 6 gives 1.00. Blue's faces 1 and 2 miss the minimum of 4, and the unlanded
		// fourth die still counts, so blue is 0 of 3. The pooled average is 1 success over 4 dice,
		// or 0.25.
		play("Main", "wait 0.1", "press UIScript.addDice red", "press UIScript.addDice blue", "press UIScript.addDice blue", "press UIScript.addDice blue",
			"set blueSlider 4", "land 1 6 1", "land 2 1 1", "land 3 2 1", "wait 0.1");
		Assert.Equal("1.00", text("redRate"));
		Assert.Equal("0.00", text("blueRate"));
		Assert.Equal("0.25", text("averageRate"));

		// Lifting sends OnTriggerExit from the resting face, so the red die no longer rests.
		run("lift 1", "wait 0.1");
		Assert.Equal("0", text("redSuccesses"));
		Assert.Equal("0.00", text("redRate"));
	}

	[Fact]
	public void RemovingInvalidDiceKeepsValidAndBrokenOnes()
	{
		// Die 2 on face 2 is invalid and is removed. Die 1 on face 5 stays, and the unlanded die 3
		// stays too and moves to second place.
		play("Main", "wait 0.1", "press UIScript.addDice red", "press UIScript.addDice red", "press UIScript.addDice red",
			"set redSlider 4", "land 1 5 1", "land 2 2 1", "press UIScript.removeUnvalids");
		Assert.Equal(2, dice().Length);
		Assert.True(dice()[1].GetComponent<dicePhysics>().broken);
		Assert.Equal("2", text("countRed"));
		Assert.Equal("2", text("countTotal"));
	}

	[Fact]
	public void SmartHighlightingShowsEachDiesHaloAndTheOptionsToggleSwitchesItOff()
	{
		play("Main", "wait 0.1", "press UIScript.addDice red", "press UIScript.addDice red", "press UIScript.addDice red",
			"set redSlider 4", "land 1 5 1", "land 2 2 1", "wait 0.1");
		// Die 1 is valid, die 2 is invalid and the unlanded die 3 is broken.
		Assert.Equal(new[] { "010", "100", "001" }, dice().Select(halos));

		run("press UIScript.openOptions", "wait 0.1", "set smartHighlightingToggle off");
		Assert.All(dice(), die => Assert.Equal("000", halos(die)));
	}

	[Fact]
	public void GatherPullsDiceToTheCentreAndThrowsPushThemUp()
	{
		play("Main", "wait 0.1", "press UIScript.addDice red", "press UIScript.addDice red", "land 1 6 1");
		Rigidbody resting = dice()[0].GetComponent<Rigidbody>(), broken = dice()[1].GetComponent<Rigidbody>();
		broken.transform.position = new Vector3(2, 0, 0);

		run("press UIScript.gatherDices");
		// Both expected forces are the die's position times -1.2. The resting clone sits where it
		// was dropped, at (0, 3, 0), and the other die was moved to (2, 0, 0).
		near(new Vector3(0, -3.6f, 0), resting.force);
		near(new Vector3(-2.4f, 0, 0), broken.force);

		Vector3 restingForce = resting.force, brokenForce = broken.force;
		run("press UIScript.throwBroken");
		near(restingForce, resting.force);
		Assert.Equal(8f, broken.force.y - brokenForce.y, 3);
		Assert.InRange(broken.force.x - brokenForce.x, -1f, 1f);

		run("press UIScript.throwAll");
		Assert.Equal(8f, resting.force.y - restingForce.y, 3);
		Assert.InRange(resting.force.x - restingForce.x, -10f, 10f);
	}

	[Fact]
	public void ADraggedDieFollowsThePointerAndIsThrownOnRelease()
	{
		play("Main", "wait 0.1", "press UIScript.addDice red", "drag 1 500 300");
		GameObject die = dice()[0];
		// The main camera is at (0, 5, -5), and ScreenToWorldPoint adds 0.01 per pixel. A pointer
		// at (500, 300) therefore gives x 5 and y 8.
		near(new Vector3(5, 8, -2), die.transform.position);
		near(new Vector3(3, 0, 3), die.transform.eulerAngles);

		Vector3 spin = die.GetComponent<Rigidbody>().torque;
		run("release 1");
		near(new Vector3(-210, 0, 350), die.GetComponent<Rigidbody>().force);
		near(new Vector3(0, 500, 0), die.GetComponent<Rigidbody>().torque - spin);
		Assert.False(((Behaviour) die.GetComponent("Halo")).enabled);
	}

	[Fact]
	public void DiceSoundsFollowWhatTheyHitAndTheVolumeSlider()
	{
		play("Main", "wait 0.1", "press UIScript.addDice red", "press UIScript.addDice red", "land 1 6 3");
		AudioSource sound = dice()[0].GetComponent<AudioSource>();
		Assert.Equal("dice", sound.clip.name);
		// Both expected volumes fit slider value × speed × 0.3. The slider's start value gives 0.5
		// × 3 × 0.3 = 0.45, and after the slider is set, 1 × 4 × 0.3 = 1.2.
		Assert.Equal(0.45f, sound.volume, 3);
		Assert.True(sound.isPlaying);

		// Die 1 is bumped into die 2 at speed 4, so die 1 switches from its landing clip to the
		// shock clip.
		run("press UIScript.openOptions", "wait 0.1", "set dicesVolumeSlider 1", "bump 1 2 4");
		Assert.Equal("diceShock", sound.clip.name);
		Assert.Equal(1.2f, sound.volume, 3);
	}

	[Fact]
	public void NoDiceSoundPlaysWhenTheyAreOffUntilMainIsEnteredAgain()
	{
		play("Main", "wait 0.1", "press UIScript.addDice red", "press UIScript.openOptions", "wait 0.1", "set diceSoundsToggle off", "land 1 6 3");
		AudioSource sound = dice()[0].GetComponent<AudioSource>();
		Assert.Null(sound.clip);
		Assert.False(sound.isPlaying);

		// The Options scene loads again with its toggle on, and the sounds follow it.
		run("press optionsScript.exitToMenu", "press menuScript.enterTheTavern", "wait 0.1", "press UIScript.addDice red", "land 1 6 3");
		Assert.True(dice()[0].GetComponent<AudioSource>().isPlaying);
	}
}
