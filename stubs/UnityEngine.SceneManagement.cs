// Stand-in for Unity's scene manager (namespace UnityEngine.SceneManagement), with the build's scene
// list: each scene name maps to the code that makes that scene's objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static readonly Dictionary<string, Action> buildScenes = new Dictionary<string, Action>();

        /// <summary>The scene loads at the end of the frame. Names match without regard to case.</summary>
        public static void LoadScene(string sceneName)
        {
            string known = buildScenes.Keys.FirstOrDefault(k => string.Equals(k, sceneName, StringComparison.OrdinalIgnoreCase));
            if (known == null)
                Debug.Log($"Error: scene '{sceneName}' is not in the build's scene list and can't be loaded");
            else
                EngineLoop.pendingScene = known;
        }
    }
}
