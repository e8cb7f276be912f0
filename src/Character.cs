using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The player's block. Swipes, the virtual flip buttons and the arrow keys ask for a flip; a flip
/// turns the block 90 degrees around the edge in the flip direction and lands it on the diagonal
/// neighbour platform, one floor up or down; with no platform there the block stays.
/// </summary>
public class Character : CharacterBase
{
    // Const and readonly

    const float FlipAngle = 90;
    // A flip covers one unit on the ground (two half-unit edge offsets).
    const float GroundCheckDistance = 1f;

    // Variables

    public float defaultFlipTime;
    public Transform modelRoot;
    public CharacterModel model;
    [Space]
    public VirtualSwipeZone swipeZone;
    public LayerMask platformLayerMask = ~0;

    [HideInInspector]
    public bool canFlip = true;

    // Made here rather than in Awake: other components subscribe to it in their own Awake.
    [HideInInspector]
    public UnityEvent onFlipEnd = new UnityEvent();

    CharacterTrapInteraction trapInteraction;
    CharacterDamagableInteraction damagableInteraction;
    CharacterHoleInteraction holeInteraction;

    VirtualButton leftButton;
    VirtualButton rightButton;

    Vector3 modelRootLocalPosition;
    Vector3 modelRootLocalScale;


    // Properties

    public CharacterFlipInfo FlipInfo { get; private set; }
    public Vector2Int PositionInLevel { get; private set; }
    public Vector3 Position => transform.position;
    /// <summary>
    /// Follows the block's position but not its turns, for things that sit over the block.
    /// </summary>
    public Transform PositionTransform { get; private set; }
    public Animator Animator { get; private set; }

    LevelManager Level => LevelManager.Instance;
    bool LevelEnded => Level != null && (Level.LevelFail || Level.LevelComplete);


    // Life cycle

    public override void Awake()
    {
        base.Awake();

        // The edge offsets are taken from the starting transform, before any flip turns it.
        FlipInfo = new CharacterFlipInfo(transform, defaultFlipTime);

        Animator = GetComponentInChildren<Animator>();

        trapInteraction = GetComponent<CharacterTrapInteraction>();
        damagableInteraction = GetComponent<CharacterDamagableInteraction>();
        holeInteraction = GetComponent<CharacterHoleInteraction>();

        PositionTransform = new GameObject("PositionTransform").transform;
        PositionTransform.SetParent(transform, false);
        KeepPositionTransformUpright();

        if (modelRoot != null)
        {
            modelRootLocalPosition = modelRoot.localPosition;
            modelRootLocalScale = modelRoot.localScale;
        }
    }

    void Start()
    {
        // The swipe zone turns drags and the arrow keys into swipes.
        if (swipeZone == null) swipeZone = FindObjectOfType<VirtualSwipeZone>();
        if (swipeZone != null) swipeZone.onSwipe.AddListener(OnSwipe);

        // The buttons fire every frame while held; a held button flips again as each flip ends.
        CharacterFlipButtonsController buttons = CharacterFlipButtonsController.Instance;
        if (buttons != null)
        {
            leftButton = buttons.leftButton;
            rightButton = buttons.rightButton;

            if (leftButton != null) leftButton.onPress.AddListener(OnLeftButtonPress);
            if (rightButton != null) rightButton.onPress.AddListener(OnRightButtonPress);
        }

        if (Level != null) Level.onLevelContinue.AddListener(OnLevelContinue);

        // The scene puts the block over the middle platform of the spawn floor.
        UpdatePositionInLevel();
    }

    void Update()
    {
        KeepPositionTransformUpright();
    }

    void OnDestroy()
    {
        if (swipeZone != null) swipeZone.onSwipe.RemoveListener(OnSwipe);
        if (leftButton != null) leftButton.onPress.RemoveListener(OnLeftButtonPress);
        if (rightButton != null) rightButton.onPress.RemoveListener(OnRightButtonPress);
        if (Level != null) Level.onLevelContinue.RemoveListener(OnLevelContinue);
    }


    // Input

    void OnSwipe(Vector2Int direction)
    {
        Flip(direction.x, direction.y);
    }

    void OnLeftButtonPress()
    {
        Flip(-1, FlipInfo.CurrentYDirection);
    }

    void OnRightButtonPress()
    {
        Flip(1, FlipInfo.CurrentYDirection);
    }


    // Flip

