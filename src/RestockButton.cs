/*
 * Shows the current mountain's countdown to restock each frame and calls Restock when it reaches
 * zero. Disable plays "Exit", and OnExitAnimationEnd then deactivates the object.
 */
using System;
using TMPro;
using Hyper;
using UnityEngine;
using UnityEngine.UI;

public class RestockButton : MonoBehaviour
{
    public TextMeshProUGUI leftTimeText;

    LevelSelectorMountain currentMountain;

    [HideInInspector]
    public Button button;
    private Animator animator;

    private void Awake()
    {
        button = GetComponent<Button>();
        animator = GetComponent<Animator>();
    }
    private void Start()
    {
        // The mountain is read in Start, after the Awake calls, and Update relies on it being set.
        currentMountain = LevelSelectorManager.Instance.CurrentMountain;
    }

    private void Update()
    {
        TimeSpan timeSpan = currentMountain.MountainData.LeftTimeForRestock;

        // "hh" is the hours part only, so 1 day 2 h 5 min shows "02:05:00".
        leftTimeText.text = timeSpan.ToString("hh\\:mm\\:ss");

        if (timeSpan == TimeSpan.Zero)
        {
            currentMountain.MountainData.Restock();
        }
    }

    public void SetActive(bool state)
    {
        gameObject.SetActive(state);
    }
    public void Enable()
    {
        gameObject.SetActive(true);
    }
    public void Disable()
    {
        // The object stays active until OnExitAnimationEnd runs.
        animator.SetTrigger("Exit");
    }

    private void OnExitAnimationEnd()
    {
        gameObject.SetActive(false);
    }
}
