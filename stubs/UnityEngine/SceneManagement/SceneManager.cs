// Stand-in for UnityEngine.SceneManagement (the engine is absent): scenes are built by builders that the host registers.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		readonly string sceneName;
		internal Scene(string name) { sceneName = name; }
		public string name => sceneName;
		public bool isLoaded => sceneName != null;
		public bool IsValid() => sceneName != null;
	}

	public static class SceneManager
	{
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		// Loads at the end of the frame: root objects not kept by DontDestroyOnLoad go, the scene's builder runs.
		public static void LoadScene(string sceneName) => Player.RequestScene(sceneName);
		public static Scene GetActiveScene() => Player.activeScene;

		internal static void RaiseSceneLoaded(Scene scene) => sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
		internal static void ClearHandlers() => sceneLoaded = null;
	}
}
