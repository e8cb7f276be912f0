using System;
using UnityEngine.Events;

/// <summary>
/// Serializable one-argument UnityEvent, so the inspector can show and keep its listeners.
/// </summary>
[Serializable]
public class UnityEventT<T> : UnityEvent<T>
{
}

/// <summary>
/// Serializable two-argument UnityEvent.
/// </summary>
[Serializable]
public class UnityEventT<T0, T1> : UnityEvent<T0, T1>
{
}
