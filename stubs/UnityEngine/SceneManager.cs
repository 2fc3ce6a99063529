// Stand-in for the Unity engine, which these machines lack: scene loading. There are no scene files:
// the host hands in the builder that lays out a level, as the engine would load its scene.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static Action<int> builder;
        private static int active;
        private static int? pending;

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = active };
        }

        /// <summary>The level becomes the active one at the end of the step.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            pending = sceneBuildIndex;
        }

        /// <summary>Destroys every object of the old level and builds the pending one.</summary>
        public static void LoadPending()
        {
            if (pending != null)
            {
                active = pending.Value;
                pending = null;
                PlayerLoop.Clear();
                builder(active);
            }
        }
    }
}
