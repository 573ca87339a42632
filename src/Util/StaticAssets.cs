using UnityEngine;
using Util;

namespace Util
{
    public class StaticAssets : MonoBehaviour
    {
        void Awake()
        {
            // Survives scene loads, so loading this scene again adds another copy.
            DontDestroyOnLoad(gameObject);
        }
    }
}
