/*
 * Shows the status_notification child on every frame the data center reports the chest as full,
 * and hides it otherwise.
 */
using UnityEngine;

namespace Module
{
    public class StatusArea:MonoBehaviour
    {
        private GameObject _statusNotificationObject;
        
        private void Start()
        {
            _statusNotificationObject = transform.Find("status_notification").gameObject;
        }
        
        private void Update()
        {
            _statusNotificationObject.SetActive(MinerGameDataCenter.Instance.IsChestFull());
        }
    }
}
