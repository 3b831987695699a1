/*
 * A single shop entry. Awake finds its two child labels by decoded names and shows the money and
 * cost values. A click plays a sound and starts an in-app purchase of its sku. On success it
 * reports an analytics event, adds coins, refreshes the shop total and shows a confirm popup; on
 * failure it shows an error popup.
 */
using UnityEngine;
using Rooster;

public class ShopItem : MonoBehaviour
{
    UILabel txtMoney;
	UILabel txtCost;
    public string sku;
    public float money;
    public int cost;
    void Awake()
    {
        txtMoney = transform.FindChild(EncryptManager.decode("IAoVI0EDBBc=")).GetComponent<UILabel>();
        txtCost = transform.FindChild(EncryptManager.decode("IAoVLUEeFQ==")).GetComponent<UILabel>();
        txtMoney.text = money + "$";
        txtCost.text = cost.ToString();
    }


    public void OnClick()
    {
        SoundManager.Instance.PlaySound(EncryptManager.decode("ITs+DFsZFQEGHA=="));

        InAppManager.Instance.PurchaseProduct(sku, (purchase) =>
            {
                if (purchase.success)
                {
                    GoogleAnalyticManager.Instance.ReportEvent(EventCategory.InAppSuccess, EncryptManager.decode("JwcCDUseEk4UDjs+O0dOUg==") + sku + EncryptManager.decode("VA5BI0EDBBdIFEg=") + money + EncryptManager.decode("VA5BLUEED05SDg==") + cost);
                    // The cost field, not money, is passed to SetCoin, and the success message
                    // shows cost as well.
                    GameSharedPref.SetCoin(cost);
                    ShopManager.Instance.UpdateMoney();
                    PopupConfirm.Instance.Show(EncryptManager.decode("JwcCDUseEg=="), EncryptManager.decode("LR0UTlwIAgsBWA1V") + cost + EncryptManager.decode("VBEOB0Ae"), null);
                }
                else
                {
                    PopupConfirm.Instance.Show(EncryptManager.decode("MhMIAksJ"), EncryptManager.decode("JAcTDUYMEgtIaAkcAgIQUw=="), null);
                }
            });
    }
}
