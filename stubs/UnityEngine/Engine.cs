// Stand-in for the Unity player loop, the part the host drives; not Unity API. It holds the
// scene's objects, the frame clock, Start calls, coroutines, scene loads, clicks and what is heard.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 0.02f;

		// Builders of the scenes by build index, registered by the host.
		public static List<System.Action> Scenes = new List<System.Action>();
		// Names of the clips heard, for the host to print and clear.
		public static List<string> Heard = new List<string>();
		public static float Time { get; private set; }

		internal static List<GameObject> Objects = new List<GameObject>();
		internal static List<MonoBehaviour> Unstarted = new List<MonoBehaviour>();
		internal static List<Coroutine> Coroutines = new List<Coroutine>();
		internal static int SceneToLoad = -1;

		// A frame has something to do: a Start, a coroutine or a scene load.
		public static bool Pending
		{
			get { return SceneToLoad >= 0 || Coroutines.Count > 0 || Unstarted.Any(CanStart); }
		}

		static bool CanStart(MonoBehaviour script)
		{
			return script.enabled && script.gameObject.activeInHierarchy;
		}

		internal static void Awaken(MonoBehaviour script)
		{
			Unstarted.Add(script);
			script.Send("Awake");
		}

		public static void Frame()
		{
			Time += FrameTime;
			List<Coroutine> due = Coroutines.Where(c => c.wakeTime <= Time).ToList();
			foreach (MonoBehaviour script in Unstarted.Where(CanStart).ToList())
			{
				Unstarted.Remove(script);
				script.Send("Start");
			}
			foreach (Coroutine coroutine in due)
			{
				if (Coroutines.Contains(coroutine))
					coroutine.Step();
			}
			if (SceneToLoad >= 0)
				Load(SceneToLoad);
		}

		// Destroys the scene's objects but the kept ones, then builds the scene at that index.
		public static void Load(int index)
		{
			SceneToLoad = -1;
			foreach (GameObject obj in Objects.ToList())
			{
				Transform root = obj.transform;
				while (root.parent != null)
					root = root.parent;
				if (!root.gameObject.kept)
					Object.Destroy(obj);
			}
			Scenes[index]();
		}

		// Takes an object the host built out of the scene, as a prefab asset: it is not shown, run
		// or destroyed with a scene.
		public static GameObject Asset(GameObject obj)
		{
			Objects.Remove(obj);
			Unstarted.RemoveAll(s => s.gameObject == obj);
			foreach (Transform child in obj.transform)
				Asset(child.gameObject);
			return obj;
		}

		// Ends everything, kept objects too, for a fresh start.
		public static void Reset()
		{
			foreach (GameObject obj in Objects.ToList())
				Object.Destroy(obj);
			Unstarted.Clear();
			Coroutines.Clear();
			Heard.Clear();
			SceneToLoad = -1;
			Time = 0f;
			AudioListener.volume = 1f;
		}

		// A pointer click as Unity's event system sends it: to an active object's enabled handlers.
		public static void Click(GameObject target)
		{
			if (!target.activeInHierarchy)
				return;
			foreach (Component component in target.components.ToList())
			{
				if (component is IPointerClickHandler handler && ((Behaviour)component).enabled)
					handler.OnPointerClick(new PointerEventData());
			}
		}
	}
}
