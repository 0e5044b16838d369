// Stand-in for UnityEngine.SceneManagement: a load happens at the end of the frame, from the
// scenes the host registered with the Engine.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex)
		{
			Engine.SceneToLoad = sceneBuildIndex;
		}
	}
}
