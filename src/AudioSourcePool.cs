/*
 * Pre-creates a fixed number of AudioSource components, either on new child GameObjects placed at
 * the parent's position or all on the parent itself, and hands them out in least-recently-used
 * order. getAudioSource prefers an idle source, then a non-looping one, then the front of the
 * list, and moves whichever it returns to the back, so the front always holds the source handed
 * out longest ago.
 */
using UnityEngine;
using System.Collections.Generic;


public class AudioSourcePool
{
    LinkedList<AudioSource> audioSources;

    public AudioSourcePool(int _maxsounds, GameObject _parent, bool createAsSeparateGameObjects) { 

        audioSources = new LinkedList<AudioSource>();
       
        for (var i = 0; i < _maxsounds; ++i) {
            GameObject go;
            if (createAsSeparateGameObjects)
            {
                go = new GameObject("AudioSource" + i);
                go.transform.position = _parent.transform.position;
                go.transform.parent = _parent.transform;
            }
            else {
                // Every source then sits on the parent itself, so they all play from the same
                // position.
                go = _parent;
            }
            AudioSource aSource = go.AddComponent(typeof(AudioSource)) as AudioSource;
            audioSources.AddLast(aSource);
        }

    }

    public AudioSource getAudioSource() 
    {
        AudioSource result = null;
        foreach (AudioSource source in audioSources) 
        {
            // Unity's overloaded null check also skips sources whose component has been destroyed.
            if (source == null)
                continue;

            if (source.isPlaying == false)
            {
                result = source;
                break;
            }
        }

        if (result == null)
        {
            foreach (AudioSource source in audioSources)
            {
                if (source == null)
                    continue;
                // A playing non-looping source is taken over and its current sound cut off, while
                // looping sources are left alone so continuous sounds keep playing.
                if (source.loop == false)
                {
                    result = source;
                    break;
                }
            }
        }

        if (result == null) 
        {
            // Reached when every live source is looping, so the one handed out longest ago is
            // reused.
            result = audioSources.First.Value;
        }

        if (result != null)
        {
            // Moving the result to the back keeps it from being chosen again before the others.
            audioSources.Remove(result);
            audioSources.AddLast(result);
        }
        return result;
    }

    public void setVolume(float newVolume)
    {

    }

    public void FreeResources()
    {

        foreach (AudioSource source in audioSources)
        {
            // Dropping the clip references lets the clips be unloaded, while the sources stay in
            // the pool.
            source.clip = null;
        }

    }

}
