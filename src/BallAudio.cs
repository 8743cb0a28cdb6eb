/*
 * Drives one ball's audio: crowd and drum loops that follow the ball's distance to the hole, hit
 * and collision sounds scaled by impact, stereo panning by screen position, and an ooh when the
 * ball moves away after getting close. Update picks one of three modes from reduceCheer and
 * reduceCheerRespawn, which PlayAmbientSounds, ReduceCheer and ReduceCheerRespawn set.
 * CalculateOoh tracks the closest distance and uses oohPlayed to play the ooh once until ResetOoh
 * clears it.
 */
using System;
using System.Collections;
using UnityEngine;

public class BallAudio : MonoBehaviour
{
    public BallControl ballControlScript;

    public AudioSource crowdAudioSource;

    public AudioSource drumAudioSource;

    public AudioSource ballSoundsAudioSource;

    public AudioSource oohSoundsAudioSource;

    public AnimationCurve crowdCurve;

    public AnimationCurve crowdVolumeCurve;

    public AnimationCurve drumVolumeCurve;

    public AudioClip crowdClip;

    public AudioClip drumClip;

    public AudioClip hitClip;

    public AudioClip collisionClip;

    public AudioClip oohClip;

    public AudioClip hissClip;

    public AudioClip respawnClip;

    public float randomPitch;

    public bool reduceCheerRespawn;

    public bool ambientPlaying;

    public float ballSize;

    public bool awake;

    public float distanceThreshold;

    public bool oohPlayed;

    public bool playDrums = true;

    public bool reduceCheer = true;

    public bool firstRound = true;

    private void Start()
    {
        // Drawn once per ball, so two balls at the same distance get slightly different crowd
        // pitch.
        this.randomPitch = UnityEngine.Random.Range(0.8f, 1.2f);
    }

    private void Update()
    {
        // With neither flag set, distance drives the loops. With only reduceCheer set, the crowd
        // fades at 0.25 volume per second, so full volume is gone in 4 s. While reduceCheerRespawn
        // is set, crowd and drums both fade at that rate.
        if (!this.reduceCheer && !this.reduceCheerRespawn)
        {
            this.SetAmbientPitch(this.ballControlScript.stats.distanceToHole);
        }
        else if (this.reduceCheer && !this.reduceCheerRespawn)
        {
            this.crowdAudioSource.volume -= Time.deltaTime * 0.25f;
        }
        else
        {
            this.crowdAudioSource.volume -= Time.deltaTime * 0.25f;
            this.drumAudioSource.volume -= Time.deltaTime * 0.25f;
        }
        // PanStereo contains no yield, so calling it directly runs its body immediately. While an
        // ooh is playing, ball sounds are centred instead.
        if (!this.oohPlayed)
        {
            this.PanStereo();
            return;
        }
        this.ballSoundsAudioSource.panStereo = 0f;
    }

    public void SetAmbientPitch(float p)
    {
        // Only the pitch lookup is scaled by randomPitch; volume uses the raw distance.
        this.crowdAudioSource.pitch = this.crowdCurve.Evaluate(p * this.randomPitch);
        this.crowdAudioSource.volume = this.crowdVolumeCurve.Evaluate(p);
        if (this.playDrums)
        {
            this.drumAudioSource.volume = this.drumVolumeCurve.Evaluate(p);
        }
    }

    public IEnumerator PanStereo()
    {
        float pan = Camera.main.WorldToViewportPoint(base.transform.position).x;
        // Maps viewport x from 0..1 to -1..1. A ball three quarters across the screen (x 0.75)
        // pans to 0.5.
        pan = pan * 2f - 1f;
        this.ballSoundsAudioSource.panStereo = pan;
        return null;
    }

    public void PlayAmbientSounds(float volume = 1f)
    {
        this.ambientPlaying = true;
        this.playDrums = true;
        this.crowdAudioSource.clip = this.crowdClip;
        this.crowdAudioSource.loop = true;
        this.crowdAudioSource.Play();
        // Drum volume, and on the first round crowd volume, start at zero. The next Update with
        // reduceCheer cleared sets them from the curves.
        this.drumAudioSource.volume = 0f;
        this.drumAudioSource.clip = this.drumClip;
        this.drumAudioSource.loop = true;
        this.reduceCheer = false;
        this.drumAudioSource.Play();
        if (this.firstRound)
        {
            this.crowdAudioSource.volume = 0f;
            this.firstRound = false;
        }
    }

    public IEnumerator ReduceCheer(int delay)
    {
        yield return new WaitForSeconds(delay);
        this.reduceCheer = true;
        yield break;
    }

    public IEnumerator ReduceCheerRespawn(int delay)
    {
        this.reduceCheerRespawn = true;
        yield return new WaitForSeconds(delay);
        this.reduceCheerRespawn = false;
        yield break;
    }

    public void StopAmbient()
    {
        this.ambientPlaying = false;
        this.crowdAudioSource.Stop();
        this.firstRound = true;
    }

    public void StopDrums()
    {
        this.playDrums = false;
        this.drumAudioSource.Stop();
    }

    public void PlayHit(float magnitude, Transform t)
    {
        // Pitch is 0.5 + 0.5 / ballSize, so size 1 gives 1.0 and size 2 gives 0.75. The pitch
        // stays on the shared source, so later collision and hiss one-shots use it too. Volume is
        // 0 for impacts of 0.2 or less, 0.5 at 0.6, and 1 at 1 or more.
        this.ballSoundsAudioSource.pitch = 0.5f + 5f / this.ballSize / 10f;
        this.ballSoundsAudioSource.PlayOneShot(this.hitClip, Mathf.InverseLerp(0.2f, 1f, magnitude));
    }

    public void PlayCollision(float magnitude, Transform t)
    {
        this.ballSoundsAudioSource.PlayOneShot(this.collisionClip, Mathf.InverseLerp(0.2f, 1f, magnitude));
    }

    public void SetSize(float f)
    {
        this.ballSize = f;
    }

    public IEnumerator CalculateOoh(float distance)
    {
        // distance is the value passed when the coroutine started, checked 0.1 s later. After
        // ResetOoh the threshold is 20. A call with 4 lowers it to 4, and a later call with 15
        // exceeds 14, plays the ooh and blocks further oohs for 3 s.
        yield return new WaitForSeconds(0.1f);
        if (distance <= this.distanceThreshold)
        {
            this.distanceThreshold = distance;
        }
        if (distance > this.distanceThreshold + 10f && !this.oohPlayed)
        {
            this.PlayOoh();
            this.oohPlayed = true;
            yield return new WaitForSeconds(3f);
            this.ResetOoh();
        }
        yield break;
    }

    public void ResetOoh()
    {
        this.oohPlayed = false;
        this.distanceThreshold = 20f;
    }

    public void PlayOoh()
    {
        // The ooh takes the crowd's current volume, so it is silent once the crowd has faded.
        this.oohSoundsAudioSource.PlayOneShot(this.oohClip, this.crowdAudioSource.volume);
    }

    public void PlayHiss()
    {
        this.ballSoundsAudioSource.PlayOneShot(this.hissClip, 0.5f);
    }

    public void PlayRespawn()
    {
        this.oohSoundsAudioSource.PlayOneShot(this.respawnClip, 0.5f);
    }
}
