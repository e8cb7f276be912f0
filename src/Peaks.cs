/*
 * Moving hazard that travels along a fixed world direction during the level and spins its body
 * continuously. LevelManager events gate movement: start and continue arm a delay tween that
 * enables movement, and fail or complete stop that tween and halt. Each frame it measures how far
 * its position is from the point where its path meets the camera's view line. It starts an
 * additive camera shake when that distance falls under cameraDistanceToShake and ends the shake
 * when it rises back.
 */
using UnityEngine;

public class Peaks : MonoBehaviour
{
    public float moveSpeed;

    public float moveDelay;

    public float continueMoveDelay;
    private TweenElement moveDelayBeforeContinue;

    private bool move;

    [Space]
    public Transform body;
    public float rotationSpeed;

    [HideInInspector]
    [SerializeField]
    private Vector3 forwardDirection;

    [Space]
    public CameraShakeSettings nearbyShake;
    private bool shakeStarted;

    public float cameraDistanceToShake;
    /// <summary>
    /// Public for visibility only; CalculateDistanceToCamera overwrites it every frame.
    /// </summary>
    public float currentCameraDistance;

    private void Awake()
    {
        LevelManager.Instance.onLevelStart.AddListener(OnLevelStarted);
        LevelManager.Instance.onLevelFail.AddListener(OnLevelFail);
        LevelManager.Instance.onLevelContinue.AddListener(OnLevelContinue);
        LevelManager.Instance.onLevelComplete.AddListener(OnLevelComplete);
    }

    private void Update()
    {
        if (move)
        {
            // Moves in world space, so the object's own rotation does not bend the path.
            transform.Translate(forwardDirection * moveSpeed * Time.deltaTime, Space.World);
        }

        // The body spins even while movement is stopped.
        body.Rotate(Vector3.left * rotationSpeed * Time.deltaTime);

        CalculateDistanceToCamera();

        if (currentCameraDistance < cameraDistanceToShake)
        {
            // shakeStarted makes the shake start once on entering range and end once on leaving,
            // instead of every frame.
            if (!shakeStarted)
            {
                CameraController.Instance.StartAdditiveShake(nearbyShake);

                shakeStarted = true;
            }
        }
        else
        {
            if (shakeStarted)
            {
                CameraController.Instance.EndAdditiveShake();
                shakeStarted = false;
            }
        }
    }

    [ContextMenu("Set Forward Direction")]
    private void SetForwardDirection()
    {
        float sideA = 0.7071f;
        float sideB = 0.5f;
        float sideC = Mathf.Sqrt(Mathf.Pow(sideA, 2) + Mathf.Pow(sideB, 2));

        // Since sideC squared equals sideA squared plus sideB squared, the numerator reduces to
        // -2·sideA², so the cosine is -sideA/sideC.
        float angleRad = Mathf.Acos((Mathf.Pow(sideB, 2) - Mathf.Pow(sideA, 2) - Mathf.Pow(sideC, 2)) / (2 * sideA * sideC));

        float angleDeg = angleRad * 180 / Mathf.PI;

        // Subtracting 180 leaves -acos(sideA/sideC) about X, which is about -35.3 degrees for
        // these sides.
        transform.eulerAngles = Vector3.right * (angleDeg - 180);

        // Kept in a hidden serialized field, so the direction set by this editor action persists
        // into play mode.
        forwardDirection = transform.forward;
    }

    private Vector3 LineIntersection(Vector3 pointA, Vector3 pointADirection, Vector3 pointB, Vector3 pointBDirection)
    {
        Vector3 lineVec3 = pointB - pointA;
        Vector3 crossVec1and2 = Vector3.Cross(pointADirection, pointBDirection);
        Vector3 crossVec3and2 = Vector3.Cross(lineVec3, pointBDirection);

        // Projects onto the common normal of both directions to find how far along line A the
        // closest point lies. Parallel directions make crossVec1and2 zero, giving 0/0 = NaN, and a
        // NaN distance never compares below the shake threshold.
        float s = Vector3.Dot(crossVec3and2, crossVec1and2) / crossVec1and2.sqrMagnitude;
        return pointA + (pointADirection * s);
    }

    private void CalculateDistanceToCamera()
    {
        // Bottom-centre of the viewport at zero depth; together with the camera's forward it forms
        // the line compared against the path.
        Vector3 point = CameraController.Instance.Camera.ViewportToWorldPoint(new Vector3(0.5f, 0, 0));
        Vector3 pointDirection = CameraController.Instance.Camera.transform.forward;

        currentCameraDistance = (LineIntersection(point, pointDirection, transform.position, forwardDirection) - transform.position).magnitude;
    }

    private void OnLevelStarted()
    {
        // Each start or continue creates a new delay tween and replaces the stored one, so only
        // the latest can be stopped.
        moveDelayBeforeContinue = Tween.Delay(gameObject, "MoveDelay", false, moveDelay, (TweenElement tween) =>
        {
            move = true;
        });
    }

    private void OnLevelFail()
    {
        // The null check covers a fail that arrives before any delay tween was created.
        if (moveDelayBeforeContinue != null)
        {
            moveDelayBeforeContinue.Stop();
        }
        move = false;
    }

    private void OnLevelContinue()
    {
        moveDelayBeforeContinue = Tween.Delay(gameObject, "MoveDelay", false, continueMoveDelay, (TweenElement tween) =>
        {
            move = true;
        });
    }

    private void OnLevelComplete()
    {
        if (moveDelayBeforeContinue != null)
        {
            moveDelayBeforeContinue.Stop();
        }
        move = false;
    }
}
