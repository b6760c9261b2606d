// A plain stand-in for the Unity engine: the UI components and scene loading that the scripts call.
namespace UnityEngine.UI {

	public class Text : Behaviour {
		public string text = string.Empty;
	}

	public class Button : Behaviour {
	}
}

namespace UnityEngine.SceneManagement {

	//Scenes are not part of this repository: loading one only records which was asked for
	public static class SceneManager {
		public static string requestedScene;

		public static void LoadScene(string sceneName){
			requestedScene = sceneName;
		}

		public static void LoadScene(int sceneBuildIndex){
			requestedScene = sceneBuildIndex.ToString();
		}
	}
}
