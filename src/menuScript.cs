using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/* -------------------------------------------------------------------*
 * menuScript.cs : This script controls the different buttons in the
 * 				   menu scene.
 * -------------------------------------------------------------------*/
public class menuScript : MonoBehaviour {

	public Text label;

	void Start() { Cursor.visible = true; }

	/* Try to enter or quit the tavern */
	public void enterTheTavern() {
		label.text = "Loading...";
		// Single mode unloads the menu scene.
		SceneManager.LoadScene("Main", LoadSceneMode.Single);
	}

	public void exit() { 

        Application.Quit();

	}
}
