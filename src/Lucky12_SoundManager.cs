/*
 * Plays background music and sound effects through four separate AudioSources, picking clips by
 * index from serialized arrays, and mutes or unmutes all four together. Other scripts reach it
 * through the static Inst set in Awake.
 */
using UnityEngine;

public class Lucky12_SoundManager : MonoBehaviour
{
    public static Lucky12_SoundManager Inst;

    [SerializeField] public AudioClip[] BG;
    [SerializeField] AudioClip[] SFX;
    [SerializeField] AudioClip[] SFX_NO;

    [SerializeField] public AudioSource BGAudio;
    [SerializeField] public AudioSource SFXAudio;
    [SerializeField] public AudioSource SFXAdio_spin;
    [SerializeField] public AudioSource SFXAudio_NO;

    private bool isStopBg = false;

    /// <summary>
    /// Only the first instance to wake is stored; a later one leaves Inst pointing at the first.
    /// </summary>
    private void Awake()
    {
        if (Inst == null)
        {
            Inst = this;
        }
    }

    public void PlayBG(int clipID)
    {
        BGAudio.clip = BG[clipID];
        BGAudio.Play();
    }

    internal void StopBG()
    {
        BGAudio.Stop();
    }

    internal void StopSFX()
    {
        SFXAudio.Stop();
        SFXAdio_spin.Stop();
        SFXAudio_NO.Stop();
    }

    internal void PlaySFX(int clipID)
    {
        SFXAudio.clip = SFX[clipID];
        SFXAudio.Play();
    }

    internal void PlaySFX_NO(int clipID)
    {
        SFXAudio_NO.clip = SFX_NO[clipID];
        SFXAudio_NO.Play();
    }

    /// <summary>
    /// Takes its clip from the shared SFX array but plays it on its own source, so a spin sound and
    /// a PlaySFX sound can play at once without cutting each other off.
    /// </summary>
    internal void PlaySFX_SPIN(int clipID)
    {
        SFXAdio_spin.clip = SFX[clipID];
        SFXAdio_spin.Play();
    }
    internal void MuteUnmuteAudio(bool tag)
    {
        BGAudio.mute = tag;
        SFXAudio.mute = tag;
        SFXAudio_NO.mute = tag;
        SFXAdio_spin.mute = tag;
    }

}
