/*
 * Pauses gameplay by setting the global time scale to zero and showing a pause screen. Resume and
 * home both set it back to one, and home then loads the main menu through GameManager. The pause
 * button is hidden until the tutorial level is completed.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseManager : MonoBehaviour
{
    public Button pauseButton;
    
    [Space] 
    public Button homeButton; 
    public Button resumeButton;

    public GameObject pauseScreen;

    private void Awake()
    {
        resumeButton.onClick.AddListener(OnResumeButtonPress);
        pauseButton.onClick.AddListener(OnPauseButtonPress);
        homeButton.onClick.AddListener(OnHomeButtonPress);
    }

    private void Start()
    {
        if (!TutorialManager.Finished(TutorialKey.TutorialLevelCompleted))
        {
            pauseButton.gameObject.SetActive(false);
        }
    }

    private void OnPauseButtonPress()
    {
        Hyper.AudioManager.PlaySoundFromCollection(RensaVia.AudioManagement.ACollectionType.ButtonPress);
        
        // Zero scale stops scaled time, which freezes physics and scaled animation, while UI
        // button clicks keep working.
        Time.timeScale = 0;

        pauseScreen.SetActive(true);
    }

    private void OnHomeButtonPress()
    {
        Hyper.AudioManager.PlaySoundFromCollection(RensaVia.AudioManagement.ACollectionType.ButtonPress);
        
        // Set back before leaving, because time scale is global and would otherwise stay at zero
        // in the main menu.
        Time.timeScale = 1;
        GameManager.LoadMainMenu();
    }

    private void OnResumeButtonPress()
    {
        Hyper.AudioManager.PlaySoundFromCollection(RensaVia.AudioManagement.ACollectionType.ButtonPress);
        
        Time.timeScale = 1;
        pauseScreen.SetActive(false);
    }
}
