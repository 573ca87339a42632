/*
 * Downloads the picture at url when the component starts and shows it on texture. url must be set
 * before Start; texture only needs to be set by the time the download ends.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

namespace Util
{
    /// <summary>
    /// Loads the picture at url into texture, once its fields are set.
    /// </summary>
    public class LoadWebImg : MonoBehaviour
    {
        public UITexture texture;
        public string url;

        void Start()
        {
            StartCoroutine(Load());
        }

        IEnumerator Load()
        {
            UnityWebRequest request = UnityWebRequest.Get(url);
            yield return request.SendWebRequest();
            if (!string.IsNullOrEmpty(request.error))
            {
                Debug.Log("LoadWebImg " + url + " : " + request.error);
                yield break;
            }
            // The 2×2 size is only a placeholder; LoadImage resizes the texture to the decoded
            // image.
            Texture2D picture = new Texture2D(2, 2);
            picture.LoadImage(request.downloadHandler.data);
            texture.mainTexture = picture;
        }
    }
}
