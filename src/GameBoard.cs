/*
 * Shows the player name and drives the play/pause button. HandlePlayPause flips the pause flag,
 * freezes or resumes time through Time.timeScale and swaps the icon. EnableDisableBtnPlay dims and
 * locks the button, for example during a goal pause.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameBoard : MonoBehaviour
{
    public Text TextPlayer1;
    public Text TextPlayer2;
    public Button BtnPlay;
    public Sprite SpritePlay;
    public Sprite SpritePause;
    public Image ImageBtnPlay;

    private GameController _gameController;
    private bool isPause;

    private void Awake()
    {
        isPause = false;
    }

    private void Start()
    {
        _gameController = GetComponentInParent<GameController>();

        TextPlayer1.text = _gameController.PlayerName;
    }

    public void HandlePlayPause()
    {
        isPause = !isPause;

        if (isPause)
        {
            Time.timeScale = 0f;
            // While paused the button shows the play icon; while running it shows the pause icon.
            ImageBtnPlay.sprite = SpritePlay;
        }
        else
        {
            Time.timeScale = 1f;
            ImageBtnPlay.sprite = SpritePause;
        }
    }

    public void EnableDisableBtnPlay(bool isEnable = true)
    {
        if (isEnable)
        {
            // When enabled the image is white at alpha 152 of 255; when disabled it is grey at
            // alpha 128.
            ImageBtnPlay.color = new Color32(255, 255, 255, 152);
        }
        else
        {
            ImageBtnPlay.color = new Color32(200, 200, 200, 128);
        }

        BtnPlay.interactable = isEnable;
    }
}
