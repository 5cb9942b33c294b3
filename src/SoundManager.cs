/*
 * Plays random racket, wall and goal clips through one shared AudioSource. Each public method
 * swaps in a clip, then PlayAudio restarts the source if sound is enabled, so a new sound cuts off
 * the previous one.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public AudioSource AudioSource;
    public AudioClip[] AudioClipsRacket;
    public AudioClip[] AudioClipsWall;
    public AudioClip[] AudioClipsGoal;

    private GameController _gameController;

    void Start()
    {
        _gameController = GetComponentInParent<GameController>();
    }

    private void PlayAudio()
    {
        if (!_gameController.IsSoundEnable) return;

        if (AudioSource.isPlaying)
        {
            AudioSource.Stop();
        }
        AudioSource.Play();
    }

    public void HitRacket()
    {
        // The clip is assigned even when sound is off. Each clip array must be non-empty for the
        // random index to be valid.
        AudioSource.clip = AudioClipsRacket[Random.Range(0, AudioClipsRacket.Length)];
        PlayAudio();
    }

    public void HitWall()
    {
        AudioSource.clip = AudioClipsWall[Random.Range(0, AudioClipsWall.Length)];
        PlayAudio();
    }

    public void Goal()
    {
        AudioSource.clip = AudioClipsGoal[Random.Range(0, AudioClipsGoal.Length)];
        PlayAudio();
    }
}
