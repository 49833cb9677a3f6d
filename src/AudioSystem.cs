/*
 * Plays one-shot sounds by cycling through a fixed pool of child AudioSource objects, and plays
 * music on a separate serialized source. Awake builds the pool once, sized by channels. Each
 * PlaySound call takes the next channel in turn, whatever that channel is still playing. The
 * static inst accessor finds the scene instance the first time it is used and caches it.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioSourceX : MonoBehaviour
{
    public AudioSource source;
    public Transform transf;

    /// <summary>
    /// Builds a new GameObject holding both components, caches its transform, and parents it under
    /// the given transform, so each pooled channel can be positioned on its own.
    /// </summary>
    public static AudioSourceX Create(string name, Transform parent)
    {
        var go = new GameObject(name);
        var asource = go.AddComponent<AudioSourceX>();

        asource.source = go.AddComponent<AudioSource>();
        asource.transf = go.transform;
        asource.transf.SetParent(parent);

        return asource;
    }
}

public class AudioSystem : MonoBehaviour
{
    public int channels = 16;
    /// <summary>
    /// Index of the pool slot the next PlaySound uses, wrapping within 0..channels-1.
    /// </summary>
    private int channel = 0; //current selected channel

    private static AudioSystem _inst;
    public static AudioSystem inst
    {
        get
        {
            if (_inst == null) _inst = FindObjectOfType<AudioSystem>();
            return _inst;
        }
    }

    private AudioSourceX[] sources;

    [SerializeField] private AudioSource musicSource;
    [SerializeField] private Transform defTarget;

    private void Awake()
    {
        CreateSources();
    }

    private void CreateSources()
    {
        // The array is sized from channels once, here; PlaySound wraps with the same field, so
        // channels must not change after Awake.
        sources = new AudioSourceX[channels];

        var transf = transform;
        for (int i = 0; i < sources.Length; i++)
        {
            sources[i] = AudioSourceX.Create("Channel " + i, transf);
        }
    }

    public void PlaySound(GameSound sound)
    {
        // Sounds without a position are placed at defTarget, so defTarget must be assigned before
        // this is called.
        PlaySound(sound, defTarget.position);
    }

    private AudioSourceX asBuf;
    public void PlaySound(GameSound sound, Vector3 pos)
    {
        asBuf = sources[channel];
        asBuf.source.clip = sound.clip;
        // GameSound.pitch is read once per play, so a random-pitch sound gets a new pitch each
        // time.
        asBuf.source.pitch = sound.pitch;
        asBuf.source.volume = sound.volume;
        asBuf.transf.position = pos;

        asBuf.source.Play();

        // Round robin: with 16 channels, the 17th call reuses channel 0 and replaces its clip even
        // if it is still playing.
        channel = (channel + 1) % channels;
    }
    
    public void PlayMusic(AudioClip clip)
    {
        musicSource.clip = clip;
        musicSource.Play();
    }
}
