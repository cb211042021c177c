// Stand-in for the engine's object model (UnityEngine): objects, game objects, components,
// behaviours and transforms, with Instantiate cloning, deferred Destroy and SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// A destroyed object is false and equal to null, as in the engine.
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (!a || !b) return !a && !b;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		/// <summary>Clones the object's game object with its components; returns the same kind as given.</summary>
		public static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = source.Clone();
			if (original is GameObject) return copy;
			return copy.components[source.components.IndexOf((Component)original)];
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Instantiate(original);
			Transform t = copy is GameObject ? ((GameObject)copy).transform : ((Component)copy).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0); }

		public static void Destroy(Object obj, float t)
		{
			if (!obj) return;
			if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				return;
			}
			Engine.destroys.Add(new KeyValuePair<Object, double>(obj, Engine.time + t));
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();

		/// <summary>A new game object is live in the scene (Engine.MakePrefab takes it out).</summary>
		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.live.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public T AddComponent<T>() where T : Component, new()
		{
			// This stub runs no Awake when a component is added, unlike Unity, which calls Awake
			// during AddComponent. Here the first call a behaviour gets is Start, in the next
			// Engine.Frame.
			T c = new T();
			c.owner = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.Find(c => type.IsInstanceOfType(c) && !c.destroyed); }
		public Component GetComponent(string type) { return components.Find(c => c.GetType().Name == type && !c.destroyed); }

		public void SendMessage(string methodName) { Send(methodName, new object[0]); }
		public void SendMessage(string methodName, object value) { Send(methodName, new object[] { value }); }

		void Send(string methodName, object[] args)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
				if (m == null || c.destroyed || !(c is MonoBehaviour)) continue;
				received = true;
				Engine.Call(c, m, m.GetParameters().Length == 0 ? new object[0] : args);
			}
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}

		public static GameObject Find(string name) { return Engine.live.Find(g => g.name == name && !g.destroyed); }

		// Copies every component with its field values; references to the original's own object
		// or components point at the clone's, and each material is the clone's own.
		internal GameObject Clone()
		{
			GameObject copy = new GameObject(name + "(Clone)");
			copy.components.Clear();
			foreach (Component c in components)
			{
				Component n = (Component)Activator.CreateInstance(c.GetType());
				n.owner = copy;
				copy.components.Add(n);
			}
			for (int i = 0; i < components.Count; i++)
				for (Type t = components[i].GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
					{
						if (f.IsNotSerialized) continue;
						object value = f.GetValue(components[i]);
						if (value is Material) value = new Material((Material)value);
						else if (ReferenceEquals(value, this)) value = copy;
						else if (value is Component && ((Component)value).owner == this) value = copy.components[components.IndexOf((Component)value)];
						f.SetValue(copy.components[i], value);
					}
			return copy;
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public Transform transform { get { return owner.transform; } }
		public Renderer renderer { get { return owner.GetComponent<Renderer>(); } }
		public GUIText guiText { get { return owner.guiText; } }

		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public Component GetComponent(string type) { return owner.GetComponent(type); }
		public void SendMessage(string methodName) { owner.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool started;

		/// <summary>Runs the routine at once up to its first yield; the frames resume it.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add(c);
			c.Resume();
			return c;
		}

		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal double resumeAt;
		internal bool done;

		internal void Resume()
		{
			done = !routine.MoveNext();
			WaitForSeconds wait = done ? null : routine.Current as WaitForSeconds;
			// Any yielded value other than WaitForSeconds resumes next frame, unlike Unity, where
			// yielding a started coroutine waits for it to finish. The wait here also ignores
			// Time.timeScale, while Unity's WaitForSeconds counts scaled time.
			resumeAt = wait == null ? Engine.time + Time.deltaTime / 2 : Engine.time + wait.seconds;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = new Quaternion(0, 0, 0, 1);
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public void Rotate(float x, float y, float z) { rotation = rotation * Quaternion.Euler(x, y, z); }

		public void Translate(float x, float y, float z, Transform relativeTo)
		{
			// A null relativeTo throws here, unlike Unity, which then moves the transform in world
			// space.
			position = position + relativeTo.rotation * new Vector3(x, y, z);
		}

		public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - position); }
	}
}
