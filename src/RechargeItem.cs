/*
 * Binds one shop entry's texts to an AlneNorProduct. When BtnBuy is pressed, it starts a purchase
 * through AlneNorAdManager using that product's Id. Price and old price are displayed from the
 * product as given, each with a leading dollar sign.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Shop entry. Both display and purchase come from the AlneNor product, so
/// AlneNorSetRechargeContent must be set before SetCom.
/// </summary>
public class RechargeItem : BaseComponet
{

    private Text _txtPrice;
    private Text _txtOldPrice;
	private Text _txtBtnBuy;
    private Text _txtName;
    private Text _txtDes;

    private Button _btnBuy;
    private RechargeContent _rechargeContent;
    private AlneNorProduct _alneNorRechargeContent;

    public RechargeItem(UIComType type, Transform father) : base(type, father)
	{

	}

    public override void Init()
    {
        base.Init();
        _txtPrice = ComTran.Find("TxtPrice").GetComponent<Text>();
        _txtOldPrice=ComTran.Find("TxtPrice/TxtOldPrice").GetComponent<Text>();
        _txtBtnBuy = ComTran.Find("BtnBuy/TxtBtn").GetComponent<Text>();
        _txtName = ComTran.Find("TxtName").GetComponent<Text>();
        _txtDes = ComTran.Find("TxtName/TxtValue").GetComponent<Text>();

        _btnBuy = ComTran.Find("BtnBuy").GetComponent<Button>();
        _btnBuy.onClick.AddListener(OnClickBtn);
    }

    public override void SetCom()
    {
        base.SetCom();

        if (_alneNorRechargeContent != null)
        {
            // Both prices are prefixed with "$" exactly as stored; a Price of 0.99 shows as
            // "$0.99".
            _txtPrice.text = "$" + _alneNorRechargeContent.Price;
            _txtOldPrice.text = "$" + _alneNorRechargeContent.OldPrice;
            _txtBtnBuy.text = LanguageManager.Instance.GetValue(6003001);
            _txtName.text = _alneNorRechargeContent.Name;
            _txtDes.text = _alneNorRechargeContent.Des;
        }
        else
        {
            // With no product, all five texts keep whatever they held before, including values
            // from an earlier binding.
            Debug.Log("AlneNor set rechargecontent first");
        }
    }

    public override void Recycle()
    {
        base.Recycle();
    }

    private void OnClickBtn()
    {
        // The purchase uses the product Id, not anything from the stored RechargeContent.
        AlneNorAdManager.Instance.InPurchasing(_alneNorRechargeContent.Id);
    }


    public RechargeContent SetRechargeContent
    {
		set { _rechargeContent = value; }
    }

    public AlneNorProduct AlneNorSetRechargeContent
    {
        set { _alneNorRechargeContent = value; }
    }
}