    /// <summary>
    /// x -1/1 flips left/right, y 1/-1 up/down. Mud under the block or an obstacle ahead may take
    /// the flip over (a small stuck flip or a bounce back); otherwise the block turns onto the
    /// neighbour platform, if one stands there.
    /// </summary>
    void Flip(int x, int y)
    {
        if (!canFlip || LevelEnded) return;

        FlipInfo.Update(transform.position, x, y);

        // The first flip starts the level
        if (Level != null && !Level.LevelStart) Level.StartLevel();

        // Stuck in mud
        if (trapInteraction != null && trapInteraction.Check()) return;

        // Obstacle ahead: bounce back
        if (damagableInteraction != null && damagableInteraction.Check()) return;

        // No platform at the target: the block stays. The ray from over the target reaches a
        // platform a floor up or down.
        ChunkBasePlatform platform = CheckForObjectTypeBelow<ChunkBasePlatform>(platformLayerMask);
        Vector3 overTarget = transform.position + FlipInfo.Forward * 2 + Vector3.up * GroundCheckDistance;
        ChunkBasePlatform target = CheckForObjectTypeBelow<ChunkBasePlatform>(overTarget, GroundCheckDistance * 2, platformLayerMask);
        if (platform == null || target == null) return;

        StartFlip(target.transform.position.y - platform.transform.position.y);
    }

    void StartFlip(float height)
    {
        canFlip = false;

        Vector3 startPosition = transform.position;
        Quaternion startRotation = transform.rotation;
        Vector3 pivot = FlipInfo.RotationPivot;
        Vector3 axis = FlipInfo.RotationAxis.normalized;
        float angle = FlipAngle * FlipInfo.Direction.y;

        // The turn around the edge alone does not end on the neighbour, so the difference is
        // spread over the flip and the block lands exactly one unit ahead, at the same height over
        // the target platform as over this one.
        Vector3 targetPosition = startPosition + FlipInfo.Forward * 2 + Vector3.up * height;
        Vector3 turnedPosition = pivot + Quaternion.AngleAxis(angle, axis) * (startPosition - pivot);
        Vector3 correction = targetPosition - turnedPosition;

        Tween.Create(gameObject, "Flip", false, 0, 1, FlipInfo.CurrentFlipTime, tween =>
        {
            Quaternion turn = Quaternion.AngleAxis(angle * tween.Value, axis);

            transform.rotation = turn * startRotation;
            transform.position = pivot + turn * (startPosition - pivot) + correction * tween.Value;

            KeepPositionTransformUpright();
        },
        tween =>
        {
            // Land upright on the neighbour platform
            transform.rotation = startRotation;
            transform.position = targetPosition;

            KeepPositionTransformUpright();

            EndFlip();
        });
    }

    void EndFlip()
    {
        UpdatePositionInLevel();

        onFlipEnd.Invoke();

        if (Level != null && Level.LevelFail) return;

        // Fall in a hole
        if (holeInteraction != null && holeInteraction.Check()) return;

        // Landing on mud
        if (trapInteraction != null) trapInteraction.CheckForFirstInteraction();

        // No flips after a fail or a completion
        if (LevelEnded) return;

        canFlip = true;
    }

    /// <summary>
    /// Reads the grid position from the platform below.
    /// </summary>
    void UpdatePositionInLevel()
    {
        ChunkBasePlatform platform = CheckForObjectTypeBelow<ChunkBasePlatform>(platformLayerMask);

        if (platform != null) PositionInLevel = platform.position;
    }

    void KeepPositionTransformUpright()
    {
        if (PositionTransform != null) PositionTransform.rotation = Quaternion.identity;
    }


    // Checks

    /// <summary>
    /// Casts a ray down from the block (or from origin) and gives the T on the first collider hit
    /// (or on its parents), or null.
    /// </summary>
    public T CheckForObjectTypeBelow<T>(LayerMask layerMask)
    {
        return CheckForObjectTypeBelow<T>(transform.position, GroundCheckDistance, layerMask);
    }

    T CheckForObjectTypeBelow<T>(Vector3 origin, float distance, LayerMask layerMask)
    {
        Ray ray = new Ray(origin, Vector3.down);

        if (Physics.Raycast(ray, out RaycastHit hit, distance, layerMask))
        {
            return hit.collider.GetComponentInParent<T>();
        }

        return default(T);
    }

    public IInteractable CheckForInteractableBelow(LayerMask layerMask)
    {
        return CheckForObjectTypeBelow<IInteractable>(layerMask);
    }


    // Continue

    /// <summary>
    /// The block is revived where it died and the tombstone of that death goes away.
    /// </summary>
    void OnLevelContinue()
    {
        // Undo the death animations on the model
        if (modelRoot != null)
        {
            modelRoot.localPosition = modelRootLocalPosition;
            modelRoot.localScale = modelRootLocalScale;
        }
        if (model != null) model.gameObject.SetActive(true);

        Health.Revive();

        if (Level.lastTombstone != null) Level.lastTombstone.Disappear();

        canFlip = true;
    }
}
