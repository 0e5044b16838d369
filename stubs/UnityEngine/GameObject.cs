// Stand-in for UnityEngine.GameObject: a name, components, a Transform and an active flag.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool kept;

		public Transform transform { get; internal set; }
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.Objects.Add(this);
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		// A component of that type or a subtype.
		public T GetComponent<T>()
		{
			foreach (Component component in components)
			{
				if (component is T found)
					return found;
			}
			return default(T);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			if (component is Transform replacement && transform != null)
			{
				// A RectTransform takes the Transform's place, as in Unity; add it before parenting.
				components.Remove(transform);
				transform = replacement;
			}
			components.Add(component);
			if (component is MonoBehaviour script)
				Engine.Awaken(script);
			return component;
		}

		internal override void Kill()
		{
			base.Kill();
			Engine.Objects.Remove(this);
			foreach (Component component in components.ToList())
				component.Kill();
			foreach (Transform child in transform.children.ToList())
				child.gameObject.Kill();
			transform.SetParent(null);
		}
	}
}
