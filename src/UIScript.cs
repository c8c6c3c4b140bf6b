/*
 * Runs the dice table: button callbacks spawn, remove or push dice, and each spawn or removal goes
 * through UpdateCount, which keeps the per-colour and total counters and their labels. Every frame
 * Update rescans the colour-tagged dice and counts those whose dicePhysics reports a valid,
 * non-broken roll. It then shows successes and success rates measured against those counters. Push
 * requests only raise flags that FixedUpdate consumes once, on the next physics step. The static
 * minimum scores are read by checkIfValid, the static menu objects are filled in by optionsScript,
 * and Start resets the dicePhysics statics.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/* -----------------------------------------------------------------------*
 * UIScript.cs :  Script that contains all the callbacks of the whole game.
 * -----------------------------------------------------------------------*/
public class UIScript : MonoBehaviour {

	/********** Object linking **********/

	public GameObject redDice, greenDice, whiteDice, blueDice, musicPlayer;

	/// <summary>
	/// Labels for the counters kept by UpdateCount, which change only through the add, remove and
	/// reset callbacks.
	/// </summary>
	public Text countRed, countWhite, countBlue, countGreen, countTotal;
	/// <summary>
	/// Each shows its colour's slider value, written by updateNeededScore whenever that slider
	/// moves.
	/// </summary>
	public Text redScore, greenScore, blueScore, whiteScore;
	public Slider redSlider, greenSlider, blueSlider, whiteSlider;

	/// <summary>
	/// Per-colour counts of valid, non-broken dice, rewritten every frame by Update.
	/// </summary>
	public Text redSuccesses, greenSuccesses, blueSuccesses, whiteSuccesses;
	/// <summary>
	/// Per-colour rates and the pooled rate, shown with two decimals.
	/// </summary>
	public Text redRate, greenRate, blueRate, whiteRate, averageRate;

	/// <summary>
	/// Static so optionsScript.Start can register them from the additively loaded Options scene;
	/// openOptions reactivates them later, because GameObject.Find cannot return them once resume
	/// has deactivated them.
	/// </summary>
	public static GameObject optionsMenu, optionsCamera;


	/************ Constants ************/
	private const float GATHER_FORCE = 1.2f;
	/// <summary>
	/// Also bounds every random torque axis on both sides, so torque on each axis falls in -10 to 10.
	/// </summary>
	private const float THROW_FORCE = 10f;


	/*********** Properties ***********/
	public static int redMinScore;
	/// <summary>
	/// Thresholds that checkIfValid compares each upward face against; Start sets all four to 1, so
	/// every face counts as valid until a slider is moved.
	/// </summary>
	public static int blueMinScore;
	public static int greenMinScore;
	public static int whiteMinScore;

	/* Counting dices */
	private int redNumber, blueNumber, whiteNumber, greenNumber;
	/// <summary>
	/// Sum of the four colour counters; UpdateCount moves it together with the matching colour
	/// counter, so it matches their sum as long as every change goes through there.
	/// </summary>
	public static int totalNumber;

	/* Counting dices with conditions */
	private int redValids, blueValids, whiteValids, greenValids;

	/* Ratios */
	private float redRatio, blueRatio, greenRatio, whiteRatio, averageRatio;

	/* Dices lists */
	GameObject[] redDices, blueDices, whiteDices, greenDices;

	/* Control variables for Update functions */
	private bool gatherDicesOn, throwAllOn, throwBrokenOn;


	/******** Reset attributes ********/
	void Start () {
		whiteDices = greenDices = blueDices = redDices = null;

		whiteMinScore = greenMinScore = blueMinScore = redMinScore = 1;
		// Static, so zeroed here with the colour counts when the scene is entered again.
		totalNumber = 0;
		gatherDicesOn = throwAllOn = throwBrokenOn = false;

		// Defaults for the option sliders and toggles, which start afresh with the Options scene;
		// optionsScript overwrites them when the player moves one.
		dicePhysics.dicesVelocity = 0.7f;
		// dicesVelocity scales the throw force of a released drag, and dicesVolume scales the
		// collision sound volume.
		dicePhysics.dicesVolume = 0.5f;
		dicePhysics.smartHighlighting = true;
		dicePhysics.soundsEnabled = true;
	}

