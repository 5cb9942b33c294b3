/*
 * Builds the start screen's options menu and keeps it in step with a Settings object that is
 * created in Awake, so Start can read it. Start picks a random background track, sets the sound
 * button, and marks the stored difficulty, controller, position, game point and player name in the
 * widgets. UI callbacks then write each change back into that same Settings instance and recolour
 * their group. Toggles are matched to settings by GameObject tag, not by array position.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StartScreen : MonoBehaviour
{

    Settings _settings;
    GameController _gameController;

    [Header("Sounds")]
    public AudioSource AudioSource;
    public AudioClip[] AudioClipsBackgroundSound;
    public Button BtnSound;
    public Sprite[] BtnSoundSprites;


    //Option panel
    [Header("Difficulty Toggle")]
    public Toggle[] TogglesDifficulty; //--- ep/md/ad/ed
    [Header("Player Controller Toggle")]
    public Toggle[] TogglesPlayerController;//--- keyboard/touch
    [Header("Player Position Toggle")]
    public Toggle[] TogglesPlayerPosition;//--- left/right
    [Header("Game Point Slider")]
    public Slider SliderGamePoint;
    public Text TextGamePoint;

    public InputField InputPlayerName;

    public AudioClip ClickSound;

    // Use this for initialization
    void Awake()
    {
        _settings = new Settings();
    }

    void Start()
    {
        _gameController = GetComponent<GameController>();

        //Set Sound
        AudioSource.clip = AudioClipsBackgroundSound[Random.Range(0, AudioClipsBackgroundSound.Length)];
        if (_settings.IsSoundEnable)
        {
            // Stopping first means Play starts the newly assigned clip from its beginning.
            if (AudioSource.isPlaying)
            {
                AudioSource.Stop();
            }
            AudioSource.Play();
            // Sprite 0 stands for sound on and sprite 1 for sound off, here and in EnableSound.
            BtnSound.image.sprite = BtnSoundSprites[0];
        }
        else
        {
            AudioSource.Stop();
            BtnSound.image.sprite = BtnSoundSprites[1];
        }

        //Set Difficulty
        UpdateDifficultyUI();

        // Set Player Controller
        UpdatePlayerControllerUI();

        //Set Player Position
        UpdatePlayerPositionUI();

        //Set Game Point
        SliderGamePoint.value = _settings.GamePoint;
        TextGamePoint.text = _settings.GamePoint.ToString();

        //set player name
        InputPlayerName.text = _settings.PlayerName;
    }



    #region TapButton

    public void EnableSound()
    {
        // The new state is the inverse of the stored flag, and it is saved only after the audio
        // and icon are updated.
        bool isSoundEnable = !_settings.IsSoundEnable;
        if (isSoundEnable)
        {
            AudioSource.Play();
            BtnSound.image.sprite = BtnSoundSprites[0];
        }
        else
        {
            AudioSource.Stop();
            BtnSound.image.sprite = BtnSoundSprites[1];
        }


        _settings.IsSoundEnable = isSoundEnable;
    }
    #endregion

    #region Difficulty

    /// <summary>
    /// A toggle is turned on and shown in white only when its tag equals the stored string; if no
    /// tag matches, every toggle in the group ends up off and grey.
    /// </summary>
    void UpdateDifficultyUI()
    {
        string value = _settings.Difficulty;
        foreach (Toggle toggle in TogglesDifficulty)
        {
            if (toggle.tag == value)
            {
                toggle.isOn = true;
                toggle.GetComponentInChildren<Text>().color = new Color32(255, 255, 255, 255);
            }
            else
            {
                toggle.isOn = false;
                toggle.GetComponentInChildren<Text>().color = new Color32(50, 50, 50, 255);

            }
        }
    }



    /// <summary>
    /// Only recolours labels and does not set isOn, so the clicked toggle's own on state is left as
    /// the UI set it.
    /// </summary>
    public void SetDifficulty(Toggle toggle)
    {
        _settings.Difficulty = toggle.tag;
        PlayClickSound();
        foreach (Toggle t in TogglesDifficulty)
        {
            if (t.tag == toggle.tag)
            {
                t.GetComponentInChildren<Text>().color = new Color32(255, 255, 255, 255);
            }
            else
            {
                t.GetComponentInChildren<Text>().color = new Color32(50, 50, 50, 255);
            }
        }
    }

    #endregion

    #region PlayerController

    void UpdatePlayerControllerUI()
    {
        string value = _settings.PlayerController;
        foreach (Toggle toggle in TogglesPlayerController)
        {
            if (toggle.tag == value)
            {
                toggle.isOn = true;
                toggle.GetComponentInChildren<Text>().color = new Color32(255, 255, 255, 255);
            }
            else
            {
                toggle.isOn = false;
                toggle.GetComponentInChildren<Text>().color = new Color32(50, 50, 50, 255);

            }
        }
    }

    /// <summary>
    /// Same tag-based recolouring as SetDifficulty, but for the controller group.
    /// </summary>
    public void SetPlayerController(Toggle toggle)
    {
        PlayClickSound();
        _settings.PlayerController = toggle.tag;
        foreach (Toggle t in TogglesPlayerController)
        {
            if (t.tag == toggle.tag)
            {
                t.GetComponentInChildren<Text>().color = new Color32(255, 255, 255, 255);
            }
            else
            {
                t.GetComponentInChildren<Text>().color = new Color32(50, 50, 50, 255);
            }
        }
    }


    #endregion

    #region PlayerPosition

    void UpdatePlayerPositionUI()
    {
        string value = _settings.PlayerPosition;
        foreach (Toggle toggle in TogglesPlayerPosition)
        {
            if (toggle.tag == value)
            {
                toggle.isOn = true;
                toggle.GetComponentInChildren<Text>().color = new Color32(255, 255, 255, 255);
            }
            else
            {
                toggle.isOn = false;
                toggle.GetComponentInChildren<Text>().color = new Color32(50, 50, 50, 255);

            }
        }
    }

    /// <summary>
    /// Same pattern again for the position toggles, storing the clicked toggle's tag.
    /// </summary>
    public void SetPlayerPosition(Toggle toggle)
    {
        PlayClickSound();
        _settings.PlayerPosition = toggle.tag;
        foreach (Toggle t in TogglesPlayerPosition)
        {
            if (t.tag == toggle.tag)
            {
                t.GetComponentInChildren<Text>().color = new Color32(255, 255, 255, 255);
            }
            else
            {
                t.GetComponentInChildren<Text>().color = new Color32(50, 50, 50, 255);
            }
        }
    }

    #endregion

    #region GamePoint

    public void SetGamePoint(Slider slider)
    {
        PlayClickSound();

        // The cast truncates, so a slider value of 7.9 is stored and shown as 7.
        int value = (int)slider.value;

        _settings.GamePoint = value;

        TextGamePoint.text = value.ToString();
    }
    #endregion

    #region PlayerName
    /// <summary>
    /// Stores the field's text unchanged, including an empty string.
    /// </summary>
    public void UpdatePlayerName(InputField inputField)
    {
        PlayClickSound();
        _settings.PlayerName = inputField.text;
    }
    #endregion

    /// <summary>
    /// PlayOneShot plays over the background track without replacing AudioSource.clip; nothing
    /// plays while sound is disabled.
    /// </summary>
    void PlayClickSound()
    {
        if (_settings.IsSoundEnable)
        {
            AudioSource.PlayOneShot(ClickSound);
        }
    }
}
