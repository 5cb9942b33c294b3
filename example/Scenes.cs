// Plays Unity's part: builds the four scenes as Unity would load them, with the objects, components
// and wiring that the scripts' fields, GetComponentInParent calls, tags and names expect, and adds
// them to the build in order: 0 "Start", 1 "Main", 2 "Main Right", 3 "Result Scene".
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// The order sets build indices 0 to 3; Game loads index 0 and the Home button loads 0, so
    /// "Start" must stay first.
    /// </summary>
    public static void AddToBuild()
    {
        SceneManager.AddToBuild("Start", BuildStart);
        SceneManager.AddToBuild("Main", () => BuildMain(1f));
        SceneManager.AddToBuild("Main Right", () => BuildMain(-1f));
        SceneManager.AddToBuild("Result Scene", BuildResult);
    }

    /// <summary>
    /// The parent is set before localPosition, so x and y are offsets from the parent; objects made
    /// with no parent are the scene's roots.
    /// </summary>
    private static GameObject Make(string name, GameObject parent, float x = 0f, float y = 0f)
    {
        var gameObject = new GameObject(name);
        if (parent != null) gameObject.transform.parent = parent.transform;
        gameObject.transform.localPosition = new Vector3(x, y, 0f);
        return gameObject;
    }

    private static Text MakeText(string name, GameObject parent, string text = "")
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    private static Button MakeButton(string name, GameObject parent, UnityAction onClick)
    {
        GameObject gameObject = Make(name, parent);
        gameObject.AddComponent<Image>();
        ClickSound clickSound = gameObject.AddComponent<ClickSound>();
        clickSound.sound = new AudioClip("click");
        // No Button is added here; this finds one only if adding ClickSound brought it in, and the
        // Image added first is what Button.image returns.
        Button button = gameObject.GetComponent<Button>();
        // Up and Down pass null: they act only through AxisInputButton while held.
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// Needs at least one tag, since the group is named after the first: "Easy", "Medium", "Hard"
    /// make "EasyGroup" and three toggles that are its siblings, linked only by their group field.
    /// </summary>
    private static Toggle[] MakeToggles(GameObject parent, Action<Toggle> onChoose, params string[] tags)
    {
        ToggleGroup group = Make(tags[0] + "Group", parent).AddComponent<ToggleGroup>();
        return tags.Select((tag, index) =>
        {
            GameObject gameObject = Make(tag, parent);
            // Each toggle object is named and tagged with its tag, so Game's "click Hard" finds it
            // by name.
            gameObject.tag = tag;
            Toggle toggle = gameObject.AddComponent<Toggle>();
            toggle.group = group;
            // Only the first starts on; since isOn notifies no one, onChoose is not called for
            // this default.
            toggle.isOn = index == 0;
            // Turning off is ignored; onChoose gets the toggle that was turned on.
            toggle.onValueChanged.AddListener(isOn => { if (isOn) onChoose(toggle); });
            MakeText(tag + "Label", gameObject, tag);
            return toggle;
        }).ToArray();
    }

    private static Menu MakePanel(string name, GameObject parent)
    {
        GameObject gameObject = Make(name, parent);
        // The state follows the IsOpen parameter at once: "Open" while true, "Closed" while false
        // or never set.
        gameObject.AddComponent<Animator>().controller = animator => animator.GetBool("IsOpen") ? "Open" : "Closed";
        gameObject.AddComponent<CanvasGroup>();
        gameObject.AddComponent<RectTransform>();
        return gameObject.AddComponent<Menu>();
    }

    private static GameObject MakeBox(string name, GameObject parent, float x, float y, float width, float height, float mass = 0f)
    {
        GameObject gameObject = Make(name, parent, x, y);
        gameObject.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        // Only boxes with a mass get a Rigidbody2D, so walls and goals stay fixed; the physics
        // here moves the lighter body out of an overlap, so the ball (1) gives way to a racket
        // (10).
        if (mass > 0f) gameObject.AddComponent<Rigidbody2D>().mass = mass;
        return gameObject;
    }

    private static void BuildStart()
    {
        GameObject root = Make("GameController", null);
        GameController gameController = root.AddComponent<GameController>();
        gameController.ActionOnBackPress = "Exit";
        StartScreen startScreen = root.AddComponent<StartScreen>();
        MenuManager menuManager = root.AddComponent<MenuManager>();
        startScreen.AudioSource = root.AddComponent<AudioSource>();
        startScreen.AudioClipsBackgroundSound = new[] { new AudioClip("background music") };
        startScreen.BtnSoundSprites = new[] { new Sprite("sound on"), new Sprite("sound off") };
        startScreen.ClickSound = new AudioClip("click");

        Menu mainMenu = MakePanel("MainMenu", root);
        Menu optionsMenu = MakePanel("OptionsMenu", root);
        menuManager.CurrentMenu = mainMenu;

        // The name is looked up in the build; the load takes effect at the end of the frame.
        MakeButton("Play", mainMenu.gameObject, () => gameController.LoadScene("Main"));
        MakeButton("Options", mainMenu.gameObject, () => menuManager.ShowMenu(optionsMenu));
        startScreen.BtnSound = MakeButton("Sound", mainMenu.gameObject, startScreen.EnableSound);
        MakeButton("Exit", mainMenu.gameObject, gameController.ExitGame);

        GameObject options = optionsMenu.gameObject;
        // Defaults are the first of each group: Easy, Swipe and Left.
        startScreen.TogglesDifficulty = MakeToggles(options, startScreen.SetDifficulty, "Easy", "Medium", "Hard");
        startScreen.TogglesPlayerController = MakeToggles(options, startScreen.SetPlayerController, "Swipe", "Button");
        startScreen.TogglesPlayerPosition = MakeToggles(options, startScreen.SetPlayerPosition, "Left", "Right");
        Slider points = Make("Points", options).AddComponent<Slider>();
        // Whole numbers from 1 to 10: the setter rounds, then clamps.
        points.minValue = 1f;
        points.maxValue = 10f;
        points.wholeNumbers = true;
        // The listener ignores the value it receives and passes the slider itself; the name field
        // below does the same with its text.
        points.onValueChanged.AddListener(value => startScreen.SetGamePoint(points));
        startScreen.SliderGamePoint = points;
        startScreen.TextGamePoint = MakeText("PointsText", options);
        InputField playerName = Make("Name", options).AddComponent<InputField>();
        playerName.onEndEdit.AddListener(text => startScreen.UpdatePlayerName(playerName));
        startScreen.InputPlayerName = playerName;
        MakeButton("Back", options, () => menuManager.ShowMenu(mainMenu));
    }

    /// <summary>side 1 is "Main"; -1 mirrors every x for "Main Right".</summary>
    private static void BuildMain(float side)
    {
        GameObject root = Make("GameController", null);
        root.AddComponent<GameController>().ActionOnBackPress = "Start";
        // An orthographic size of 5 shows y from -5 to 5 and, on a 1920×1080 screen, x within
        // about ±8.89.
        Make("Main Camera", root).AddComponent<Camera>().orthographicSize = 5f;

        // The walls are 0.5 thick at ±5.25, so their inner faces sit at ±5.0, the camera's top and
        // bottom edges.
        MakeBox("WallTop", root, 0f, 5.25f, 20f, 0.5f).tag = "Wall";
        MakeBox("WallBottom", root, 0f, -5.25f, 20f, 0.5f).tag = "Wall";
        // Goals keep their names but swap sides when mirrored: in "Main Right" GoalLeft is at x
        // 9.2. Their inner faces at ±9.0 lie just outside the view.
        MakeBox("GoalLeft", root, -9.2f * side, 0f, 0.4f, 10f);
        MakeBox("GoalRight", root, 9.2f * side, 0f, 0.4f, 10f);
        GameObject ball = MakeBox("Ball", root, 0f, 0f, 0.3f, 0.3f, 1f);
        // Player 1's racket is at x -7.4 in "Main" and 7.4 in "Main Right"; the computer's racket
        // takes the other side.
        GameObject racket1 = MakeBox("RacketPlayer1", root, -7.4f * side, 0f, 0.3f, 2f, 10f);
        GameObject racket2 = MakeBox("RacketPlayer2", root, 7.4f * side, 0f, 0.3f, 2f, 10f);

        GameObject racketHandler = Make("RacketHandler", root);
        RacketMovement racketMovement = racket1.AddComponent<RacketMovement>();
        // Up and Down are children of RacketHandler, so this CanvasGroup, also handed to
        // RacketMovement, decides whether Game's "hold" reaches them.
        racketMovement.RacketHandlerCanvasGroup = racketHandler.AddComponent<CanvasGroup>();
        // Each button sets its named axis to 1 while held and back to 0 when released.
        MakeButton("Up", racketHandler, null).gameObject.AddComponent<AxisInputButton>().Axis = "MoveUp";
        MakeButton("Down", racketHandler, null).gameObject.AddComponent<AxisInputButton>().Axis = "MoveDown";
        racket2.AddComponent<RacketMovementAI>().Ball = ball;

        GameObject scoreObject = Make("ScoreManager", root);
        ScoreManager scoreManager = scoreObject.AddComponent<ScoreManager>();
        scoreManager.Player1ScoreText = MakeText("ScorePlayer1", scoreObject);
        scoreManager.Player2ScoreText = MakeText("ScorePlayer2", scoreObject);

        GameObject soundObject = Make("SoundManager", root);
        SoundManager soundManager = soundObject.AddComponent<SoundManager>();
        soundManager.AudioSource = soundObject.AddComponent<AudioSource>();
        soundManager.AudioClipsRacket = new[] { new AudioClip("racket hit") };
        soundManager.AudioClipsWall = new[] { new AudioClip("wall hit") };
        soundManager.AudioClipsGoal = new[] { new AudioClip("goal") };

        GameObject boardObject = Make("GameBoard", root);
        GameBoard gameBoard = boardObject.AddComponent<GameBoard>();
        gameBoard.TextPlayer1 = MakeText("TextPlayer1", boardObject);
        gameBoard.TextPlayer2 = MakeText("TextPlayer2", boardObject, "Computer");
        gameBoard.BtnPlay = MakeButton("BtnPlay", boardObject, gameBoard.HandlePlayPause);
        // Button.image is the Image that MakeButton added; it starts with the pause sprite.
        gameBoard.ImageBtnPlay = gameBoard.BtnPlay.image;
        gameBoard.SpritePlay = new Sprite("play");
        gameBoard.SpritePause = gameBoard.ImageBtnPlay.sprite = new Sprite("pause");

        BallMovement ballMovement = ball.AddComponent<BallMovement>();
        ballMovement.Racket1 = racket1;
        ballMovement.Racket2 = racket2;
        // Physics sends OnCollisionEnter2D to every component on the ball, so CollisionDetector
        // hears each ball contact, with all the parts it reports to wired below.
        CollisionDetector collisionDetector = ball.AddComponent<CollisionDetector>();
        collisionDetector.GameBoard = gameBoard;
        collisionDetector.BallMovement = ballMovement;
        collisionDetector.ScoreManager = scoreManager;
        collisionDetector.SoundManager = soundManager;

        Make("SwipeDetector", root).AddComponent<SwipeDetector>();
    }

    private static void BuildResult()
    {
        GameObject root = Make("GameController", null);
        GameController gameController = root.AddComponent<GameController>();
        gameController.ActionOnBackPress = "Start";
        ResultProvider resultProvider = root.AddComponent<ResultProvider>();
        resultProvider.resultText = MakeText("ResultText", root);
        resultProvider.resultImage = Make("ResultImage", root).AddComponent<Image>();
        resultProvider.resultImages = new[] { new Sprite("won"), new Sprite("lost") };
        resultProvider.AudioClipsWin = new[] { new AudioClip("win") };
        resultProvider.AudioClipsLose = new[] { new AudioClip("lose") };

        // Try loads "Main" by name; Home loads build index 0, which is "Start".
        Button tryButton = MakeButton("Try", root, () => gameController.LoadScene("Main"));
        resultProvider.tryText = MakeText("TryText", tryButton.gameObject);
        MakeButton("Home", root, () => gameController.LoadScene(0));
    }
}
