// Stand-in for UnityEngine's value types, assets, sound, Application and Random. Sprites and
// clips are blank placeholders; no sound device: the Engine keeps what would be heard.
namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z = 0f)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 one
		{
			get { return new Vector3(1f, 1f, 1f); }
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white
		{
			get { return new Color(1f, 1f, 1f); }
		}
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		public void Play()
		{
			AudioListener.Hear(clip);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			AudioListener.Hear(clip);
		}
	}

	public static class AudioListener
	{
		public static float volume = 1f;

		// Nothing is heard while the volume is 0.
		internal static void Hear(AudioClip clip)
		{
			if (volume > 0f)
				Engine.Heard.Add(clip.name);
		}
	}

	public static class Application
	{
		// A folder the host sets.
		public static string persistentDataPath { get; set; }

		// The host ends its loop on this.
		public static event System.Action quitting;

		public static void Quit()
		{
			if (quitting != null)
				quitting();
		}
	}

	public static class Random
	{
		static System.Random generator = new System.Random();

		// The upper bound is excluded.
		public static int Range(int minInclusive, int maxExclusive)
		{
			return generator.Next(minInclusive, maxExclusive);
		}
	}
}
