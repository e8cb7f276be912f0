/*
 * Level UI singleton: opens the game-over screen when LevelManager reports a level fail and
 * mirrors coin changes into the counter text.
 */
using TMPro;
using UnityEngine;

public class LevelGUIController : Singleton<LevelGUIController>
{
    public RectTransform coinIcon;
    public TextMeshProUGUI coinCounterText;
    public GameOverScreen gameOverScreen;

    public override void Awake()
    {
        base.Awake();

        // Needs LevelManager.Instance to exist by this Awake; the listeners are never removed
        // here.
        LevelManager.Instance.onLevelFail.AddListener(OnLevelFail);
        LevelManager.Instance.onCoinCountChangeOnUI.AddListener(OnCoinCountChangeOnUI);
    }

    private void OnLevelFail()
    {
        gameOverScreen.Open();
    }

    private void OnCoinCountChangeOnUI(int newCount)
    {
        coinCounterText.text = newCount.ToString();
    }
}