	/******** Update fonction ********/
	void Update()
	{
		/* Reset count */
		 redValids = blueValids = greenValids = whiteValids = 0;

		/* Update the lists */
		UpdateDicesList("all");

		/* Update counts */
		if(redDices != null)
		{
			// Colour tags sit on child objects while dicePhysics sits on their parent, hence the
			// lookup through transform.parent; a die counts only when it rests on a face at or
			// above its colour's threshold and is not broken.
			foreach (GameObject redDice in redDices)
				if(redDice.transform.parent.GetComponent<dicePhysics>().isValid && ! redDice.transform.parent.GetComponent<dicePhysics>().broken)
					redValids++;
		}

		if(greenDices != null)
		{
			foreach (GameObject greenDice in greenDices)
				if(greenDice.transform.parent.GetComponent<dicePhysics>().isValid && ! greenDice.transform.parent.GetComponent<dicePhysics>().broken)
					greenValids++;
		}

		if(blueDices != null)
		{
			foreach (GameObject blueDice in blueDices)
				if(blueDice.transform.parent.GetComponent<dicePhysics>().isValid && ! blueDice.transform.parent.GetComponent<dicePhysics>().broken) 
					blueValids++;		
		}

		if(whiteDices != null)
		{
			foreach (GameObject whiteDice in whiteDices)
				if(whiteDice.transform.parent.GetComponent<dicePhysics>().isValid && ! whiteDice.transform.parent.GetComponent<dicePhysics>().broken)
					whiteValids++;
		}

		/* Update Ratios */

		/* Security for 0-div */
		if(redNumber > 0) { redRatio = (float) redValids / redNumber; }
		else { redRatio = 0; }

		// Rates divide the scanned successes by the button-maintained counters, not by the scanned
		// list length: 2 valid green dice with greenNumber 3 gives 0.666..., shown as 0.67. A zero
		// counter gives 0 instead of dividing by zero.
		if(greenNumber > 0) { greenRatio =  (float) greenValids / greenNumber; }
		else { greenRatio = 0; }

		if(blueNumber > 0) { blueRatio = (float) blueValids / blueNumber; }
		else { blueRatio = 0; }

		if(whiteNumber > 0) { whiteRatio =  (float) whiteValids / whiteNumber; }
		else { whiteRatio = 0; }

		// The average pools all dice rather than averaging the four rates: red 2 of 3 plus blue 1
		// of 1 gives 3/4 = 0.75, not 0.83, the mean of the two rates.
		if(redNumber + blueNumber + greenNumber + whiteNumber > 0) { averageRatio = (float) (whiteValids + blueValids + redValids + greenValids) / (redNumber + blueNumber + greenNumber + whiteNumber); }
		else { averageRatio = 0; }

		/* Update the displayed values */
		redSuccesses.text		= redValids.ToString();
		greenSuccesses.text		= greenValids.ToString();
		blueSuccesses.text		= blueValids.ToString();
		whiteSuccesses.text		= whiteValids.ToString();

		redRate.text			= redRatio.ToString("0.00");
		greenRate.text			= greenRatio.ToString("0.00");
		blueRate.text			= blueRatio.ToString("0.00");
		whiteRate.text			= whiteRatio.ToString("0.00");
		averageRate.text		= averageRatio.ToString("0.00");
	}

	/******** Dice removing ********/
	private void remove(GameObject dice)
	{
		// The object passed in is the parent tagged "dice", so its colour is read from the tag of
		// its first child.
		GameObject child = dice.transform.GetChild(0).gameObject;
		string color = null;

		switch(child.tag) {
			case "redDice"		: color = "red"; break;
			case "greenDice"	: color = "green"; break;
			case "blueDice"		: color = "blue"; break;
			case "whiteDice"	: color = "white"; break;
		}

		// Destroy takes effect at the end of the frame, so the array removeUnvalids iterates still
		// holds every die until its loop ends.
		Destroy(dice);
		UpdateCount(color, 0);
	}

	/* External dice removing */
	public void removeDice(string color)
	{
		GameObject dice = null;

		switch(color) {
			// GameObject.Find matches instantiated prefabs by their "(Clone)" name and returns
			// just one, so each call removes a single die of that colour.
			case "red"		: dice = GameObject.Find("redDice(Clone)"); break;
			case "blue"		: dice = GameObject.Find("blueDice(Clone)"); break;
			case "green"	: dice = GameObject.Find("greenDice(Clone)"); break;
			case "white"	: dice = GameObject.Find("whiteDice(Clone)"); break;
		}

		Destroy(dice);
		// Mode 0 decrements only while the counter is above zero, so the counters never go
		// negative.
		UpdateCount(color, 0);
	}

	/* Removing unvalid dices that are not broken */
	public void removeUnvalids()
	{
		GameObject[] tableDices = GameObject.FindGameObjectsWithTag("dice");
		
		foreach (GameObject dice in tableDices) {
			// A die is removed only when it rests on a face below its colour's threshold; broken
			// dice, touching no face checker, are kept so throwBroken can re-roll them.
			if(! dice.GetComponent<dicePhysics>().isValid && ! dice.GetComponent<dicePhysics>().broken)
				this.remove(dice); }
	}

