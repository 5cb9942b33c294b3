/*
 * Plays a click clip when the button is pressed, if sound is enabled. Start adds the AudioSource
 * at runtime and hooks the listener only if sound was on at that moment, so a later settings
 * change does not affect this button.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ClickSound : MonoBehaviour
{
    public AudioClip sound;
    /// <summary>
    /// Both properties call GetComponent on every access, and Source finds nothing until Start has
    /// added the AudioSource.
    /// </summary>
    Button Button { get { return GetComponent<Button>(); } }
    AudioSource Source { get { return GetComponent<AudioSource>(); } }
    private GameController _gameController;

    private void Start()
    {
        _gameController = GetComponentInParent<GameController>();

        gameObject.AddComponent<AudioSource>();
        Source.clip = sound;
        Source.playOnAwake = false;
        Source.volume = 0.5f;

        if (_gameController.IsSoundEnable)
        {
            Button.onClick.AddListener(() =>
            {
                PlaySound();
            });
        }
    }

    private void PlaySound()
    {
        Source.PlayOneShot(sound);
    }
}
