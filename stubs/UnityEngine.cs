// Stand-in for the Unity engine: only what the game calls. MonoBehaviour.Frame runs one frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		/// <summary>
		/// Only GameObjects can be cloned here, unlike Unity, which clones any Object. Copies get
		/// fresh components with default values, whereas Unity copies component data.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object => (original as GameObject).Copy(original.name + "(Clone)") as T;
	}

	public class GameObject : Object
	{
		public List<Component> components = new List<Component>();
		public bool activeSelf = true;
		public RectTransform transform;
		public GameObject(string name) { this.name = name; transform = AddComponent(typeof(RectTransform)) as RectTransform; }
		public void SetActive(bool value) => activeSelf = value;
		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public T GetComponent<T>() where T : Component => GetComponent(typeof(T)) as T;
		public Component AddComponent(Type type)
		{
			var component = Activator.CreateInstance(type) as Component;
			component.gameObject = this;
			components.Add(component);
			return component;
		}
		internal GameObject Copy(string copyName)
		{
			var copy = new GameObject(copyName) { activeSelf = activeSelf };
			foreach(var component in components.Skip(1)) copy.AddComponent(component.GetType());
			foreach(Transform child in transform) child.gameObject.Copy(child.gameObject.name).transform.parent = copy.transform;
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public RectTransform transform => gameObject.transform;
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class Transform : Component, IEnumerable
	{
		List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localScale, localPosition;
		public Transform parent
		{
			get => parentTransform;
			set { parentTransform?.children.Remove(this); (parentTransform = value)?.children.Add(this); }
		}
		public int childCount => children.Count;
		/// <summary>
		/// Matches only a direct child's exact name, unlike Unity's Find, which also accepts a
		/// slash-separated path.
		/// </summary>
		public Transform Find(string childName) => children.Find(child => child.gameObject.name == childName);
		public void SetSiblingIndex(int index) { parent.children.Remove(this); parent.children.Insert(index, this); }
		public IEnumerator GetEnumerator() => children.GetEnumerator();
	}

	public class RectTransform : Transform { public Vector2 anchoredPosition, sizeDelta; }
	public struct Vector2 { public float x, y; }
	public struct Vector3 { public float x, y, z; public static Vector3 one => new Vector3 { x = 1, y = 1, z = 1 }; }
	public class Sprite : Object { }
	public class AudioClip : Object { public float length; }

	public class AudioSource : Component
	{
		public AudioClip clip;
		float end;
		public bool isPlaying => Time.time < end;
		/// <summary>
		/// Plays no sound; it only reports playing for the clip's length.
		/// </summary>
		public void Play() => end = Time.time + clip.length;
	}

	public static class AudioListener { public static float volume; }
	/// <summary>
	/// Always returns null here, whereas Unity returns the asset stored at that path.
	/// </summary>
	public static class Resources { public static Object Load(string path, Type type) => null; }
	public static class Debug { public static bool isDebugBuild; }
	public static class Time { public static float time; }
	public static class Application { public static string persistentDataPath, systemLanguage = "English"; }

	public static class Random
	{
		static System.Random source = new System.Random();
		public static int Range(int min, int max) => source.Next(min, max);
		public static float Range(float min, float max) => min + (float) source.NextDouble() * (max - min);
	}

	public static class Mathf
	{
		public static float Round(float value) => MathF.Round(value);
		public static float Ceil(float value) => MathF.Ceiling(value);
	}

	public class WaitForSeconds
	{
		public float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class MonoBehaviour : Component
	{
		class Routine { public string name; public IEnumerator body; public float due; }
		static List<Routine> routines = new List<Routine>();
		public static void print(object message) => Console.WriteLine(message);
		public void StartCoroutine(IEnumerator body) => Step(new Routine { body = body });
		public void StartCoroutine(string method) => Step(new Routine { name = method, body = GetType().GetMethod(method).Invoke(this, null) as IEnumerator });
		public void StopCoroutine(string method) => routines.RemoveAll(routine => routine.name == method);
		static void Step(Routine routine)
		{
			routines.Remove(routine);
			if(!routine.body.MoveNext()) return;
			routine.due = Time.time + ((routine.body.Current as WaitForSeconds)?.seconds ?? 0);
			routines.Add(routine);
		}
		public static void Frame(float seconds)
		{
			Time.time += seconds;
			foreach(var routine in routines.ToList()) if(routines.Contains(routine) && routine.due <= Time.time) Step(routine);
		}
		public static void StopAll()
		{
			routines.Clear();
			Time.time = 0;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component { public string text = ""; }
	public class Image : Component { public Sprite sprite; }

	public class Button : Component
	{
		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		public class ButtonClickedEvent : List<Action>
		{
			public void AddListener(Action listener) => Add(listener);
			public void Invoke() => this.ToList().ForEach(listener => listener());
		}
	}

	public class InputField : Component
	{
		public static InputField selected;
		public Text textComponent;
		public int characterLimit;
		public string text
		{
			get => textComponent.text;
			set => textComponent.text = characterLimit > 0 && value.Length > characterLimit ? value.Substring(0, characterLimit) : value;
		}
		public void Select() => selected = this;
	}
}

namespace UnityEngine.SceneManagement { }
namespace UnityEngine.EventSystems { }
