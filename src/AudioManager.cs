/*
 * Plays short UI and day-change sounds through two AudioSources. Tick and click sounds share the
 * first source: each call stops it, picks a random pitch, then fires a one-shot. The new-day sound
 * uses the second source, so those pitch changes and Stop calls never touch it.
 */
using Oblavia.Utils;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

public class AudioManager : MonoBehaviour
{
    [SerializeField] private AudioClip tick1;
    [SerializeField] private AudioClip tick2;
    [SerializeField] private AudioClip click1;
    [SerializeField] private AudioClip click2;

    [SerializeField] private AudioClip newDay;

    [SerializeField] AudioSource _audioSource;
    [SerializeField] AudioSource _audioSource2;

    private void Awake() {
    }

    public void PlayTick() {
        _audioSource.Stop();
        // Unity's float Random.Range includes both ends, so pitch is anywhere from half to
        // one-and-a-half times normal speed. It is set before PlayOneShot so the new clip picks it
        // up.
        _audioSource.pitch = Random.Range(0.5f, 1.5f);
        // Which tick clip plays depends on UtilsClass.RandomChance(50).
        _audioSource.PlayOneShot(UtilsClass.RandomChance(50) ? tick1 : tick2);
    }
    public void PlayClickDown() {
        _audioSource.Stop();
        _audioSource.pitch = Random.Range(0.5f, 1.5f);
        _audioSource.PlayOneShot(click1);
    }
    public void PlayClickUp() {
        _audioSource.Stop();
        _audioSource.pitch = Random.Range(0.5f, 1.5f);
        _audioSource.PlayOneShot(click2);
    }

    public void PlayNewDaySound() {
        // This source's pitch is never changed here, so the new-day clip plays at whatever pitch
        // the source was given in the inspector.
        _audioSource2.Stop();
        _audioSource2.PlayOneShot(newDay);
    }
}
