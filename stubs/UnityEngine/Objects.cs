/* -------------------------------------------------------------------*
 * Objects.cs : plain stand-in for Unity's objects, not Unity itself:
 * game objects, components and their hierarchy, with only the members
 * the game's scripts and the player call.
 * -------------------------------------------------------------------*/
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public class Object {

	public string name;

	/* Copies the object with its children and components into the active scene */
	public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
	{
		GameObject clone = copy(original, null);
		clone.name = original.name + "(Clone)";
		clone.transform.position = position;
		clone.transform.eulerAngles = rotation.euler;
		SceneManagement.SceneManager.scenes[0].roots.Add(clone);
		return clone;
	}

	/* Public fields take the original's values; arrays are copied, not shared */
	static GameObject copy(GameObject original, Transform parent)
	{
		GameObject clone = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
		clone.transform.parent = parent;
		foreach(Component part in original.components)
		{
			Component made = part is Transform ? clone.transform : clone.AddComponent(part.GetType());
			foreach(FieldInfo field in part.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				object value = field.GetValue(part);
				field.SetValue(made, value is Array array ? array.Clone() : value);
			}
		}
		foreach(Transform child in original.transform.children)
			copy(child.gameObject, clone.transform);
		return clone;
	}

	/* Takes effect at the end of the frame */
	public static void Destroy(Object target)
	{
		if(target is GameObject gameObject)
			Engine.destroyed.Add(gameObject);
	}
}

public class GameObject : Object {

	public string tag = "Untagged";
	public bool activeSelf = true;
	public readonly Transform transform;
	public readonly List<Component> components = new List<Component>();

	/* A new object belongs to no scene until it is added to a scene's roots or to a parent */
	public GameObject(string name)
	{
		this.name = name;
		transform = AddComponent<Transform>();
	}

	public T AddComponent<T>() where T : Component { return (T) AddComponent(typeof(T)); }

	public Component AddComponent(Type type)
	{
		Component part = (Component) Activator.CreateInstance(type);
		part.gameObject = this;
		components.Add(part);
		return part;
	}

	public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
	public Component GetComponent(string type) { return components.Find(part => part.GetType().Name == type); }

	public void SetActive(bool value) { activeSelf = value; }
	public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

	/* Only active objects of the loaded scenes are found */
	public static GameObject Find(string name) { return Engine.objects().Find(found => found.name == name); }
	public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.objects().Where(found => found.tag == tag).ToArray(); }
}

public class Component : Object {

	public GameObject gameObject { get; internal set; }
	public Transform transform { get { return gameObject.transform; } }

	public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	public Component GetComponent(string type) { return gameObject.GetComponent(type); }

	/* Called once a frame, after Update, on the components of active objects */
	internal virtual void tick() {}
}

public class Behaviour : Component {
	public bool enabled = true;
}

public class MonoBehaviour : Behaviour {
	internal bool started;
}

public class Transform : Component {

	public Vector3 position, eulerAngles;
	internal readonly List<Transform> children = new List<Transform>();
	private Transform parentTransform;

	public Transform parent
	{
		get { return parentTransform; }
		set
		{
			parentTransform?.children.Remove(this);
			parentTransform = value;
			value?.children.Add(this);
		}
	}

	public Transform GetChild(int index) { return children[index]; }
	public void Rotate(Vector3 angles) { eulerAngles = eulerAngles + angles; }
}
}
