/*
 * Shows one consumable shop item, buys it on tap and, for items that stay in effect, shows whether
 * it is running. SetupElement must run after CurConsumption is set: it renders the price by
 * purchase method, sets the button by activation type and fills the texts. A successful purchase
 * then refreshes the state. The instant-cash item keeps its description tied to production speed,
 * and held items with a timer show a live countdown until the timer finishes.
 */
using System;
using Entity.Game.Base;
using UnityEngine;
using Entity.Game.Prop;
using Entity.Game.Prop.consumption;
using Entity.Game.Prop.item;
using Module;

public class ConsumptionItemUI : BaseShaderItem
{
    [HideInInspector]
    public BaseConsumption CurConsumption;

    public UILabel Name;
    public UILabel Cost;
    public UILabel Description;
    public UILabel buttonLabel;
    public UISprite Icon;
    public GameObject PriceMark;
    public GameObject ActionButton;
    public GameObject ActivedMark;
    public UILabel CoolDown;

    private const string STRING_FREE = "FREE";
    private const string STRING_BUY = "BUY";
    private string template;

    public void SetupElement()
    {
        switch (CurConsumption.purchaseMethod)
        {
            case BaseConsumption.PurchaseMethod.Dollar:
                PriceMark.SetActive(true);
                buttonLabel.text = STRING_BUY;
                Cost.text = "$" + CurConsumption.price;
                break;
            case BaseConsumption.PurchaseMethod.Diamond:
                PriceMark.SetActive(true);
                buttonLabel.text = STRING_BUY;
                Cost.text = CurConsumption.price + " `";
                break;
            case BaseConsumption.PurchaseMethod.Coins:
                // A coin price of zero or less shows as free with the price mark hidden; Cost is
                // not written in that case.
                if (CurConsumption.price <= 0)
                {
                    PriceMark.SetActive(false);
                    buttonLabel.text = STRING_FREE;
                }
                else
                {
                    PriceMark.SetActive(true);
                    buttonLabel.text = STRING_BUY;
                    Cost.text = CurConsumption.price + " &";
                }
                break;
            default:
                // Any other purchase method throws.
                throw new Exception("未支持的通货类型");

        }

        // Hold items show state or a countdown, while Consume items can be used again and again.
        if (CurConsumption.activeType == BaseConsumption.ActiveType.Hold)
        {
            this.RefreshButtonStatus();
        }
        else if (CurConsumption.activeType == BaseConsumption.ActiveType.Consume)
        {
            ActionButton.SetActive(true);
        }

        if (CurConsumption.name.Equals("Instant Cash"))
        {
            // The raw description is kept because it holds an <amount> placeholder that is filled
            // in again on each speed change.
            this.template = CurConsumption.desc;
            this.ProductSpeedChange(GameManager.Instance.OperatorStatus.GetCoinSpeed());
            // Keeps the amount and text in step with production speed; OnDestroy unsubscribes.
            GameManager.Instance.OperatorStatus.productSpeedRaised += this.ProductSpeedChange;
        }
        else
        {
            Description.text = CurConsumption.desc;
        }

        Name.text = CurConsumption.consumptionName;
        Icon.spriteName = CurConsumption.iconSprite;

        UIEventListener.Get(ActionButton).onClick = ApplyConsumption;
    }

    void OnDestroy()
    {
        GameManager.Instance.OperatorStatus.productSpeedRaised -= this.ProductSpeedChange;
        // Only the income boost item is unhooked from its timer here.
        if (CurConsumption.name.Equals("Income Boost"))
        {
            IHolderProduct incomeBoost = CurConsumption as IHolderProduct;
            TimerTask timerTask = incomeBoost.TimerTask();
            if (timerTask != null)
            {
                if (timerTask.CountDownEvent != null)
                {
                    timerTask.CountDownEvent -= CountCooldown;
                }
                if (timerTask.CountFinish != null)
                {
                    timerTask.CountFinish -= CountFinish;
                }
            }
        }
    }

    private void RefreshButtonStatus()
    {
        // Hidden first; the branches below then show the button, the countdown or the active mark.
        ActionButton.SetActive(false);
        IHolderProduct holderProduct = CurConsumption as IHolderProduct;
        if (holderProduct.Actived())
        {
            // A positive LastTime means a timed effect, so the countdown shows and follows the
            // timer when there is one; otherwise only the active mark shows.
            if (holderProduct.LastTime() > 0)
            {
                CoolDown.gameObject.SetActive(true);
                TimerTask timerTask = holderProduct.TimerTask();
                if (timerTask != null)
                {
                    timerTask.CountDownEvent += CountCooldown;
                    timerTask.CountFinish += CountFinish;
                }
            }
            else
            {
                ActivedMark.SetActive(true);
            }
        }
        else
        {
            ActionButton.SetActive(true);
        }
    }

    private void CountCooldown(TimeSpan _timeSpan)
    {
        // Pads minutes and seconds to two digits: 1 h 5 min 3 s shows as 1:05:03.
        String min = _timeSpan.Minutes >= 10 ? "" + _timeSpan.Minutes : "0" + _timeSpan.Minutes;
        String sec = _timeSpan.Seconds >= 10 ? "" + _timeSpan.Seconds : "0" + _timeSpan.Seconds;
        CoolDown.text = _timeSpan.Hours + ":" + min + ":" + sec;
    }

    private void CountFinish()
    {
        CoolDown.gameObject.SetActive(false);
        ActionButton.SetActive(true);
    }

    private void ProductSpeedChange(Libs.MoneyNumber.MoneyNumber productSpeed)
    {
        // The amount is the per-second speed times 18000 seconds, so a speed of 2 gives 36000. It
        // is written onto the item so that its Apply grants the amount shown.
        Libs.MoneyNumber.MoneyNumber amount = productSpeed * 5 * 3600;
        InstantCash instantCash = CurConsumption as InstantCash; 
        if (instantCash != null)
        {
            instantCash.CoinsAmount = amount;
        }
        Description.text = template.Replace("<amount>", amount.ToString());
    }

    public void ApplyConsumption(GameObject gameObject)
    {
        showLight();
        // The light plays on tap, before the purchase result is known.
        CurConsumption.Purchase(BuyResult);
    }

    private void BuyResult(bool isSuccess)
    {
        // A failed purchase changes nothing; Consume items keep their button as it was.
        if (!isSuccess) return;
        if (CurConsumption.activeType == BaseConsumption.ActiveType.Hold)
        {
            RefreshButtonStatus();
        }
    }

}
