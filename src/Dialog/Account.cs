/*
 * Shows the account login flow. The click handler logs a tracking event and asks the native bridge
 * to check the login state. Each Show method loads a panel prefab from Resources and creates a
 * copy under the scene object named DonaldPanel.
 */
using UnityEngine;
using Entity;

namespace Dialog {
    /// <summary>
    /// 帐号登陆页展示入口
    /// </summary>
    public class Account : MonoBehaviour {

        public void CheckFaceBookLogin() {
            Util.AppUnityBridge.Instance._TrackCustomeEvent("donald", "good_click", "account");
            Util.AppUnityBridge.Instance._CheckFBLogin();
        }

        public void ShowLoginSuccess(string snsInfoStr) {
            GameObject prefab = Resources.Load<GameObject>("Prefabs/AccountLoginSuccessPanel");
            (prefab).GetComponent<AccountLoginSuccessPanel>().SnsInfo = JsonUtility.FromJson<SnsInfo>(snsInfoStr);
            // GameObject.Find returns null when DonaldPanel is missing or inactive, and reading
            // .transform on that null throws.
            GameObject panel = Instantiate(prefab, GameObject.Find("DonaldPanel").transform, false);
        }

        public void ShowLoginError() {
            GameObject prefab = Resources.Load<GameObject>("Prefabs/AccountLoginErrorPanel");
            GameObject panel = Instantiate(prefab, GameObject.Find("DonaldPanel").transform, false);
        }

        public void showNotLogin() {
            GameObject prefab = Resources.Load<GameObject>("Prefabs/AccountNotLoginPanel");
            GameObject panel = Instantiate(prefab, GameObject.Find("DonaldPanel").transform, false);
        }
    }
}
