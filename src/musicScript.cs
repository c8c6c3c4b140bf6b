using UnityEngine;

public class musicScript : MonoBehaviour {
	
	AudioSource speaker;

	/// <summary>
	/// Ten slots match the clips named 0 to 9 under Resources/Sounds.
	/// </summary>
	private bool[] available; // If the stream is already played, it can't be played again in the same "play list".
	private int currentIndex, songsPlayed;

	void Start()
	{
		speaker = GetComponent<AudioSource>();
        // All ten start as unplayed; relaunch sets them.
        available = new bool[10];
		relaunch();
	}

	void Update()
	{
		if(! speaker.isPlaying)
			changeSong();
	}

	/* Set avaible variable at defaut state */
	private void relaunch()
	{
		for(int i = 0;i < 10; i++)
			available[i] = true;

		songsPlayed = 0;
	}

	/* Loads the AudioClip of the current song */
	private AudioClip loadSong() { return Resources.Load<AudioClip>("Sounds/" + currentIndex); }

	/* Main musicScript public function */
	public void changeSong()
	{
		/* We still haven't played the ten songs in the stream */
		if(songsPlayed < 10)
		{
			/* We have to find a non-played song in this session */
			do { currentIndex = Random.Range(0, 10); }
           	while(! available[currentIndex]);
           
           	/* Updating so that we won't play the same stream twice */     
            available[currentIndex] = false;
            // After ten songs the next call only resets the list and plays nothing, and Update
            // retries on the following frame.
            songsPlayed ++;

            /* Loading and playing */
            speaker.clip = loadSong();
            speaker.Play();
        }

        /* We reinitiate the available array */
        else
            relaunch();
	}
}
