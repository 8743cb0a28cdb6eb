/*
 * Plays the game's sound effects and menu music through two sources: join, leave, cursor, button,
 * notification and music go to interfaceAudioSource, and beeps, fireworks, cymbal, lava and buzzer
 * go to gameSoundsAudioSource. Other scripts reach it through the static instance set in Awake.
 * FixedUpdate and PlayCursor share playedCursor and currentTime to throttle the cursor sound.
 * musicPlaying stops the menu music from being started twice. The IEnumerator methods take effect
 * only when the caller runs them with StartCoroutine.
 */
using System;
using System.Collections;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    public bool ambientPlaying = true;

    public AudioClip collisionClip;

    public AudioClip fireworksClip;

    public AudioClip startBeep3;

    public AudioClip startBeep2;

    public AudioClip startBeep1;

    public AudioClip victoryClip;

    public AudioClip cymbalClip;

    public AudioClip cursorClip;

    public AudioClip buttonClip;

    public AudioClip lavaClip;

    public AudioClip notificationClip;

    public AudioClip buzzerClip;

    public AudioClip cheerClip;

    public AudioClip joinClip;

    public AudioClip leaveClip;

    public AudioClip musicClip;

    public AudioSource gameSoundsAudioSource;

    public AudioSource interfaceAudioSource;

    public bool musicPlaying;

    public bool playedCursor;

    public float currentTime;

    private void Awake()
    {
        AudioManager.instance = this;
    }

    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime gives the fixed step. The counter keeps running while no
    /// cursor sound is pending, so the mute window varies. If currentTime is already 3.0 when
    /// PlayCursor fires, the next step clears the flag at once. If it was 0.1, further cursor
    /// sounds stay muted for about 0.4 s more.
    /// </summary>
    private void FixedUpdate()
    {
        if (this.currentTime > 0.5f && this.playedCursor)
        {
            this.playedCursor = false;
            this.currentTime = 0f;
        }
        this.currentTime += Time.deltaTime;
    }

    public void PlayJoin()
    {
        this.interfaceAudioSource.PlayOneShot(this.joinClip);
    }

    public void PlayLeave()
    {
        this.interfaceAudioSource.PlayOneShot(this.leaveClip);
    }

    public void PlayMenuMusic()
    {
        if (!this.musicPlaying)
        {
            this.interfaceAudioSource.PlayOneShot(this.musicClip);
            this.musicPlaying = true;
        }
    }

    /// <summary>
    /// Stop acts on the whole interface source, so any other interface one-shot playing at that
    /// moment ends too.
    /// </summary>
    public void StopMenuMusic()
    {
        if (this.musicPlaying)
        {
            this.interfaceAudioSource.Stop();
            this.musicPlaying = false;
        }
    }

    /// <summary>
    /// Waits 1.2 s, then plays four fireworks bursts at a random volume between 0.5 and 1, with a
    /// random 0.05 to 0.4 s gap after each.
    /// </summary>
    public IEnumerator PlayFireworks()
    {
        yield return new WaitForSeconds(1.2f);
        for (int i = 0; i < 4; i++)
        {
            this.gameSoundsAudioSource.PlayOneShot(this.fireworksClip, UnityEngine.Random.Range(0.5f, 1f));
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.05f, 0.4f));
        }
        yield break;
    }

    public IEnumerator PlayVictory(float volume)
    {
        this.gameSoundsAudioSource.PlayOneShot(this.cymbalClip, volume);
        yield return new WaitForSeconds(0f);
        yield break;
    }

    public IEnumerator PlayEndRound()
    {
        yield return new WaitForSeconds(1f);
        yield break;
    }

    /// <summary>
    /// i is a countdown value. 3 or more, 2 and 1 all play startBeep2, 0 plays startBeep1, and a
    /// negative value plays nothing. Every beep plays at volume 0.25.
    /// </summary>
    public void PlayStartBeep(int i)
    {
        this.gameSoundsAudioSource.clip = this.startBeep2;
        if (i >= 3)
        {
            this.gameSoundsAudioSource.PlayOneShot(this.startBeep2, 0.25f);
        }
        if (i == 2)
        {
            this.gameSoundsAudioSource.PlayOneShot(this.startBeep2, 0.25f);
        }
        if (i == 1)
        {
            this.gameSoundsAudioSource.PlayOneShot(this.startBeep2, 0.25f);
        }
        if (i == 0)
        {
            this.gameSoundsAudioSource.PlayOneShot(this.startBeep1, 0.25f);
        }
    }

    public void PlayEndBeep(int i)
    {
        if (i == 0)
        {
            this.gameSoundsAudioSource.PlayOneShot(this.buzzerClip, 0.25f);
        }
    }

    public void PlayCursor()
    {
        Debug.Log("played");
        if (this.playedCursor)
        {
            return;
        }
        this.playedCursor = true;
        this.interfaceAudioSource.PlayOneShot(this.cursorClip, 0.5f);
    }

    public void PlayButton()
    {
        this.interfaceAudioSource.PlayOneShot(this.buttonClip, 0.5f);
    }

    public void PlayLava()
    {
        this.gameSoundsAudioSource.PlayOneShot(this.lavaClip);
    }

    public void StopLava()
    {
        this.gameSoundsAudioSource.Stop();
    }

    public void PlayNotification()
    {
        this.interfaceAudioSource.PlayOneShot(this.notificationClip, 0.5f);
    }
}
