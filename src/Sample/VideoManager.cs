/*
 * Handles the host's result of a rewarded video: the JSON names where the video started and the
 * reward amount. Collect and comeback rewards play the coin animation and add the amount as extra
 * money or box coins; the float doubler either asks the host to buy the prop or extends the idle
 * multiplier.
 */
using UnityEngine;
using Entity;
using Entity.Prop;
using Libs.MoneyNumber;
using Module;
using Util;

namespace Sample
{
    public class VideoManager : MonoBehaviour
    {
        public VideoManager()
        {
        }

        /*
    * 激励视频播放接口
    */
        public void playResult(string info)
        {
            Debug.Log("play video " + info);

            PlayVideoInfo playVideoInfo = JsonUtility.FromJson<PlayVideoInfo> (info);
            MoneyNumber rewardNumber = new MoneyNumber (playVideoInfo.rewardNumber);

            switch (playVideoInfo.playVideoFrom) {
            case PlayVideoFrom.CollectDouble:
                GameObject.Find ("Collect Button").GetComponent<CollectGold>().StartCollectAnimation (rewardNumber);

                GameManager.Instance.AddExtraMoney(rewardNumber);
                break;
            case PlayVideoFrom.FloatVideoDouble:
                FloatVideoBtn obj=GameObject.Find ("FloatX2VideoContainer").GetComponent<FloatVideoBtn>();

                // When IsGoodUser is false no boost is given here; a purchase request with method
                // "video" and the prop's sku goes to the host instead.
                if (!GameManager.Instance.IsGoodUser) {
                    PurchaseInfo vip_info = new PurchaseInfo ();
                    vip_info.purchaseMethod = "video";
                    vip_info.sku = obj.PropInfo.GameProduct.sku;

                    AppUnityBridge.Instance._Purchase (vip_info, null);
                    break;
                }

                // Adds four hours (4 * 3600) to the time left, capped at
                // video_accelerate_time_limit hours; e.g. 3 h left and a 6 h limit give 21600, not
                // 25200.
                long tm_len =  obj.GetLeftTime () + 4 * 3600 > GameManager.Instance.DonaldConfig.video_accelerate_time_limit * 3600 ? 
                                        GameManager.Instance.DonaldConfig.video_accelerate_time_limit * 3600 : 
                                  obj.GetLeftTime () + 4 * 3600;

                // Before refreshCount sets _lastTime: a running boost is extended (1), a new one doubles (2).
                GameManager.Instance.OperatorStatus.ChangeIdleMultipler (obj._lastTime > 0 ? 1 : 2);
                obj.refreshCount (tm_len);


                obj.ShowDoubleDialog ();

                break;
            case PlayVideoFrom.CombackDouble:
                GameObject.Find ("Collect Button").GetComponent<CollectGold>().StartCollectAnimation (rewardNumber);

                GameManager.Instance.OperatorStatus.AddBoxCoins(rewardNumber);
                break;
            }
        }
    }
}
