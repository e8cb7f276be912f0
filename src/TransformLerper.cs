/*
 * Flies an object to a UI element. It reparents the object to the main camera or to the element's
 * canvas, then a Tween moves it along a sideways arc while blending rotation and scale. When the
 * tween finishes, the object is destroyed and the callback runs. One shared instance, found in the
 * scene or instantiated from Resources, supplies offsets, curves and timing, and successive moves
 * alternate the side of the arc unless a direction is given.
 */
using System;
using UnityEngine;

public class TransformLerper : MonoBehaviour
{
    private static TransformLerper instance;

    public float[] horizontalOffsets;
    /// <summary>
    /// Built from horizontalOffsets in Awake; GetNextElement supplies each move's arc width.
    /// </summary>
    private ShuffleList<float> horizontalShuffleOffsets;

    public float[] verticalOffsets;
    private ShuffleList<float> verticalShuffleOffsets;

    public AnimationCurve verticalOffsetCurve;
    public AnimationCurve timeCurve;

    /// <summary>
    /// Seconds to cross the main camera's full view height.
    /// </summary>
    public float timeBetweenBottomAndTop;
    /// <summary>
    /// World-space height of the main camera's view, measured in Awake between viewport y 0 and y
    /// 1.
    /// </summary>
    private float distanceBetweenBottomAndTop;

    /// <summary>
    /// Side of the last arc, 1 or -1; it starts at 0, so the first automatic move picks 1.
    /// </summary>
    private int lastHorizontalDirection;

    private static TransformLerper Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<TransformLerper>();
                if (instance == null)
                {
                    instance = Instantiate(Resources.Load<TransformLerper>("Prefabs/TransformLerper"));
                }
                
