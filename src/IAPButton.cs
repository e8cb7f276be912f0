/*
 * Binds a UI button to one in-app purchase product. Awake looks up the product in the store
 * controller by a fixed prefix plus productId's string form and caches the Button. Start then
 * writes the store's localized title and price into whichever of those text fields are assigned.
 * Awake runs before Start, so Product is already set when Start reads it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class IAPButton : MonoBehaviour
{
    #region Variables

    public IAP_Product productId;

    public TextMeshProUGUI titleText;
    public TextMeshProUGUI descriptionText;
    public TextMeshProUGUI priceText;

    public Product Product { get; private set; }
    public Button Button { get; private set; }

    #endregion Variables

    #region Methods

    private void Awake()
    {
        Product = HyperStore.HyperStoreManager.m_StoreController.products.WithID("com.rensavia.goat." + productId);
        Button = GetComponent<Button>();
    }

    private void Start()
    {
        if (titleText != null)
        {
            titleText.text = Product.metadata.localizedTitle;
        }
        if (priceText != null)
        {
            priceText.text = Product.metadata.localizedPriceString;
        }
    }

    #endregion Methods
}