	/* Restart the rolens */
	public void reset()
	{
		GameObject[] tableDices = GameObject.FindGameObjectsWithTag("dice");

		foreach (GameObject dice in tableDices)
			Destroy(dice);
			
		// Mode 2 zeroes every counter and label in one pass, so no colour is needed.
		UpdateCount(null, 2);
	}

	/******** Dice adding ********/
	public void addDice(string color)
	{
		GameObject dice = null;

		switch(color)
		{
			case "red"		: dice = redDice; break;
			case "blue"		: dice = blueDice; break;
			case "green"	: dice = greenDice; break;
			case "white"	: dice = whiteDice; break;
		}

		// New dice appear 3 units above the table origin, unrotated; the random torque then makes
		// each spawn tumble differently.
		GameObject newDice = Instantiate(dice, new Vector3(0, 3, 0), Quaternion.Euler(new Vector3(0,0,0)));
		newDice.GetComponent<Rigidbody>().AddTorque(Random.Range(-THROW_FORCE, THROW_FORCE), Random.Range(-THROW_FORCE, THROW_FORCE), Random.Range(-THROW_FORCE, THROW_FORCE));
			
		UpdateCount(color, 1);
	}

	/* Add a dice at random */
	public void addRandom()
	{
		// The integer overload excludes its upper bound, so colours 0 to 3 are drawn with equal
		// chance.
		int color = Random.Range(0, 4);
		string strColor = null;
		GameObject dice = null;

		switch(color)
		{
			case 0	: dice = redDice; strColor = "red"; break;
			case 1	: dice = blueDice; strColor = "blue"; break;
			case 2	: dice = greenDice; strColor = "green"; break;
			case 3	: dice = whiteDice; strColor = "white"; break;
		}

		GameObject newDice = Instantiate(dice, new Vector3(0, 3, 0), Quaternion.Euler(new Vector3(0,0,0)));
		newDice.GetComponent<Rigidbody>().AddTorque(Random.Range(-THROW_FORCE, THROW_FORCE), Random.Range(-THROW_FORCE, THROW_FORCE), Random.Range(-THROW_FORCE, THROW_FORCE));
			
		// Goes through the same counter path as addDice, so random spawns are counted under their
		// drawn colour.
		UpdateCount(strColor, 1);
	}

	/******** Minimum dice upper facecount management ********/
	public void updateNeededScore(string color)
	{
		Text label = null;
		Slider slider = null;
		
		switch(color)
		{
			// The slider value is truncated to an int for the threshold, while the label shows the
			// raw value.
			case "red"		: label = redScore; slider = redSlider; redMinScore = (int)slider.value; break;
			case "blue"		: label = blueScore; slider = blueSlider; blueMinScore = (int)slider.value; break;
			case "green"	: label = greenScore; slider = greenSlider; greenMinScore = (int)slider.value; break;
			case "white"	: label = whiteScore; slider = whiteSlider; whiteMinScore = (int)slider.value; break;
		}

		label.text = slider.value.ToString();
	}

	/******** Internal function ********/
	private void UpdateCount(string color, int mode)
	{
		// mode 1 adds one die of the colour, mode 2 resets everything, and any other value removes
		// one; for example two red adds and one red removal leave redNumber 1 and totalNumber 1.
		Text toModify = null;
		int number = 0;

		if(mode == 2) /* Full reset */
		{
			totalNumber = whiteNumber = greenNumber = blueNumber = redNumber = 0;
			countRed.text = countWhite.text = countGreen.text = countBlue.text = countTotal.text = 0.ToString();
		}

		else
		{
			switch(color)
			{
				case "red" :
					toModify = countRed;
					if(mode == 1) { redNumber++; totalNumber++; }
					else if(redNumber > 0) { redNumber--; totalNumber--; }
					number = redNumber;
					break;
				
				case "blue" :
					toModify = countBlue;
					if(mode == 1) { blueNumber++; totalNumber++; }
					else if(blueNumber > 0) { blueNumber--; totalNumber--; }
					number = blueNumber;
					break;
				
				case "green" :
					toModify = countGreen;
					if(mode == 1) { greenNumber++; totalNumber++; }
					else if(greenNumber > 0) { greenNumber--; totalNumber--; }
					number = greenNumber;
					break;

				case "white" :
					toModify = countWhite;
					if(mode == 1) { whiteNumber++; totalNumber++; }
					else if(whiteNumber > 0) { whiteNumber--; totalNumber--; }
					number = whiteNumber;
					break;
			}

			if(number >= 0) { toModify.text = number.ToString(); }
			if(totalNumber >= 0) { countTotal.text = totalNumber.ToString(); }
		}
	}

