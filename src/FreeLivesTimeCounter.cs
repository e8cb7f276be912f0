using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FreeLivesTimeCounter : MonoBehaviour
{
    public TextMeshProUGUI leftTimeText;
    public Image leftTimeSlider;
    public TextMeshProUGUI livesText;

    private Animator animator;

    private void Awake()
    {
        animator = GetComponent<Animator>();
        LivesManager.onFreeLivesChange.AddListener(OnFreeLivesChange);
    }
    private void Start()
    {
        OnFreeLivesChange(LivesManager.FreeLives);
    }

    /// <summary>
    /// Each frame shows the time to the next free life, fills the slider toward it, and refreshes
    /// the count, so a newly banked life shows at once.
    /// </summary>
    private void Update()
    {
        System.TimeSpan leftTime = LivesManager.LeftTimeForOneFreeLive;
        leftTimeText.text = leftTime.ToString("mm\\:ss");
        leftTimeSlider.fillAmount = 1f - (float)leftTime.TotalSeconds / LivesManager.TimeForAddFreeLive;
        OnFreeLivesChange(LivesManager.FreeLives);
    }

    /// <summary>
    /// The listener is removed on destroy so the static event does not keep calling a destroyed
    /// counter.
    /// </summary>
    private void OnDestroy()
    {
        LivesManager.onFreeLivesChange.RemoveListener(OnFreeLivesChange);
    }

    public void SetClaimState(bool newState)
    {
        animator.SetBool("Ready", newState);
    }
    /// <summary>
    /// With no free lives banked the bare count is shown; otherwise it gets a "+" prefix, and the
    /// claim animation plays only when the count reaches MaxFreeLives.
    /// </summary>
    private void OnFreeLivesChange(int newFreeLives)
    {
        if (LivesManager.FreeLives == 0)
        {
            livesText.text = newFreeLives.ToString();
        }
        else
        {
            livesText.text = string.Format("+{0}", newFreeLives);
        }

        SetClaimState(newFreeLives == LivesManager.MaxFreeLives);
    }
}
