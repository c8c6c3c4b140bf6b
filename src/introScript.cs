/*
 * Fades the intro image in, then after four seconds or a left click fades to black and loads
 * nextScene once the black overlay is fully opaque.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/* -------------------------------------------------------------------*
 * introScript.cs : This script deals with the intro scene.
 * -------------------------------------------------------------------*/
public class introScript : MonoBehaviour {

	private float timer;
	public Image blackFading;
    private bool fadingOut;
    public string nextScene;

	void Start()
	{
		Cursor.visible = false;
		timer = 4f;

		blackFading.CrossFadeAlpha(0, 2, false);	
	}

	void Update()
	{
		timer -= Time.deltaTime;
		
		/* First, display the intro image */
		if(timer <= 0 || Input.GetKey(KeyCode.Mouse0))
		{
			if(! fadingOut)
			{
	        	fadingOut = true;
	            blackFading.canvasRenderer.SetAlpha(0f);
	            // The overlay is reset to transparent and faded to opaque over one second;
	            // fadingOut makes this start once even while the button stays held.
	            blackFading.CrossFadeAlpha(1, 1, false);
       		}    
    	}
    	
    	/* Then switch to the menu */
    	if(fadingOut && blackFading.canvasRenderer.GetAlpha() == 1f)
    		SceneManager.LoadScene(nextScene, LoadSceneMode.Single);
	}
}
