// Stand-in for UnityEngine.Object: names, Destroy, DontDestroyOnLoad, Instantiate, and Unity's
// "== null" that is true for a destroyed object.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		internal virtual void Kill()
		{
			destroyed = true;
		}

		public static void Destroy(Object obj)
		{
			if (obj != null)
				obj.Kill();
		}

		// Kept objects outlive a scene load, with their children.
		public static void DontDestroyOnLoad(Object target)
		{
			((GameObject)target).kept = true;
		}

		/// <summary>
		/// Copies the object with its children and components into the scene. A copied script's
		/// references into the original point at the copy's own parts.
		/// </summary>
		public static GameObject Instantiate(GameObject original)
		{
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = Copy(original, null, copies);
			foreach (Object part in copies.Values)
			{
				MonoBehaviour script = part as MonoBehaviour;
				if (script == null)
					continue;
				foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					Object own;
					if (field.GetValue(script) is Object target && copies.TryGetValue(target, out own))
						field.SetValue(script, own);
				}
				Engine.Awaken(script);
			}
			return copy;
		}

		static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
		{
			GameObject copy = (GameObject)original.MemberwiseClone();
			copy.kept = false;
			copy.components = new List<Component>();
			copies[original] = copy;
			Engine.Objects.Add(copy);
			foreach (Component component in original.components)
			{
				Component part = (Component)component.MemberwiseClone();
				part.gameObject = copy;
				copy.components.Add(part);
				copies[component] = part;
			}
			copy.transform = (Transform)copies[original.transform];
			copy.transform.children = new List<Transform>();
			copy.transform.parent = null;
			copy.transform.SetParent(parent);
			foreach (Transform child in original.transform)
				Copy(child.gameObject, copy.transform, copies);
			return copy;
		}

		static bool IsNull(Object obj)
		{
			return ReferenceEquals(obj, null) || obj.destroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			return IsNull(x) ? IsNull(y) : !IsNull(y) && ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public override bool Equals(object other)
		{
			return base.Equals(other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	public class HideInInspector : System.Attribute
	{
	}
}
