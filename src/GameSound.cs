/*
 * An asset bundling a clip, volume and pitch range; its Play methods send it to the scene's
 * AudioSystem.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "GS", menuName = "Game Sound", order = 1)]
public class GameSound : ScriptableObject
{
    public AudioClip clip;
    [SerializeField] private float _pitch = 1f;
    [SerializeField] private float pitchMax = 1f;
    public float volume = 1f;

    public bool randomPitch = false;
    public float pitch
    {
        get
        {
            // With randomPitch set, every read picks a new value between _pitch and pitchMax.
            return randomPitch ? Random.Range(_pitch, pitchMax) : _pitch;
        }
    }

    public void Play(Vector3 pos)
    {
        AudioSystem.inst.PlaySound(this, pos);
    }

    public void Play()
    {
        // With no position given, the sound plays at the AudioSystem's default target.
        AudioSystem.inst.PlaySound(this);
    }
}
