/*
 * A serializable UnityEvent carrying a Color, so handlers can be set in the inspector.
 */
using UnityEngine.Events;

[System.Serializable] public class ColorChangedEvent : UnityEvent<UnityEngine.Color> { }
