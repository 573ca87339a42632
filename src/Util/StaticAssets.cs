using UnityEngine;
using Util;

namespace Util
{
    public class StaticAssets : MonoBehaviour
    {
        private static StaticAssets _instance;

        void Awake()
        {
            // Survives scene loads; a copy from loading this scene again goes before its children wake.
            if (_instance != null)
            {
                DestroyImmediate(gameObject);
                return;
            }
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }
}
