/*
 * Drives the menu's lives display. It shows the stored total, sends taps on the total to the
 * store, and turns claim presses into flying hearts that bank the free lives. Once infinite lives
 * are owned, either at start or through LivesManager's event, it shows "Infinite" and hides the
 * free-life counter. The event listener is removed in OnDestroy.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using RensaVia.AudioManagement;
using Hyper;


public class LivesController : Singleton<LivesController>
{
    public GameObject totalLivesCounter;
    public Button totalLivesButton;
    public Transform totalLivesHeart;
    public TextMeshProUGUI totalLivesText;

    [Space]
    public FreeLivesTimeCounter freeLivesTimeCounter;
    public GameObject claimHeartPrefab;
    public Button claimButton;
    
    public override void Awake()
    {
        base.Awake();
    }
    private void Start()
    {
        totalLivesButton.onClick.AddListener(OnTotalLivesButtonPress);
        claimButton.onClick.AddListener(OnClaimButtonPress);
        LivesManager.onInfiniteLivesObtain.AddListener(OnInfiniteLivesObtain);

        // The event fires only at the moment infinite lives are obtained, so a state that already
        // holds at scene start is applied directly here.
        if (LivesManager.InfiniteLives) OnInfiniteLivesObtain();
        else UpdateTotalLivesOnUI();
    }

    private void OnDestroy()
    {
        LivesManager.onInfiniteLivesObtain.RemoveListener(OnInfiniteLivesObtain);
    }

    private void OnMainMenuInteractionEnable()
    {
        
    }

    public void UpdateTotalLivesOnUI()
    {
        totalLivesText.text = LivesManager.TotalLives.ToString();
    }

    private void OnTotalLivesButtonPress()
    {
        if (LivesManager.InfiniteLives)
        {
            return;
        }

        StoreManager.Open(StoreScreenType.Lives, StoreScreenType.IAP);
    }

    private void OnClaimButtonPress()
    {
        // With nothing to claim, the claim button acts as a shortcut to the lives store.
        if (LivesManager.FreeLives == 0)
        {
            StoreManager.Open(StoreScreenType.Lives, StoreScreenType.IAP);
            return;
        }

        AudioManager.PlaySoundFromCollection(ACollectionType.PlayButtonPress);

        // One heart is spawned for each free life, for example 3 hearts for 3 lives. Each heart
        // refreshes the total text when its flight ends, so the number updates as the hearts
        // arrive.
        for (int i = 0; i < LivesManager.FreeLives; i++)
        {
            Transform heart = Instantiate(claimHeartPrefab, freeLivesTimeCounter.livesText.transform.position, Quaternion.identity).transform;
            heart.MoveToCanvas(totalLivesHeart, Quaternion.identity, heart.localScale / 2, UpdateTotalLivesOnUI);
        }

        // The total is raised before ResetFreeLives, because after the reset FreeLives reads 0 and
        // the lives would no longer be counted.
        LivesManager.TotalLives += LivesManager.FreeLives;

        LivesManager.ResetFreeLives();
    }

    private void OnInfiniteLivesObtain()
    {
        totalLivesText.text = "Infinite";
        freeLivesTimeCounter.gameObject.SetActive(false);
    }
}
