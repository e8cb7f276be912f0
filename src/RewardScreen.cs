/*
 * Shows the reward won on a level. Open sets the reward's mesh and material, picks the sub screen
 * whose screenType matches the reward type, takes the title and share visibility from it, and
 * opens it. Awake hands every listed sub screen this screen so each hears the two animation-end
 * events, which the private handlers forward. The end of the enter animation also enables the back
 * button. Back sends a funnel event and loads the main menu, and Share takes a screenshot with
 * that reward type's share texts.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class RewardScreen : MonoBehaviour
{
    #region Variables

    public TextMeshProUGUI rewardTittleText;

    public Button backButton;
    [Space]
    public Button shareButton;
    public ShareScreenshootSettings screenshootShareSettings;

    private RewardSubScreen currentSubScreen;

    [Space]
    public MeshFilter meshFilter;
    public MeshRenderer meshRenderer;
    Animator animator;
    [Space]
    public List<RewardSubScreen> subScreens = new List<RewardSubScreen>();

    [HideInInspector]
    public UnityEvent onRewardOpenAnimationEnd = new UnityEvent();
    [HideInInspector]
    public UnityEvent onRewardEnterAnimationEnd = new UnityEvent();

    #endregion Variables

    #region Methods

    private void Awake()
    {
        animator = GetComponent<Animator>();
        backButton.onClick.AddListener(OnBackButtonPress);
        shareButton.onClick.AddListener(OnShareButtonPress);
        foreach (var subScreen in subScreens)
        {
            subScreen.Initialize(this);
        }
    }

    public void Open(RuntimeRewardData rewardData)
    {
        meshFilter.mesh = rewardData.RewardData.mesh;
        meshRenderer.material = rewardData.RewardData.material;
        // The list needs a sub screen for every reward type that can arrive here, because Find
        // returns the first match or null when none matches.
        currentSubScreen = subScreens.Find((screen) => screen.screenType == rewardData.Type);
        shareButton.gameObject.SetActive(currentSubScreen.canShare);
        rewardTittleText.text = currentSubScreen.tittle;
        currentSubScreen.Open();
        gameObject.SetActive(true);
    }
    void OnBackButtonPress()
    {
        // After the Welcome tutorial, the event names the loaded level and the mountain's restock
        // count, for example "<level> RestockTimes 2". Before it, the intro completion event is
        // sent instead.
        if (TutorialManager.Finished(TutorialKey.Welcome))
            FunnelManager.TrySendLevelEvent(string.Format("{0} RestockTimes {1}", GameManager.LoadedLevelData.dataName, GameManager.CurrentMountainData.RestockTimes));
        else
            FunnelManager.TrySendEvent("Intro Level Complete");
        GameManager.LoadMainMenu();
    }

    void OnShareButtonPress()
    {
        // The share texts come from the reward data of the sub screen that was last opened.
        screenshootShareSettings.shareTexts = RewardsAdministrator.GetDataByType(currentSubScreen.screenType).screenshootShareTexts.ToArray();
        screenshootShareSettings.TakeFullScreenshoot();
    }
    private void OnRewardOpenAnimationEnd()
    {
        onRewardOpenAnimationEnd.Invoke();
    }
    private void OnRewardEnterAnimationEnd()
    {
        // Ending the enter animation force-finishes the level-completed tutorial block and only
        // then lets the player press Back.
        TutorialManager.Blocks[TutorialKey.TutorialLevelCompleted].ForceFinish();
        backButton.interactable = true;
        onRewardEnterAnimationEnd.Invoke();
    }
    #endregion Methods
}
