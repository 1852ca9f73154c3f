/*
 * Turns purchase result messages into rewards or failure notices. PurchaseResult parses either a
 * tagged message split on '_' or, for a payment check, a bare product id. A success looks up the
 * matching RechargeContent by id and, for consumable money goods, shows a notice and adds
 * GoodsCount money through SaveDataManager. A failure code is mapped to one of three localized
 * messages.
 */
using UnityEngine;
using System.Collections.Generic;

public class InPurchaseManager : BaseSinglton<InPurchaseManager>
{
    #region 内购类型
    /// <summary>
    /// These values match the integer GoodsType field of the recharge data, which GetGoods casts to
    /// this enum.
    /// </summary>
    public enum GOODSTYPE
    {
        /// <summary>
        /// 消耗品
        /// </summary>
        consume = 1,
        /// <summary>
        /// 非消耗品
        /// </summary>
        nonconsume = 2,
        /// <summary>
        /// 订阅品
        /// </summary>
        subscription = 3
    }
    /// <summary>
    /// 购买的物品性质
    /// </summary>
    public enum GOODSPROPERTY
    {
        money = 1
    }
    #endregion
    /// <summary>
    /// Failure codes are cast straight to this enum; code 2 has no member, so it matches no case
    /// and shows nothing.
    /// </summary>
    private enum PurchaseFailType
    {
        Fail = 0,
        Cancel = 1,
        Unknown = 3,
    }

    public InPurchaseManager()
    {
    }

    public override void Init()
    {
        base.Init();
    }

    public void PurchaseResult(string resultMsg, bool isCheckPay = false)
    {
        if (isCheckPay == false)
        {
            // Example: "succ_12" splits into "succ" and "12", which grants product 12; "fail_1"
            // shows the Cancel message. A message without exactly one '_' is ignored, and
            // int.Parse throws if the second part is not a number.
            string[] split = resultMsg.Split('_');
            if (split.Length == 2)
            {
                if (split[0].Equals("succ"))
                {
                    int productID = int.Parse(split[1]);
                    GetGoods(productID);
                }
                else
                {
                    int failCode = int.Parse(split[1]);
                    ShowFailTips(failCode);
                }
            }
        }
        else
        {
            // In check-pay mode, the whole message is the product id, with no success tag.
            int productID = int.Parse(resultMsg);
            GetGoods(productID);
        }
    }

    private void GetGoods(int productID)
    {
        RechargeContent rechargeContent = null;
        // A linear scan over all recharge entries; the first matching id wins, and an unknown id
        // grants nothing.
        List<RechargeContent> rechargeContents = ContentManager.Instance.DataToList<RechargeContent>(ContentManager.Instance.DicRechargeContents);
        for (int i = 0; i < rechargeContents.Count; i++)
        {
            if (rechargeContents[i].Id == productID)
            {
                rechargeContent = rechargeContents[i];
                break;
            }
        }

        if (rechargeContent != null)
        {
            // Only goods that are both consumable and money are granted; any other type or
            // property combination is ignored.
            if ((GOODSTYPE)rechargeContent.GoodsType == GOODSTYPE.consume
                && (GOODSPROPERTY)rechargeContent.GoodsProperty == GOODSPROPERTY.money)
            {
                //pre增加钻石
                BaseDialog<InformDialog>.Instance.ShowInformOnly(LanguageManager.Instance.GetValueToFormat(6003003, rechargeContent.GoodsCount.ToString()), true);
                // The notice is shown before the money is added, and both use the same GoodsCount.
                SaveDataManager.Instance.AddMoney(rechargeContent.GoodsCount);
            }
        }
    }

    private void ShowFailTips(int failCode)
    {
        PurchaseFailType failType = (PurchaseFailType)failCode;
        switch (failType)
        {
            case PurchaseFailType.Fail:
                BaseDialog<InformDialog>.Instance.ShowInformOnly(LanguageManager.Instance.GetValue(6003004), false);
                break;
            case PurchaseFailType.Cancel:
                BaseDialog<InformDialog>.Instance.ShowInformOnly(LanguageManager.Instance.GetValue(6003005), false);
                break;
            case PurchaseFailType.Unknown:
                BaseDialog<InformDialog>.Instance.ShowInformOnly(LanguageManager.Instance.GetValue(6003006), false);
                break;
        }
    }
}