	/******** Maintaining lists ********/
	private void UpdateDicesList(string color)
	{
		Debug.Log("Update!");
		// Update passes "all", which matches no colour and falls to default, rescanning all four
		// tags; a colour name refreshes only that list, clearing the old array's entries before
		// replacing it.
		switch(color)
		{
			case "red":
				if(redDices != null) System.Array.Clear(redDices, 0, redDices.Length);
				redDices = GameObject.FindGameObjectsWithTag("redDice");
				break;
			
			case "green":
				if(greenDices != null) System.Array.Clear(greenDices, 0, greenDices.Length);
				greenDices = GameObject.FindGameObjectsWithTag("greenDice");
				break;

			case "blue":
				if(blueDices != null) System.Array.Clear(blueDices, 0, blueDices.Length);
				blueDices = GameObject.FindGameObjectsWithTag("blueDice");
				break;

			case "white":
				if(whiteDices != null) System.Array.Clear(whiteDices, 0, whiteDices.Length);
				whiteDices = GameObject.FindGameObjectsWithTag("whiteDice");
				break;

			default :
				redDices = GameObject.FindGameObjectsWithTag("redDice");
				greenDices = GameObject.FindGameObjectsWithTag("greenDice");
				blueDices = GameObject.FindGameObjectsWithTag("blueDice");
				whiteDices = GameObject.FindGameObjectsWithTag("whiteDice");
				break;
		}
	}

	/* Gathering dices in the middle of the table */
	public void gatherDices()
	{
		// The button only raises a flag; FixedUpdate applies the force on the next physics step
		// and clears the flag, so each click gives one push.
		gatherDicesOn = true;
	}

	/* Blast off all of the dices */
	public void throwAll()
	{
		throwAllOn = true;
	}

	/* Only blast off the broken dices */
	public void throwBroken()
	{
		throwBrokenOn = true;
	}

	/******** Hysics Update ********/
	void FixedUpdate()
	{
		GameObject[] tableDices;

		/* Applying a force to all dices to gather them */
		if(gatherDicesOn)
		{
			// Cleared before the forces are applied, so the push lasts a single physics step.
			gatherDicesOn = false;
			tableDices = GameObject.FindGameObjectsWithTag("dice");

			// Each die is pulled toward the world origin with a force proportional to its
			// distance: a die at (5, 0, 0) gets (-6, 0, 0).
			foreach (GameObject dice in tableDices)
				dice.GetComponent<Rigidbody>().AddForce(-dice.transform.position * GATHER_FORCE);
		} 

		/* Applying a force to broke dices to throw them */
		if(throwBrokenOn)
		{
			Vector3 direction;

			throwBrokenOn = false;
			tableDices = GameObject.FindGameObjectsWithTag("dice");

			foreach (GameObject dice in tableDices)
			{
				if(dice.GetComponent<dicePhysics>().broken)
				{
					// Broken dice are tossed nearly straight up: 8 upward with at most 1 sideways
					// on each horizontal axis, plus a random torque like a spawn.
					direction = new Vector3(Random.Range(-0.1f, 0.1f), 0.8f, Random.Range(-0.1f, 0.1f));
					dice.GetComponent<Rigidbody>().AddForce(direction * THROW_FORCE);
					dice.GetComponent<Rigidbody>().AddTorque(Random.Range(-THROW_FORCE, THROW_FORCE), Random.Range(-THROW_FORCE, THROW_FORCE), Random.Range(-THROW_FORCE, THROW_FORCE));
				}
			}
		}

		/* Applying a force to all dices to throw them */
		if(throwAllOn)
		{
			Vector3 direction;

			throwAllOn = false;
			tableDices = GameObject.FindGameObjectsWithTag("dice");

			foreach (GameObject dice in tableDices)
			{
				// Unlike throwBroken, the sideways part reaches up to 10 each way, scattering the
				// whole table.
				direction = new Vector3(Random.Range(-1f, 1f), 0.8f, Random.Range(-1f, 1f));
				dice.GetComponent<Rigidbody>().AddForce(direction * THROW_FORCE);
				dice.GetComponent<Rigidbody>().AddTorque(Random.Range(-THROW_FORCE, THROW_FORCE), Random.Range(-THROW_FORCE, THROW_FORCE), Random.Range(-THROW_FORCE, THROW_FORCE));
			}
		}
	}

	public void openOptions()
	{
		// If Options is already loaded, resume has only deactivated its menu and camera, so they
		// are shown again; otherwise the scene is loaded additively, keeping Main and its dice
		// alive.
		if(SceneManager.GetSceneByName("Options").isLoaded) 
		{
			optionsMenu.SetActive(true);
			optionsCamera.SetActive(true);
		}
		else { SceneManager.LoadScene("Options", LoadSceneMode.Additive); }
	}
}
