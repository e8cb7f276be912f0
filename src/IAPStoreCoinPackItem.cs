/*
 * Shop entry that sells a coin pack. Awake wires its button to a purchase request for productId,
 * and Start shows the store's localized price. The purchase callback adds reward coins only when
 * it reports success.
 */
using HyperStore;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using TMPro;

public class IAPStoreCoinPackItem : MonoBehaviour
{
    public IAP_Product productId;

    Button button;

    public TextMeshProUGUI descriptionText;
    public TextMeshProUGUI costText;

    [Space]
    public int reward;

    private void Awake()
    {
        button = GetComponent<Button>();
        button.onClick.AddListener(OnButtonPress);
    }

    private void Start()
    {
        costText.text = HyperStoreManager.m_StoreController.products.WithID("com.rensavia.goat." + productId).metadata.localizedPriceString;
    }

    void OnButtonPress()
    {
        Hyper.IAP.PurchaseProduct(productId, (succes) =>
        {
            if (succes)
                CurrencyManager.CoinCount += reward;
        }, null);
    }
}
