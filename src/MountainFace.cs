/*
 * Places and animates the mountain face at the last floor of a non-endless level. In endless mode
 * the object deactivates itself. Otherwise Start puts it at the last generated floor minus an
 * offset stored in the editor, Initialize sets the face and reward sprites, and StartAnimation
 * plays the prize animation and keeps a callback for its end.
 */
using System;
using UnityEngine;

public class MountainFace : MonoBehaviour
{
    public Transform transformPositionComparer;
    [HideInInspector]
    [SerializeField]
    private Vector3 offset;

    [Space]
    public SpriteRenderer faceSpriteRenderer;
    public SpriteRenderer rewardSpriteRenderer;

    private Action animationEndAction;

    private Animator animator;

    private void Awake()
    {
        if (GameManager.GameMode == GameMode.Endless)
        {
            gameObject.SetActive(false);
        }
        else
        {
            // The Animator is fetched only outside endless mode, so StartAnimation relies on a
            // non-endless level.
            animator = GetComponent<Animator>();
        }
    }

    private void Start()
    {
        // Subtracting the stored offset puts this object in the same relation to the last floor
        // that it had to the comparer when the offset was recorded.
        transform.position = LevelGenerator.Instance.floors[LevelGenerator.Instance.floors.Count - 1].transform.position
                            - offset;
    }

    [ContextMenu("Update Offset")]
    private void UpdateOffset()
    {
        // Editor context action; the offset is a hidden serialized field, so it has to be recorded
        // here before play.
        offset = transformPositionComparer.position - transform.position;
    }

    public void Initialize(RuntimeRewardData rewardData)
    {
        faceSpriteRenderer.sprite = GameManager.LoadedLevelData.mountainFaceSprite;
        rewardSpriteRenderer.sprite = rewardData.RewardData.icon;
    }

    public void StartAnimation(Action onAnimationEnd)
    {
        animationEndAction = onAnimationEnd;
        animator.SetTrigger("Prize");
    }

    private void OnAnimationEnd()
    {
        // Runs the callback from the latest StartAnimation call.
        animationEndAction();
    }
}
