using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using Util;

/// <summary>
/// Created on first access as a new empty object if none was registered.
/// </summary>
public class GameSceneManager : MonoBehaviour {

    private static GameSceneManager _instance;

    /// <summary>
    /// 单例
    /// </summary>
    public static GameSceneManager Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject();

                _instance = go.AddComponent<GameSceneManager>();
            }

            return _instance;
        }
    }

    private string sceneName;

    private AsyncOperation _loadSceneAsyncWithMode;

    void Start () {
	
	}
	
	void Update () {
	
	}

	#region 异步加载场景

	/// <summary>
	/// 异步加载场景
	/// </summary>
	/// <param name="sceneName"></param>
	public void LoadSceneAsync(string sceneName)
	{
		this.sceneName = sceneName;

		StartCoroutine("LoadSceneAsyncWithMode");
	}

	/// <summary>
	/// 同步加载场景
	/// </summary>
	/// <param name="sceneName"></param>
	public static void LoadSceneSync(string sceneName)
	{
		LoadSceneSyncWithMode (sceneName, (int)LoadSceneMode.Single);
	}

	/// <summary>
	/// 同步加载场景
	/// </summary>
	/// <param name="sceneName"></param>
	/// <param name="mode"></param>
	public static void LoadSceneSyncWithMode(string sceneName, int mode)
	{
		// The mode argument is not used; a scene already active is not reloaded.
		if (IsLoadedCurrentScene (sceneName)) {
			return;
		}

		SceneManager.LoadScene (sceneName);
	}

	/// <summary>
	/// 异步加载场景
	/// </summary>
	/// <returns></returns>
	IEnumerator LoadSceneAsyncWithMode()
	{
		if (IsLoadedCurrentScene (sceneName)) {

			Debug.Log ("IsLoadedCurrentScene");
			yield break;
		}

		_loadSceneAsyncWithMode = SceneManager.LoadSceneAsync(sceneName);

		// Holds activation so the scene waits at 0.9 progress, which Unity reports until
		// activation is allowed; isDone stays false meanwhile.
		_loadSceneAsyncWithMode.allowSceneActivation = false;

		while(!_loadSceneAsyncWithMode.isDone)
		{
			if (_loadSceneAsyncWithMode.progress >= 0.9f)
			{
				break;
			}

			yield return null;
		}

		Debug.Log ("Load Complete");

		// Half a second pause before activation; the host callback comes once the new scene is
		// active, when this object is already gone with the old one.
		yield return new WaitForSeconds(0.5f);

		_loadSceneAsyncWithMode.allowSceneActivation = true;

		_loadSceneAsyncWithMode.completed += delegate { AppUnityBridge.Instance._OnSceneLoaded (); };
	}

	#endregion

	/// <summary>
	/// 判断场景是否已经加载
	/// </summary>
	/// <param name="sceneName"></param>
	/// <returns></returns>
	private static bool IsLoadedCurrentScene(string sceneName)
	{
		return SceneManager.GetActiveScene ().name.Equals (sceneName);
	}
}
