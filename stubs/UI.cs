// Stand-in for the Unity engine, not Unity itself: the UI components and scene loading that the
// game's scripts call.
using System;

namespace UnityEngine.UI
{
    public class Slider : Component
    {
        public float value;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    /// <summary>
    /// onClick holds what the inspector wires to the button.
    /// </summary>
    public class Button : Component
    {
        public Action onClick;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Loading is done at the start of the next frame, as in Unity.
    /// </summary>
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.sceneToLoad = sceneBuildIndex;
        public static void LoadScene(string sceneName) => LoadScene(Engine.scenes.FindIndex(s => s.name == sceneName));
    }
}

namespace UnityEngine.Animations
{
}
