// Stand-in for the Unity engine's scene loading: scenes are built by the builders that the host registers.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        public static void AddScene(string sceneName, Action build) => builders[sceneName] = build;

        // Ends every live object, with its coroutines and pending invokes, and builds the scene.
        public static void LoadScene(string sceneName) {
            Engine.Clear();
            InputField.ClearFocus();
            builders[sceneName]();
        }
    }
}
