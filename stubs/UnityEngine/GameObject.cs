// Stand-in for the Unity engine (UnityEngine): game objects, components and the transform tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool inScene = true;
		internal bool dontDestroyOnLoad;
		bool active = true;

		public string tag = "Untagged";
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject(string name)
		{
			this.name = name;
			// Every object gets a RectTransform here. In Unity, an object made with this
			// constructor gets a plain Transform. So in this stub a cast of any object's transform
			// to RectTransform succeeds.
			transform = new RectTransform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } internal set { active = value; } }

		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			bool before = activeInHierarchy;
			active = value;
			if (before != activeInHierarchy) Engine.ActivationChanged(this, value);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component[] GetComponents() { return components.ToArray(); }

		public T GetComponentInChildren<T>()
		{
			foreach (Transform t in transform.Subtree())
				if (t.gameObject.activeInHierarchy && t.GetComponent<T>() != null) return t.GetComponent<T>();
			return default(T);
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			Engine.SerializerDefaults(c);
			components.Add(c);
			if (c is MonoBehaviour b && inScene) Engine.Registered(b);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public void SendMessage(string methodName) { Send(methodName, null, false); }

		public void SendMessage(string methodName, object value) { Send(methodName, value, true); }

		void Send(string methodName, object value, bool hasValue)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && Engine.Call(c, methodName, value, hasValue)) received = true;
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>Active objects only: "a/b" walks from a root object, a plain name searches them all.</summary>
		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (!go.activeInHierarchy || go.name != path[0] || (path.Length > 1 && go.transform.parent != null)) continue;
				Transform found = go.transform;
				for (int i = 1; i < path.Length && found != null; i++)
				{
					Transform child = found.FindChild(path[i]);
					found = child != null && child.gameObject.activeSelf ? child : null;
				}
				if (found != null) return found.gameObject;
			}
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }

		internal virtual Component Copy()
		{
			Component copy = (Component)MemberwiseClone();
			if (copy is MonoBehaviour b) b.awoken = b.enabledCalled = b.started = false;
			return copy;
		}

		/// <summary>What a player would see of this component, for the host's show command.</summary>
		public virtual string Describe() { return null; }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (this is MonoBehaviour b && b.awoken && gameObject.activeInHierarchy)
				{
					if (value) Engine.Wake(b);
					else Engine.Disable(b);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, enabledCalled, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.Start(this, null, routine); }

		public Coroutine StartCoroutine(string methodName) { return StartNamed(methodName, null, false); }

		public Coroutine StartCoroutine(string methodName, object value) { return StartNamed(methodName, value, true); }

		Coroutine StartNamed(string methodName, object value, bool hasValue)
		{
			IEnumerator body = Engine.Enumerator(this, methodName, value, hasValue);
			if (body == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Engine.Start(this, methodName, body);
		}

		public void StopCoroutine(string methodName) { Engine.Stop(this, methodName); }

		public void Invoke(string methodName, float time)
		{
			Engine.Schedule(this, time, () => Engine.Call(this, methodName));
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;
		Quaternion local = Quaternion.identity;

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentTransform; } set { SetParent(value); } }

		public Quaternion localRotation
		{
			get { return local; }
			set { local = value.x == 0 && value.y == 0 && value.z == 0 && value.w == 0 ? Quaternion.identity : value; }
		}

		public Vector3 position
		{
			// World position here is only the sum of local positions up the chain, ignoring the
			// parents' rotation and scale, which Unity applies. For example, a child at
			// localPosition (1,0,0) under a parent turned 90 degrees about y ends up at the
			// parent's position plus (1,0,0), not plus (0,0,-1).
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? local : parentTransform.rotation * local; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public int childCount { get { return children.Count; } }

		public void SetParent(Transform newParent) { SetParent(newParent, true); }

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			bool wasActive = gameObject.activeInHierarchy;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
			}
			if (wasActive != gameObject.activeInHierarchy) Engine.ActivationChanged(gameObject, !wasActive);
		}

		public Transform GetChild(int index) { return children[index]; }

		public Transform Find(string path)
		{
			Transform found = this;
			foreach (string part in path.Split('/'))
			{
				found = found.children.FirstOrDefault(c => c.name == part);
				if (found == null) return null;
			}
			return found;
		}

		public Transform FindChild(string path) { return Find(path); }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		/// <summary>
		/// A root transform reports index 0 here, and SetSiblingIndex does nothing on it. In Unity,
		/// a root's index is its place among the scene's root objects, and that place can be
		/// changed.
		/// </summary>
		public int GetSiblingIndex() { return parentTransform == null ? 0 : parentTransform.children.IndexOf(this); }

		public void SetSiblingIndex(int index)
		{
			if (parentTransform == null) return;
			List<Transform> siblings = parentTransform.children;
			siblings.Remove(this);
			siblings.Insert(Math.Max(0, Math.Min(index, siblings.Count)), this);
		}

		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		public void SetAsFirstSibling() { SetSiblingIndex(0); }

		public void Rotate(Vector3 eulers) { localRotation = local * Quaternion.Euler(eulers); }

		internal List<Transform> Subtree()
		{
			List<Transform> all = new List<Transform> { this };
			foreach (Transform child in children.ToArray()) all.AddRange(child.Subtree());
			return all;
		}

		internal virtual void CopyFrom(Transform source)
		{
			localPosition = source.localPosition;
			local = source.local;
			localScale = source.localScale;
		}

		public override string Describe()
		{
			Vector3 euler = local.eulerAngles;
			return euler == Vector3.zero ? null : "rotation " + euler;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta = new Vector2(100, 100);

		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }

		internal override void CopyFrom(Transform source)
		{
			base.CopyFrom(source);
			if (source is RectTransform r) { pivot = r.pivot; sizeDelta = r.sizeDelta; }
		}
	}
}
