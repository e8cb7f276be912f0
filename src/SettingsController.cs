/*
 * Controls an animated settings panel: it opens the panel, fills its toggles from stored state and
 * saves the music and sound-effect mute flags that set each audio group's volume. The toggles show
 * the opposite of the mute flags, so a toggle that is on means not muted. Closing only fires an
 * exit trigger, and the panel is hidden when OnScreenCloseAnimationEnd is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsController : MonoBehaviour
{
    public const string MusicMuteStateKey = "MusicMute";
    public const string SFXMuteStateKey = "SFXMute";
    
    public Animator screenAnimator;
    public Button settingsButton;
    public Button closeButton;
    
    [Space]
    public Toggle notificationsToggle;
    public Toggle musicToggle;
    public Toggle sfxToggle;
    
    [Space]
    public Button languageButton;
    
    public Button hyperButton;

    [CustomHeader("Cheats")]
    public Button cheatsButton;

    /// <summary>
    /// Setting the flag also saves it and applies the volume right away, so callers need no further
    /// step.
    /// </summary>
    public bool MusicMuteState
    {
        get => ExtendedPlayerPrefs.GetBool(MusicMuteStateKey);
        set
        {
            ExtendedPlayerPrefs.SetBool(MusicMuteStateKey, value);
            UpdateMusicVolume();
        }
    }

    public bool SFXMuteState
    {
        get => ExtendedPlayerPrefs.GetBool(SFXMuteStateKey);
        set
        {
            ExtendedPlayerPrefs.SetBool(SFXMuteStateKey, value);
            UpdateSFXVolume();
        }
    }

    private void Awake()
    {
        settingsButton.onClick.AddListener(OnSettingsButtonPress);
        closeButton.onClick.AddListener(OnCloseButtonPress);
        notificationsToggle.onValueChanged.AddListener(OnNotificationToggleChange);
        musicToggle.onValueChanged.AddListener(OnMusicToggleChange);
        sfxToggle.onValueChanged.AddListener(OnSFXToggleChange);
        hyperButton.onClick.AddListener(OnHyperButtonPress);
    }

    /// <summary>
    /// Applies the saved mute flags at start so the volumes are right before the panel is ever
    /// opened.
    /// </summary>
    private void Start()
    {
        UpdateMusicVolume();
        UpdateSFXVolume();
    }

    private void OnSettingsButtonPress()
    {
        Hyper.AudioManager.PlaySoundFromCollection(RensaVia.AudioManagement.ACollectionType.ButtonPress);

        // Setting isOn raises onValueChanged when the value changes. That plays a click and writes
        // back the same stored value.
        notificationsToggle.isOn = NotificationScheduler.Enabled;
        musicToggle.isOn = !MusicMuteState;
        sfxToggle.isOn = !SFXMuteState;

        screenAnimator.gameObject.SetActive(true);
    }
    
    private void OnCloseButtonPress()
    {
        Hyper.AudioManager.PlaySoundFromCollection(RensaVia.AudioManagement.ACollectionType.CloseButtonPress);

        // The panel stays active until OnScreenCloseAnimationEnd is called.
        screenAnimator.SetTrigger("Exit");
    }

    public void OnScreenCloseAnimationEnd()
    {
        screenAnimator.gameObject.SetActive(false);
    }

    private void OnNotificationToggleChange(bool value)
    {
        NotificationScheduler.Enabled = value;
    }

    private void UpdateMusicVolume()
    {
        // Muted maps to -80 and unmuted to 0; no level in between is used.
        Hyper.AudioManager.SetVolumeLevelForTrack(RensaVia.AudioManagement.ACollectionGroup.MUSIC, MusicMuteState ? -80 : 0);
    }
    
    private void UpdateSFXVolume()
    {
        Hyper.AudioManager.SetVolumeLevelForTrack(RensaVia.AudioManagement.ACollectionGroup.SFX, SFXMuteState ? -80 : 0);
    }

    private void OnMusicToggleChange(bool value)
    {
        Hyper.AudioManager.PlaySoundFromCollection(RensaVia.AudioManagement.ACollectionType.ButtonPress);

        // The toggle shows sound as on, so the stored mute flag is its inverse.
        MusicMuteState = !value;
    }
    
    private void OnSFXToggleChange(bool value)
    {
        Hyper.AudioManager.PlaySoundFromCollection(RensaVia.AudioManagement.ACollectionType.ButtonPress);

        SFXMuteState = !value;
    }

    private void OnHyperButtonPress()
    {
        Hyper.AudioManager.PlaySoundFromCollection(RensaVia.AudioManagement.ACollectionType.ButtonPress);
        Application.OpenURL("https://rensavia.com/"); 
    }
}
