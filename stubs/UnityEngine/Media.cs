// Stand-in for UnityEngine's sound, texture, camera, Android bridge, UnityEvent and web request
// classes: sounds and Android calls go to the host (EngineHost), textures only know their size,
// and the camera draws nothing. Written from the scripts' calls; not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        /// <summary>Tells the host which clip played; a source that is off plays nothing.</summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null && isActiveAndEnabled) EngineHost.OnSound?.Invoke(clip.name);
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4,
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height)
        {
        }

        /// <summary>Takes the size of a PNG image; false for anything else.</summary>
        public bool LoadImage(byte[] data)
        {
            byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
            if (data == null || data.Length < 24 || !data.Take(8).SequenceEqual(signature)) return false;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            return new byte[0];
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture { get; set; }

        public void Render()
        {
        }
    }

    /// <summary>A widget's material: keeps the values its shader would get.</summary>
    public class Material : Object
    {
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public void SetInt(string name, int value)
        {
            ints[name] = value;
        }
    }

    /// <summary>Hands every call to the Android side that the host registered.</summary>
    public class AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            EngineHost.Android?.Invoke(className, methodName, args);
        }
    }
}

namespace UnityEngine.Events
{
    /// <summary>A listener kept in a view: a method name on a target object.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string method;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] List<PersistentCall> calls = new List<PersistentCall>();

        /// <summary>Calls the kept listeners with the arguments their methods take.</summary>
        protected void InvokeCalls(params object[] args)
        {
            foreach (PersistentCall call in calls.ToArray())
            {
                if (call.target == null) continue;
                MethodInfo m = Method(call.target.GetType(), call.method, args.Length) ?? Method(call.target.GetType(), call.method, 0);
                if (m == null) throw new MissingMethodException(call.target.GetType().Name, call.method);
                Messages.Invoke(m, call.target, m.GetParameters().Length == 0 ? null : args);
            }
        }

        static MethodInfo Method(Type t, string name, int count)
        {
            for (; t != null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == count) return m;
            return null;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void Invoke()
        {
            InvokeCalls();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void Invoke(T0 arg0)
        {
            InvokeCalls(arg0);
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void Invoke(T0 arg0, T1 arg1)
        {
            InvokeCalls(arg0, arg1);
        }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    /// <summary>Fetches a URL's bytes (a file:// URL or a server); done when SendWebRequest returns.</summary>
    public class UnityWebRequest
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly string url;

        UnityWebRequest(string url)
        {
            this.url = url;
        }

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public string error { get; private set; }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri);
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            try
            {
                var uri = new Uri(url);
                downloadHandler.data = uri.IsFile ? File.ReadAllBytes(uri.LocalPath) : client.GetByteArrayAsync(uri).GetAwaiter().GetResult();
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            return new UnityWebRequestAsyncOperation { isDone = true, progress = 1 };
        }
    }
}