                if (instance == null) { Debug.LogError("Transform Lerper din't found in Prefabs/TransformLerper"); }
            }

            return instance;
        }
    }

    /// <summary>
    /// Unity runs Awake during Instantiate, so an instance loaded from Resources has these values
    /// ready before Instance returns.
    /// </summary>
    private void Awake()
    {
        distanceBetweenBottomAndTop = Camera.main.ViewportToWorldPoint(Vector3.up).y - Camera.main.ViewportToWorldPoint(Vector3.zero).y;
        horizontalShuffleOffsets = new ShuffleList<float>(horizontalOffsets);
        verticalShuffleOffsets = new ShuffleList<float>(verticalOffsets);
    }

    public static void MoveToCanvas(Transform transform, Transform canvasElement, Quaternion endRotation, Vector3 endScale, Action onMoveFinish, int horizontalDirection = 0)
    {
        Camera camera = Camera.main;

        Vector3 pos = camera.WorldToViewportPoint(transform.position);

        // Keeps the same screen point but puts the object 5 units from the camera, so after
        // parenting it moves in the camera's local space at a fixed depth.
        transform.position = camera.ViewportToWorldPoint(new Vector3(pos.x, pos.y, 5));
        transform.SetParent(camera.transform);

        Vector3 startPosition = transform.localPosition;
        Vector3 endPosition = camera.transform.InverseTransformPoint(canvasElement.position);
        // Keeps the start depth so only x and y change during the flight.
        endPosition.z = startPosition.z;

        // Duration is proportional to the vertical travel. For example, travelling half the view
        // height with timeBetweenBottomAndTop 1 gives 0.5 seconds, upward or downward.
        float moveDuration = Mathf.Abs((endPosition.y - startPosition.y) / Instance.distanceBetweenBottomAndTop) * Instance.timeBetweenBottomAndTop;

        Quaternion startRotation = transform.rotation;
        Vector3 startScale = transform.localScale;

        // A direction of 0 flips the last side (1 becomes -1; -1 or 0 becomes 1). Any other value
        // is stored negated, so horizontalDirection 1 gives -1.
        if (horizontalDirection == 0)
        {
            Instance.lastHorizontalDirection = Instance.lastHorizontalDirection == 1 ? -1 : 1;
        }
        else
        {
            Instance.lastHorizontalDirection = -horizontalDirection;
        }
        float horizontalOffset = Instance.horizontalShuffleOffsets.GetNextElement() * Instance.lastHorizontalDirection;

        // Copies the curve so the shared asset is not changed. The second key is moved to time
        // equal to the next vertical offset and value 1, which sets where along the flight the arc
        // is widest; the curve needs at least two keys.
        AnimationCurve verticalOffsetCurve = new AnimationCurve(Instance.verticalOffsetCurve.keys);
        verticalOffsetCurve.MoveKey(1, new Keyframe(Instance.verticalShuffleOffsets.GetNextElement(), 1));

        // The lambdas treat tween.Value as the progress fraction from 0 to 1 over moveDuration.
        Tween.Create(transform.gameObject, "TransformLerper", false, 0, 1.0f, moveDuration,
            (tween) =>
            {
                // Perpendicular to the travel direction in the XY plane. For a move straight up,
                // start minus end is (0,-1,0), and crossing it with forward gives (-1,0,0), so a
                // positive offset bends the path left.
                Vector3 sideOffset = Vector3.Cross((startPosition - endPosition).normalized, Vector3.forward).normalized;
                sideOffset *= verticalOffsetCurve.Evaluate(tween.Value) * horizontalOffset;

                // Position is eased by timeCurve, while rotation and scale below blend linearly
                // with tween.Value.
                transform.localPosition = Vector3.Lerp(startPosition, endPosition, Instance.timeCurve.Evaluate(tween.Value)) + sideOffset;

                transform.rotation = Quaternion.Lerp(startRotation, endRotation, tween.Value);
                transform.localScale = Vector3.Lerp(startScale, endScale, tween.Value);
            },
            (tween) => {
                // The moved object is always destroyed before onMoveFinish runs.
                Destroy(transform.gameObject);
                onMoveFinish?.Invoke();
            }
            );



    }

    /// <summary>
    /// Canvas variant: the object is reparented under the element's Canvas with no depth change,
    /// and the path is computed in that canvas's local space.
    /// </summary>
    public static void MoveToCanvasViaCanvas(Transform transform, Transform canvasElement, Quaternion endRotation, Vector3 endScale, Action onMoveFinish, int horizontalDirection = 0)
    {
        // canvasElement must sit under a Canvas, because the result is dereferenced directly.
        Transform canvasTransform = canvasElement.GetComponentInParent<Canvas>().transform;
        transform.SetParent(canvasTransform);



        Vector3 startPosition = transform.localPosition;
        Vector3 endPosition = canvasTransform.InverseTransformPoint(canvasElement.position);

        // Converts both points back to world space so the duration uses the same units as
        // distanceBetweenBottomAndTop.
        Vector3 startPos = canvasTransform.TransformPoint(startPosition);
        Vector3 endPos = canvasTransform.TransformPoint(endPosition);

        float moveDuration = Mathf.Abs((endPos.y - startPos.y) / Instance.distanceBetweenBottomAndTop) * Instance.timeBetweenBottomAndTop;

        Quaternion startRotation = transform.rotation;
        Vector3 startScale = transform.localScale;

        if (horizontalDirection == 0)
        {
            Instance.lastHorizontalDirection = Instance.lastHorizontalDirection == 1 ? -1 : 1;
        }
        else
        {
            Instance.lastHorizontalDirection = -horizontalDirection;
        }
        float horizontalOffset = Instance.horizontalShuffleOffsets.GetNextElement() * Instance.lastHorizontalDirection;

        AnimationCurve verticalOffsetCurve = new AnimationCurve(Instance.verticalOffsetCurve.keys);
        verticalOffsetCurve.MoveKey(1, new Keyframe(Instance.verticalShuffleOffsets.GetNextElement(), 1));

        Tween.Create(transform.gameObject, "TransformLerper", false, 0, 1.0f, moveDuration,
            (tween) =>
            {
                // Here the side offset is added in canvas local units, so the same
                // horizontalOffsets can give a different on-screen arc width than in MoveToCanvas.
                Vector3 sideOffset = Vector3.Cross((startPosition - endPosition).normalized, Vector3.forward).normalized;
                sideOffset *= verticalOffsetCurve.Evaluate(tween.Value) * horizontalOffset;

                transform.localPosition = Vector3.Lerp(startPosition, endPosition, Instance.timeCurve.Evaluate(tween.Value)) + sideOffset;

                transform.rotation = Quaternion.Lerp(startRotation, endRotation, tween.Value);
                transform.localScale = Vector3.Lerp(startScale, endScale, tween.Value);
            },
            (tween) => {
                Destroy(transform.gameObject);
                onMoveFinish?.Invoke();
            });
    }
}
