using UnityEngine;

/* -------------------------------------------------------------------*
 * candleLight.cs : Allows the light source to flicker like a candle.
 * -------------------------------------------------------------------*/
public class candleLight : MonoBehaviour {

	private Light candle;
	private float intensity, range;
	
	public float maxIntensity, minIntensity, posRange, maxDuration;
	public int maxRange, minRange;

	private Vector3 centerPos, offSet;
	private float duration; // Time between two random changing

	void Start() 
	{
		candle = GetComponent<Light>();
		// The first change happens after a full maxDuration.
		duration = maxDuration;
		centerPos = transform.position;
	}
	
	/* The different exctinctions power changes only if the timer sets to zero */
	void Update()
	{
		duration -= Time.deltaTime;
		if(duration <= 0)
		{
			duration = maxDuration;
			// Each offset is taken from the stored centre, so the light never drifts away from it.
			transform.position = centerPos;

			offSet = new Vector3(centerPos.x + Random.Range(-posRange, posRange), centerPos.y, centerPos.z + Random.Range(-posRange, posRange));
			intensity = Random.Range(minIntensity, maxIntensity);

			candle.intensity = intensity;
			// Integer Range excludes maxRange, so the range is minRange to maxRange - 1.
			candle.range = Random.Range(minRange, maxRange);
			transform.position = offSet;
		}
	}
}
