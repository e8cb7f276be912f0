/*
 * An empty MonoBehaviour component with no fields, methods or behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsManager : MonoBehaviour
{
}
