/*
 * A UnityEvent type whose listeners receive three float values per invocation.
 */
using UnityEngine.Events;

public class HSVChangedEvent : UnityEvent<float, float, float> { }
