/*
 * Sits on each of a die's six face checkers. While one overlaps an object named valueChecker, it
 * marks that face as touching on the parent's dicePhysics and sets isValid from the colour
 * threshold in UIScript. Leaving the overlap clears the mark, and dicePhysics treats a die with no
 * face marked as broken.
 */
using UnityEngine;

/* ------------------------------------------------------------------*
 * checkIfValid.cs : This script checks the dices different faces.
 * ------------------------------------------------------------------*/
public class checkIfValid : MonoBehaviour {

	private GameObject dice;

	void Start() { dice = transform.parent.gameObject; }
	
	/******** Set up the parameters ********/
	void OnTriggerStay(Collider other)
	{
		/* Ignore dices which collide themselves */
		if(other.gameObject.name == "valueChecker")
		{	
			int faceValue = 0, faceIndex = 0, minScore = 0;
			bool isValid = false;

			switch(gameObject.name)
			{
				// Checker names map face values 1 to 6 onto indices 0 to 5 of facesTouch.
				case "face1Up" 	: faceValue = 1; faceIndex = 0; break;
				case "face2Up"	: faceValue = 2; faceIndex = 1; break;
				case "face3Up"	: faceValue = 3; faceIndex = 2; break;
				case "face4Up"	: faceValue = 4; faceIndex = 3;	break;
				case "face5Up"	: faceValue = 5; faceIndex = 4; break;
				case "face6Up"	: faceValue = 6; faceIndex = 5; break;
			}

			switch(dice.name)
			{
				// The threshold is picked by the die's clone name: with redMinScore 4, face5Up on
				// a red die gives 5 >= 4 and so valid, while face3Up gives invalid.
				case "redDice(Clone)"	: minScore = UIScript.redMinScore; break;
				case "blueDice(Clone)"	: minScore = UIScript.blueMinScore; break;
				case "greenDice(Clone)"	: minScore = UIScript.greenMinScore; break;
				case "whiteDice(Clone)"	: minScore = UIScript.whiteMinScore; break;
			}

			/* Face is touching */
			dice.GetComponent<dicePhysics>().facesTouch[faceIndex] = true;

			/* Is the dice valid ? */
			if(faceValue >= minScore)
				isValid = true;
			else
				isValid = false;
			
			/* Update the dice */
			dice.GetComponent<dicePhysics>().isValid = isValid;
		}
	}

	/******** Face released ********/
	void OnTriggerExit(Collider other)
	{
		/* Ignore dices over dices */
		if(other.gameObject.name == "valueChecker")
		{
			int faceIndex = 0;

			switch(gameObject.name)
			{
				case "face1Up" 	: faceIndex = 0; break;
				case "face2Up"	: faceIndex = 1; break;
				case "face3Up"	: faceIndex = 2; break;
				case "face4Up"	: faceIndex = 3;	break;
				case "face5Up"	: faceIndex = 4; break;
				case "face6Up"	: faceIndex = 5; break;
			}

			// Only the touch mark is cleared; isValid keeps its last value until another face
			// reports.
			dice.GetComponent<dicePhysics>().facesTouch[faceIndex] = false;
		}
	}
}
