/* -------------------------------------------------------------------*
 * Basics.cs : plain stand-in for Unity's value types and static
 * services, not Unity itself; the player sets the input.
 * -------------------------------------------------------------------*/
using System;

namespace UnityEngine {

public struct Vector3 {

	public float x, y, z;
	public static readonly Vector3 zero = new Vector3(0, 0, 0);

	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

	public float magnitude { get { return MathF.Sqrt(x * x + y * y + z * z); } }

	public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
	public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
	public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

	public override string ToString() { return $"({x:0.00}, {y:0.00}, {z:0.00})"; }
}

public struct Quaternion {

	public Vector3 euler;

	public static Quaternion Euler(Vector3 euler) { return new Quaternion { euler = euler }; }
}

public static class Random {

	static readonly System.Random generator = new System.Random();

	/* The upper bound is excluded */
	public static int Range(int min, int max) { return generator.Next(min, max); }

	/* Both bounds are included */
	public static float Range(float min, float max) { return min + (max - min) * (float) (generator.Next() / (double) (int.MaxValue - 1)); }
}

public static class Time {
	public static float deltaTime = 0.02f;
}

public enum KeyCode { Mouse0 }

public static class Input {

	/* Set by the player: the pointer, its movement in this frame, and the left button in this frame */
	public static Vector3 mousePosition, mouseDelta;
	public static bool mouse0;

	public static bool GetKey(KeyCode key) { return key == KeyCode.Mouse0 && mouse0; }

	public static float GetAxis(string axis) { return axis == "Mouse X" ? mouseDelta.x : axis == "Mouse Y" ? mouseDelta.y : 0; }
}

public static class Cursor {
	public static bool visible = true;
}

public static class Application {

	public static Action quitting;

	public static void Quit() { quitting?.Invoke(); }
}

/* Writes to standard error, as a player log */
public static class Debug {
	public static void Log(object message) { Console.Error.WriteLine(message); }
}
}
