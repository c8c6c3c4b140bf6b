/*
 * Handles each die's drag-and-throw, impact sounds and status halo. checkIfValid writes facesTouch
 * and isValid from the face triggers; Update derives broken from facesTouch every frame and, with
 * smart highlighting on, lights one of three child halos. The static settings are shared with
 * UIScript and optionsScript.
 */
using UnityEngine;

/* -------------------------------------------------------------------*
 * dicePhysics.cs : This script is responsible for the dice physics.
 * -------------------------------------------------------------------*/
public class dicePhysics : MonoBehaviour {

	private Vector3 dicePos, mousePos, direction;
	private Behaviour halo, haloValid, haloUnvalid, haloBroken;

	public AudioClip dice, diceShock;
	public static bool soundsEnabled = true;
	public bool isValid, broken;
	public bool[] facesTouch = new bool[6];

	private bool throwDice;
    public static float dicesVelocity, dicesVolume;
	public static bool smartHighlighting;

	void Start()
	{
		// Children 8, 9 and 10 hold the invalid, valid and broken halos; the die's own halo is
		// switched off after a throw.
		halo = (Behaviour) GetComponent("Halo");
		haloValid = (Behaviour) transform.GetChild(9).gameObject.GetComponent("Halo");
		haloUnvalid = (Behaviour) transform.GetChild(8).gameObject.GetComponent("Halo");
		haloBroken = (Behaviour) transform.GetChild(10).gameObject.GetComponent("Halo");

		halo.enabled = haloValid.enabled = haloUnvalid.enabled = false;
		
		isValid = false;
		broken = true;
	}

	void Update()
	{
		// broken is recomputed from scratch each frame: it stays true unless at least one face
		// checker is touching, and all halos are cleared first so at most one is lit.
		broken = true;

		haloBroken.enabled = false;
		haloValid.enabled = false;
		haloUnvalid.enabled = false;

		/* Check the facesTouch array */
		for (int i = 0; i < 6; i++)
		{
			if(facesTouch[i])
			{
				broken = false;
				break;
			}
		}

		if(smartHighlighting)
		{
			if(broken)
				haloBroken.enabled = true;

			else if(isValid)
				haloValid.enabled = true;

			else
				haloUnvalid.enabled = true;
		}
	}
  
	/* Set up a direction and a rotation while the dice is dragged */
	void OnMouseDrag()
    {
		// A z of 3 places the die 3 units in front of the camera under the cursor; the mouse axis
		// deltas of the last drag frame become the throw direction.
		mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 3f);
		dicePos = Camera.main.ScreenToWorldPoint(mousePos);

		transform.position = dicePos;
		transform.Rotate (new Vector3(3, 0, 3));

		direction = new Vector3(-Input.GetAxis("Mouse Y"), 0, Input.GetAxis("Mouse X"));
    }

	/* The dice falls off */
	void OnMouseUp()
    {
    	throwDice = true;
    }

	/******** Physics-related Updates ********/
    void FixedUpdate()
    {
    	if(throwDice)
    	{
    		throwDice = false;
    		// The force scales with dicesVelocity: at the default 0.7 a direction of (2, 0, 1)
    		// becomes (1.4, 0, 0.7).
    		GetComponent<Rigidbody>().AddForce(direction * dicesVelocity);
            GetComponent<Rigidbody>().AddTorque(-Input.GetAxis("Mouse X") * 500f, 500f, Input.GetAxis("Mouse Y") * 500f);
            halo.enabled = false;
    	}
    }

	/******** Sound effects ********/
    void OnCollisionEnter(Collision collision)
    {
        if (soundsEnabled)
        {
        	AudioSource source = GetComponent<AudioSource>();

        	if(collision.gameObject.tag == "dice")
        		source.clip = diceShock;

        	else 
        		source.clip = dice;

            // Harder hits play louder: at the default dicesVolume 0.5, an impact at 4 units per
            // second plays at 0.6.
            source.volume = 0.3f * dicesVolume * collision.relativeVelocity.magnitude;
            source.Play();
        }
    }
}
