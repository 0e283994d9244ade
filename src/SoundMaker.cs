/*
 * Plays clips from an inspector list by index through two AudioSources added in Awake: one for
 * overlapping one-shot effects and one looping source that holds a single clip at a time.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundMaker : MonoBehaviour
{
    private AudioSource _oneShotSrc;
    private AudioSource _loopSrc;

    private void Awake()
    {
        _oneShotSrc = gameObject.AddComponent<AudioSource>();
        _oneShotSrc.loop = false;
        _loopSrc =  gameObject.AddComponent<AudioSource>();
        _loopSrc.loop = true;
    }

    private bool IsValidIndex(int index)
    {
        // Negative, out of range or empty slots only log, so callers simply get silence.
        if (index < 0 || index >= _sounds.Count || _sounds[index] == null)
        {
            Debug.Log("SoundTrouble. SoundMaker got wrong index.");
            return false;
        }
        return true;
    }
    [SerializeField]
    private List<AudioClip> _sounds = new List<AudioClip>();
    public void MakeSound(int index)
    {
        if (!IsValidIndex(index))
            return;
        
        _oneShotSrc.PlayOneShot(_sounds[index]);
    }

    public void StartLoop(int index)
    {
        if (!IsValidIndex(index))
            return;

        // Asking for the clip that is already looping does nothing, so calling this every frame
        // does not restart it.
        if (_loopSrc.isPlaying && _loopSrc.clip == _sounds[index])
            return;

        _loopSrc.clip = _sounds[index];
        _loopSrc.Play();
    }

    public void StopLoop()
    {
        _loopSrc.Stop();
        _loopSrc.clip = null;
    }
}
