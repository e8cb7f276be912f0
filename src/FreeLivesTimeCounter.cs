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
    }
    private void Start()
    {

    }

    private void Update()
    {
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
    /// claim animation plays only when the count reaches 3.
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

        SetClaimState(newFreeLives == 3);
    }
}
