// Stand-in for UnityEngine.Transform and RectTransform: the hierarchy and local placement.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform>();

		public Transform parent { get; internal set; }
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public void SetParent(Transform newParent)
		{
			if (parent != null)
				parent.children.Remove(this);
			parent = newParent;
			if (parent != null)
				parent.children.Add(this);
		}

		public void SetAsFirstSibling()
		{
			parent.children.Remove(this);
			parent.children.Insert(0, this);
		}

		// A direct child by name.
		public Transform Find(string name)
		{
			// Unlike Unity, whose Find also follows a slash-separated path, only a direct child's
			// exact name matches here.
			return children.FirstOrDefault(c => c.gameObject.name == name);
		}

		public IEnumerator GetEnumerator()
		{
			return children.GetEnumerator();
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 offsetMin;
		public Vector2 offsetMax;
	}
}
