/*
 * Builds the result screen from the outcome stored in PlayerPrefs by the scoring code. Awake sets
 * the texts and shows sprite 0 for a win or sprite 1 for a loss. Start adds an AudioSource, picks
 * a random win or lose clip, and plays it only if sound is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultProvider : MonoBehaviour
{
    public Text tryText;
    public Text resultText;
    public Image resultImage;
    public Sprite[] resultImages;

    public AudioClip[] AudioClipsWin;
    public AudioClip[] AudioClipsLose;

    private GameController _gameController;
    AudioSource _audioSource { get { return GetComponent<AudioSource>(); } }

    private string isPlayer1Won;

    private void Awake()
    {
        // Any stored value other than "Won", including a missing key, counts as a loss.
        isPlayer1Won = PlayerPrefs.GetString("IsPlayer1Won", "Lost");

        if (isPlayer1Won == "Won")
        {
            tryText.text = "Restart";
            resultText.text = "You won!";

            resultImage.sprite = resultImages[0];
        }
        else
        {
            tryText.text = "Let's try again";
            resultText.text = "You lost!";

            resultImage.sprite = resultImages[1];
        }
    }

    private void Start()
    {
        _gameController = GetComponentInParent<GameController>();

        gameObject.AddComponent<AudioSource>();
        _audioSource.playOnAwake = false;
        _audioSource.volume = 1f;

        if (isPlayer1Won == "Won")
        {
            // Random.Range with int bounds excludes the upper bound, so the index always falls
            // inside the array; both clip arrays must be non-empty.
            _audioSource.clip = AudioClipsWin[Random.Range(0, AudioClipsWin.Length)];
        }
        else
        {
            _audioSource.clip = AudioClipsLose[Random.Range(0, AudioClipsLose.Length)];
        }

        if (_gameController.IsSoundEnable)
        {
            if (_audioSource.isPlaying)
            {
                _audioSource.Stop();
            }
            _audioSource.Play();
        }
    }
}
