/*
 * Writes mining speed and chest fill into a UILabel each frame by replacing the <speed>, <count>
 * and <amount> placeholders in the label's first text.
 */
using UnityEngine;

namespace Module
{
    public class StatusDesc : MonoBehaviour
    {
        private UILabel statusLabel;
        private string _statusTemplate;
        private const string GoodUserStatuTemplate = "[686258]Speed: [-][2871B3]{0} Coins/s \n [-][686258]Chest: {1}/{2} ";

        private void Awake()
        {
            statusLabel = GetComponent<UILabel>();
        }

        private void Update()
        {
            var speed = MinerGameDataCenter.Instance.GetCoinSpeed().ToString();
            var count = MinerGameDataCenter.Instance.GameStatus.current_box_coins.ToString();
            var amount = MinerGameDataCenter.Instance.GameStatus.box_capacity.ToString();
            RefreshStatus(speed, count, amount);
        }

        public void RefreshStatus(string speed, string count, string amount)
        {
            if (_statusTemplate == null)
            {
                // The template is captured once, before the first replacement, because after that
                // the label no longer holds the placeholders.
                _statusTemplate = statusLabel.text;
            }

            var finalStat = _statusTemplate
                .Replace("<speed>", speed)
                .Replace("<count>", count)
                .Replace("<amount>", amount);

            statusLabel.text = finalStat;
        }

        public void GoodUserRefreshStatus(string speed, string count, string amount)
        {
            // Uses the fixed colored format, with {0} as speed, {1} as count and {2} as capacity,
            // instead of the label's template.
            var tempStr1 = string.Format(GoodUserStatuTemplate, speed, count, amount);
            statusLabel.text = tempStr1;
        }
    }
}
