/*
 * Keeps the chest's coin pile in step with its fill state: each frame exactly one of the "Many
 * Coins" and "Few Coins" children is active, and updateChestSkin swaps the two skin sprites.
 */
using UnityEngine;

namespace Module
{
    public class Chest : MonoBehaviour
    {
        public UISprite innerSkin;
        public UISprite outerSkin;

        private GameObject _manyCoinsObject;
        private GameObject _fewCoinsObject;

        void Start()
        {
            _manyCoinsObject = transform.Find("Many Coins").gameObject;
            _fewCoinsObject = transform.Find("Few Coins").gameObject;
        }

        public void updateChestSkin(string inner, string outer)
        {
            innerSkin.spriteName = inner;
            outerSkin.spriteName = outer;
        }

        private void Update()
        {
            _manyCoinsObject.SetActive(MinerGameDataCenter.Instance.IsChestFull());
            _fewCoinsObject.SetActive(!MinerGameDataCenter.Instance.IsChestFull());
        }
    }
}
