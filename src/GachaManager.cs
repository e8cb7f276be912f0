/*
 * Subscribes to coin count changes on wake and removes the subscription in OnDestroy, so the
 * currency manager's event stops calling this object once it is destroyed.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GachaManager : Singleton<GachaManager> {

    public Button gachaButton;
    public TextMeshProUGUI gachaButtonPriceText;

    public override void Awake () {
        base.Awake();
        CurrencyManager.onCoinCountChange.AddListener(OnCoinCountChange);
        AddGachaTutorialMainMenuEvent();
    }

    void Start () {
    }

    void OnDestroy () { 
        CurrencyManager.onCoinCountChange.RemoveListener(OnCoinCountChange);
    }

    private void AddGachaTutorialMainMenuEvent () {        
    }

    private void OnCoinCountChange(int newCointCount)
    {
    }
}
