/*
 * One purchasable prop row in the bottom list. It shows name, description, price or bought state
 * from PropInfo and GamePackage, and starts a cash purchase through the app bridge when clicked.
 * GameManager sets PropInfo on creation and calls Refresh with a package. initView redraws the row
 * from both, and a finished cooldown asks the bridge to fetch packages again.
 */
using Entity.Prop;
using Util;
using UnityEngine;

namespace Module
{
    public class MoneyUserProp : MonoBehaviour, IMoneyProp
    {
        public PropInfo PropInfo;
        private bool _isBought;
        public UILabel _labelPropName;
        public UILabel _labelPropDesc;
        public UISprite _spriteItemBg;
        public UISprite _spritePropIcon;
        public GameObject _propPriceObject;
        public GameObject _propCooldownObject;
        public GameObject _activeIconObject;
        public GameObject _makemoreObject;

        public GamePackage GamePackage;
        private float _price;

        private void Start()
        {
            UIEventListener.Get(_spriteItemBg.gameObject).onClick = ItemClick;
            initView();
        }

        private void ItemClick(GameObject gameObject)
        {
            // The click is tracked even when the prop is already bought.
            AppUnityBridge.Instance._TrackCustomeEvent("donald","money_click",PropInfo.GameProduct.name);

            if(_isBought)
                return;
            // The price sent is _price, which initView sets only in its not-bought branch.
            var purchaseInfo = new PurchaseInfo
            {
                sku = PropInfo.GameProduct.sku,
                purchaseMethod = "cash",
                checkOnly = false,
                IapInfo = new IapInfo
                {
                    productId = PropInfo.ProductId,
                    price = _price
                },
            };
            AppUnityBridge.Instance._Purchase(purchaseInfo, null);
        }

        public void initView()
        {
            // Bought means a package exists with a remain_time other than zero; a null package
            // shows the prop for sale.
            _isBought = GamePackage != null && GamePackage.remain_time != 0;
            _propPriceObject.SetActive(!_isBought);
            _makemoreObject.SetActive(!_isBought);
            _activeIconObject.SetActive(false);
            // Deactivating the cooldown first means SetActive(isCooldown) below enables it again,
            // so Timer.OnEnable runs once more.
            _propCooldownObject.SetActive(false);
            if (_isBought)
            {
                // A positive remain_time shows the countdown; a negative one shows the active icon
                // instead.
                var isCooldown = GamePackage.remain_time > 0;
                _activeIconObject.SetActive(!isCooldown);
                // Milliseconds are truncated to whole seconds, e.g. 90500 becomes 90. Timer reads
                // this when it is enabled, so each Refresh restarts the countdown from the new time.
                _propCooldownObject.GetComponent<Timer>().TimeInSecond = (int) (GamePackage.remain_time / 1000);
                _propCooldownObject.GetComponent<Timer>().CountFinish = refreshPropStatus;
                _propCooldownObject.SetActive(isCooldown);

                _labelPropName.color = NGUIMath.HexToColor(0xF1C993FF);
                _spriteItemBg.color = NGUIMath.HexToColor(0x513237FF);
            }
            else
            {
                _labelPropName.color = NGUIMath.HexToColor(0x262020FF);
                _spriteItemBg.color = NGUIMath.HexToColor(0xFDF3D7FF);
                _price = PropInfo.price;
                _propPriceObject.GetComponent<UILabel>().text = "$" + PropInfo.price;
            }
            _labelPropName.text = PropInfo.GameProduct.name;
            _labelPropDesc.text = PropInfo.GameProduct.desc;
            
            // Only these three skus set the icon; other skus keep the sprite from the prefab.
            switch (PropInfo.GameProduct.sku)
            {
                case "giftgame_game_miner_golden_tool":
                    _spritePropIcon.spriteName =
                        _isBought ? "Makemore_Skill1_Pressed" : "Makemore_Skill1_Disable";
                    break;
                case "giftgame_game_miner_speed_up":
                    _spritePropIcon.spriteName =
                        _isBought ? "Makemore_Skill2_Pressed" : "Makemore_Skill2_Disable";
                    break;
                case "giftgame_game_miner_store_level_up":
                    _spritePropIcon.spriteName =
                        _isBought ? "Makemore_Skill3_Pressed" : "Makemore_Skill3_Disable";
                    break;
            }
        }

        private void refreshPropStatus()
        {
            AppUnityBridge.Instance._FetchUserPackage();
        }

        public void Refresh(GamePackage gamePackage)
        {
            GamePackage = gamePackage;
            initView();
        }

        public GameProduct GetGameProduct()
        {
            return PropInfo.GameProduct;
        }
    }
}
