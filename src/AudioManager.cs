using UnityEngine;

// Plays a sound effect on its own AudioSource object: at a position, or following a transform (as
// its child). The caller gets the source to pause, stop or destroy; one that does not loop is
// destroyed when its clip has played.
public class AudioManager : SingletonBehaviour<AudioManager>
{
    public AudioSource Play(AudioClip clip, Transform target, bool loop = false)
    {
        if (target == null)
        {
            return null;
        }
        AudioSource source = Play(clip, target.position, loop);
        if (source != null)
        {
            source.transform.SetParent(target, true);
        }
        return source;
    }

    public AudioSource Play(AudioClip clip, Vector3 position, bool loop = false)
    {
        if (clip == null)
        {
            return null;
        }

        GameObject go = new GameObject("Audio_" + clip.name);
        go.transform.SetParent(transform, false);
        go.transform.position = position;

        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = clip;
        source.loop = loop;
        source.Play();

        if (!loop)
        {
            Destroy(go, clip.length);
        }
        return source;
    }
}
