/*
 * An asset holding how many frames the hit flash lasts; the default is eight.
 */
using UnityEngine;

[CreateAssetMenu(fileName ="HAD", menuName = "Hit Animator Data", order = 1)]
public class HitAnimatorData : ScriptableObject
{
    public int totalFrames = 8;
}
