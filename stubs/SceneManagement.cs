// Stands in for Unity's scene manager. The build's scene list and the building of a loaded scene
// come from the host; a load takes effect at the end of the frame.
using System;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		public static string[] scenes = { };
		public static Action<int> build;
		internal static int active, pending = -1;

		public static void LoadScene(int sceneBuildIndex)
		{
			pending = sceneBuildIndex;
		}

		public static void LoadScene(string sceneName)
		{
			pending = Array.IndexOf(scenes, sceneName);
		}

		public static Scene GetActiveScene() => new Scene { name = scenes[active] };
	}
}
