/* -------------------------------------------------------------------*
 * Components.cs : plain stand-in for Unity's physics, camera, light and
 * audio components, not Unity itself. No body moves: forces and spins
 * only add up. Camera.ScreenToWorldPoint is a plain mapping: a screen
 * pixel moves the world point by 0.01 along x and y from the camera,
 * and z is the distance in front of it.
 * -------------------------------------------------------------------*/
using System;
using System.IO;

namespace UnityEngine {

public class Rigidbody : Component {

	public Vector3 force, torque;

	public void AddForce(Vector3 added) { force = force + added; }
	public void AddTorque(float x, float y, float z) { torque = torque + new Vector3(x, y, z); }
}

public class Collider : Component {}

public class Collision {
	public GameObject gameObject;
	public Vector3 relativeVelocity;
}

public class Halo : Behaviour {}

public class Camera : Behaviour {

	/* The first active camera tagged MainCamera */
	public static Camera main { get { return Engine.objects().Find(found => found.tag == "MainCamera" && found.GetComponent<Camera>() != null)?.GetComponent<Camera>(); } }

	public Vector3 ScreenToWorldPoint(Vector3 point) { return transform.position + new Vector3(point.x * 0.01f, point.y * 0.01f, point.z); }
}

public enum LightRenderMode { Auto, ForcePixel, ForceVertex }

public class Light : Behaviour {
	public float intensity = 1, range = 10;
	public LightRenderMode renderMode;
	public Rendering.LightShadowResolution shadowResolution;
}

public class AudioClip : Object {
	public float length;
}

public class AudioSource : Behaviour {

	public float volume = 1;
	public bool loop;
	private AudioClip playedClip;
	private float time;
	private bool playing, paused;

	/* A new clip stops the source */
	public AudioClip clip { get { return playedClip; } set { playedClip = value; playing = paused = false; } }
	public bool isPlaying { get { return playing; } }

	/* From the start, or on from where Pause left it */
	public void Play()
	{
		if(! paused) time = 0;
		paused = false;
		playing = playedClip != null;
	}

	public void Pause()
	{
		if(playing) { paused = true; playing = false; }
	}

	/* Plays until the clip's length has played in frames */
	internal override void tick()
	{
		if(playing && (time += Time.deltaTime) >= playedClip.length - 0.001f)
		{
			time = 0;
			playing = loop;
		}
	}
}

public static class Resources {

	/* The WAV clip at that path under the game's Resources folder, or null where there is none */
	public static T Load<T>(string path) where T : Object
	{
		string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".wav");
		if(typeof(T) != typeof(AudioClip) || ! File.Exists(file))
			return null;

		// Canonical WAV header: bytes per second at offset 28, data size at offset 40.
		byte[] wav = File.ReadAllBytes(file);
		return new AudioClip { name = Path.GetFileNameWithoutExtension(file), length = BitConverter.ToInt32(wav, 40) / (float) BitConverter.ToInt32(wav, 28) } as T;
	}
}

namespace Rendering {
	public enum LightShadowResolution { FromQualitySettings = -1, Low, Medium, High, VeryHigh }
}
}
