/*
 * Starts the Donald scene through the app bridge and sound manager. When the bridge calls
 * _CallChangeUserType, it adds one user subtree under this panel and tells that subtree's
 * GameManager whether it is a good user.
 */
using UnityEngine;
using Util;
using Entity;

public class DonaldPanel : MonoBehaviour
{
    void Start()
    {
        Debug.Log("DonaldPanel start");
        AppUnityBridge.Instance._OnDonaldStart();
        Singleton<SoundManager>.Instance.initDonald();
        
    }

    public void _CallChangeUserType(string userType)
    {
        Debug.Log("unity _CallChangeUserType");
        GameObject subUser = null;
        // The match ignores case, so "good" and "Good" both select the good user; any other value
        // loads nothing and adds no child.
        if (userType.ToUpper().Equals("GOOD"))
        {
            subUser = Resources.Load<GameObject>("Prefabs/Sub Good User");
            // The flag is set on the loaded prefab before AddChild clones it, so the new copy
            // starts with that value.
            subUser.GetComponent<GameManager>().IsGoodUser = true;
        }
        else if (userType.ToUpper().Equals("MONEY"))
        {
            subUser = Resources.Load<GameObject>("Prefabs/Sub Money User");
            subUser.GetComponent<GameManager>().IsGoodUser = false;
        }

        if (null != subUser)
        {
            NGUITools.AddChild(gameObject, subUser);
        }
    }
}
