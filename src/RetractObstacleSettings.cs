/*
 * Serializable timing settings for a retracting obstacle, saved to and loaded from JSON with
 * Unity's JsonUtility. Each behaviour block pairs a delay and a duration with a state name and
 * clip length that are hidden in the inspector and filled by Setup.
 */
using UnityEngine;

[System.Serializable]
public class RetractObstacleBehaviourSettings
{
    public float executionDelay;
    public float executionDuration;

    [SerializeField]
    [HideInInspector]
    private string stateName;
    [SerializeField]
    [HideInInspector]
    private float animationLength;

    /// <summary>
    /// Speed is clip length over the wanted duration: a 1 s clip over 0.5 s gives 2. A zero
    /// duration divides by zero.
    /// </summary>
    public float ExecutionSpeed => animationLength / executionDuration;
    public string StateName => stateName;

    public void Setup(string stateName, float animationLength)
    {
        this.stateName = stateName;
        this.animationLength = animationLength;
    }
}

[System.Serializable]
public class RetractObstacleSettings : SerializableLevelObject
{
    public float initialDelay;
    public RetractObstacleBehaviourSettings appear;
    public RetractObstacleBehaviourSettings disappear;

    public override string WriteJson()
    {
        jsonData = string.Empty;
        // JsonUtility writes public and [SerializeField] fields, so the hidden stateName and
        // animationLength are included.
        jsonData = JsonUtility.ToJson(this);

        return jsonData;
    }

    public override void ReadJson(string jsonData)
    {
        this.jsonData = jsonData;

        RetractObstacleSettings tempData = JsonUtility.FromJson<RetractObstacleSettings>(jsonData);

        // If FromJson gives null, the fields keep their current values, while jsonData still holds
        // the new text.
        if (tempData != null)
        {
            initialDelay = tempData.initialDelay;
            // The parsed behaviour objects are assigned as references, not copied field by field.
            appear = tempData.appear;
            disappear = tempData.disappear;
        }
    }
}
