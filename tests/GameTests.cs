/*
 * Tests the pong game end to end through Game, which takes text commands (clicks, keys, waits,
 * holds, swipes, slider and text input) and returns the resulting screen as text. Assertions read
 * that screen text and the scene objects found by name. Sound lines written to Console are
 * captured for checking. Settings live in PlayerPrefs, which are cleared before each Game is
 * built. Several tests build a new Game or a Settings object mid-test to check what a freshly
 * loaded scene reads back from those saved preferences.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in keeps static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game as example/ does: its scenes, its typed commands and the stand-in's frames.
/// Each test starts from empty PlayerPrefs with the start scene freshly loaded.
/// </summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// Kept so Dispose can restore the real console after the tests have redirected it.
    /// </summary>
    private readonly TextWriter _console = Console.Out;
    /// <summary>
    /// Receives everything the game writes to Console, including lines starting "sound: ", which
    /// TakeSounds reads.
    /// </summary>
    private readonly StringWriter _sounds = new StringWriter();
    private Game _game;

    public GameTests()
    {
        // The file path is set and the prefs are wiped before the Game is created, so the start
        // scene never sees choices saved by an earlier test.
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "pong-tests", "playerprefs.txt");
        PlayerPrefs.DeleteAll();
        Console.SetOut(_sounds);
        _game = new Game();
    }

    public void Dispose() => Console.SetOut(_console);

    /// <summary>
    /// Runs each command in order and returns only the last screen, so asserts describe the state
    /// after the whole sequence; with no commands it returns "".
    /// </summary>
    private string Do(params string[] lines)
    {
        string screen = "";
        foreach (string line in lines) screen = _game.Do(line);
        return screen;
    }

    /// <summary>
    /// GameObject.Find looks objects up by name in the loaded scene, so these helpers only work
    /// after the scene holding that object is current.
    /// </summary>
    private static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    private static Vector3 Position(string name) => GameObject.Find(name).transform.position;

    private static Vector2 BallVelocity => Find<Rigidbody2D>("Ball").velocity;

    private static void Shoot(float x, float y, float velocityX)
    {
        GameObject.Find("Ball").transform.position = new Vector3(x, y, 0f);
        Find<Rigidbody2D>("Ball").velocity = new Vector2(velocityX, 0f);
    }

    /// <summary>
    /// Clearing the builder makes the next call return only the sound lines written since this one.
    /// </summary>
    private string TakeSounds()
    {
        string sounds = _sounds.ToString();
        _sounds.GetStringBuilder().Clear();
        return sounds;
    }

    [Fact]
    public void OptionsAreSavedMarkedAndUsedByTheNextScene()
    {
        Do("click Options", "click Hard", "click Button", "click Right", "slide Points 3", "type Name Ann Lee");
        // A selected option's label is expected to have red 255 and an unselected one red 50.
        Assert.Equal(255, Find<Text>("HardLabel").color.r);
        Assert.Equal(50, Find<Text>("EasyLabel").color.r);

        // A new Game reloads the start scene, so these asserts check that every choice was read
        // back from saved prefs rather than kept in memory.
        _game = new Game();
        Assert.Equal(new[] { "Hard", "Button", "Right" }, new[] { "Easy", "Medium", "Hard", "Swipe", "Button", "Left", "Right" }.Where(t => Find<Toggle>(t).isOn));
        Assert.Equal(255, Find<Text>("HardLabel").color.r);
        Assert.Equal(50, Find<Text>("EasyLabel").color.r);
        Assert.Equal("3", Find<Text>("PointsText").text);
        Assert.Equal("Ann Lee", Find<InputField>("Name").text);

        // With "Right" chosen, the Main screen names that side and racket 1 is expected at x 7.4.
        Assert.StartsWith("scene: Main Right", Do("click Play"));
        Assert.Equal(7.4f, Position("RacketPlayer1").x, 3);
        Assert.Equal("Ann Lee", Find<Text>("TextPlayer1").text);
        Assert.Equal(6f, Find<GameController>("GameController").BallMovementSpeed);
        Do("hold Up 0.5");
        Assert.Equal(4f, Position("RacketPlayer1").y, 1);
    }

    [Fact]
    public void SoundOnPlaysEverySoundAndSoundOffSilencesThem()
    {
        // The Settings object is discarded. Only its property setter matters here, and the next
        // Play is expected to end the match at one point.
        new Settings { GamePoint = 1 };
        Do("click Play");
        PlayWallRacketAndGoal();
        // Distinct keeps each sound in order of first appearance, so this also checks the order in
        // which each kind of sound first played.
        Assert.Equal("background music,click,wall hit,racket hit,goal,win", string.Join(",", TakeSounds()
            .Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(s => s.Replace("sound: ", "")).Distinct()));

        Assert.Contains("Sound=sound off", Do("click Home", "click Sound"));
        Do("click Play");
        // Drops the output of the earlier clicks, so only sounds from the silenced match are
        // checked.
        TakeSounds();
        PlayWallRacketAndGoal();
        Do("click Home");
        Assert.Equal("", TakeSounds());
    }

    private void PlayWallRacketAndGoal()
    {
        // Waits past the two-second serve delay, then sends the ball up from (0, 4) to hit the top
        // wall.
        Do("wait 2.5");
        Shoot(0f, 4f, 0f);
        Find<Rigidbody2D>("Ball").velocity = new Vector2(0f, 10f);
        Do("wait 0.2");
        // Sends the ball left into racket 1, then right at height 3 toward a goal; with one point
        // needed, the last two seconds also cover the win.
        Shoot(-6.5f, 0f, -10f);
        Do("wait 0.2");
        Shoot(8.5f, 3f, 10f);
        Do("wait 2");
    }

    [Fact]
    public void OnlyTheOpenPanelTakesTaps()
    {
        Assert.StartsWith("scene: Start | panels: OptionsMenu", Do("click Options"));
        // A tap on a control outside the open panel is refused, and the refusal line comes before
        // the unchanged screen text.
        Assert.StartsWith("Play takes no taps\nscene: Start | panels: OptionsMenu", Do("click Play"));
        Assert.StartsWith("scene: Start | panels: MainMenu", Do("click Back"));
        Assert.StartsWith("Easy takes no taps", Do("click Easy"));
    }

    [Fact]
    public void PlayBackKeyHomeAndExitNavigate()
    {
        Assert.StartsWith("scene: Main |", Do("click Play"));
        Assert.Contains("BtnPlay=play", Do("click BtnPlay"));
        Assert.StartsWith("scene: Start |", Do("key Escape"));
        // With zero points needed, the match is expected to reach the result scene within 0.1
        // seconds of starting.
        new Settings { GamePoint = 0 };
        Assert.StartsWith("scene: Result Scene", Do("click Play", "wait 0.1"));
        Assert.StartsWith("scene: Start |", Do("click Home"));
        Do("click Exit");
        Assert.True(_game.HasQuit);

        _game = new Game();
        // Escape on the start scene quits the game, while on the Main scene it returns to Start.
        Do("key Escape");
        Assert.True(_game.HasQuit);
    }

    [Fact]
    public void MatchIsServedAfterTwoSecondsAndPlayedToTheResult()
    {
        Do("click Options", "slide Points 2", "click Back", "click Play", "wait 1.9");
        // At 1.9 seconds the ball has not been served; at 2.1 seconds it moves with negative x.
        Assert.Equal(0f, BallVelocity.x);
        Do("wait 0.2");
        Assert.True(BallVelocity.x < 0, "served toward racket 1");
        Assert.StartsWith("scene: Result Scene", Do("wait 120"));
        // Splitting on the marker gives one more piece than there are matches, so 2 goal sounds
        // means the match ended after exactly 2 goals.
        Assert.Equal(2, TakeSounds().Split("sound: goal").Length - 1);
    }

    [Fact]
    public void PlayButtonPausesAndResumesTheMatch()
    {
        Assert.Contains("TextPlayer1 \"You\"", Do("click Play", "wait 2.5"));
        Assert.Contains("BtnPlay=play", Do("click BtnPlay"));
        Vector3 paused = Position("Ball");
        Do("wait 2");
        Assert.Equal(paused, Position("Ball"));
        Assert.Contains("BtnPlay=pause", Do("click BtnPlay", "wait 0.5"));
        Assert.NotEqual(paused, Position("Ball"));
    }

    [Fact]
    public void UpAndDownButtonsMoveRacketOneOnlyInButtonMode()
    {
        // Outside Button mode the Up control refuses taps and racket 1 stays at y 0.
        Assert.StartsWith("Up takes no taps", Do("click Play", "hold Up 0.5"));
        Assert.Equal(0f, Position("RacketPlayer1").y);

        Do("key Escape", "click Options", "click Button", "click Back", "click Play", "hold Up 0.5");
        // Holding Up for 0.5 s gives about 2.5, and holding Down for 1 s from there gives about
        // -2.5, so the racket moves about 5 units per second in this mode.
        Assert.Equal(2.5f, Position("RacketPlayer1").y, 1);
        Do("hold Down 1");
        Assert.Equal(-2.5f, Position("RacketPlayer1").y, 1);
    }

    [Fact]
    public void SwipesMoveRacketOneWithinTheScreenAndATapMovesNothing()
    {
        Do("click Play", "swipe up");
        float afterUp = Position("RacketPlayer1").y;
        Assert.True(afterUp > 0.5f, "moved up");
        Do("swipe down", "swipe down");
        Assert.True(Position("RacketPlayer1").y < afterUp - 0.5f, "moved down");
        for (int i = 0; i < 30; i++) Do("swipe up");
        // Thirty upward swipes must leave racket 1 between 3 and 5, so its movement is bounded.
        Assert.InRange(Position("RacketPlayer1").y, 3f, 5f);

        float before = Position("RacketPlayer1").y;
        // A press and release 5 and 10 pixels apart count as a tap, not a swipe, so the racket
        // stays where it was.
        Input.SetPointer(true, new Vector3(900, 500, 0));
        Do("wait 0.2");
        Input.SetPointer(false, new Vector3(905, 510, 0));
        Do("wait 0.2");
        Assert.Equal(before, Position("RacketPlayer1").y);
    }

    [Fact]
    public void ComputerRacketFollowsTheBallAtTheDifficultySpeed()
    {
        Do("click Play");
        GameObject.Find("Ball").transform.position = new Vector3(0f, 3f, 0f);
        Do("wait 0.5");
        // With the ball held at y 3, racket 2 is near 1.8 after 0.5 s and at 2.5 after another
        // second.
        Assert.InRange(Position("RacketPlayer2").y, 1.7f, 1.9f);
        Do("wait 1");
        Assert.Equal(2.5f, Position("RacketPlayer2").y, 1);
    }

    [Fact]
    public void ResultScreenShowsWinOrLossAndTryPlaysAgain()
    {
        new Settings { GamePoint = 0 };
        string won = Do("click Play", "wait 0.1");
        Assert.Contains("ResultText \"You won!\", TryText \"Restart\"", won);
        Assert.Contains("ResultImage=won", won);
        Assert.Contains("sound: win", TakeSounds());

        new Settings { GamePoint = 1 };
        Do("click Try");
        // Scoring directly for player two with one point needed makes the player lose without
        // having to simulate a goal.
        Find<ScoreManager>("ScoreManager").GoalByPlayerTwo();
        string lost = Do("wait 0.1");
        Assert.Contains("ResultText \"You lost!\", TryText \"Let's try again\"", lost);
        Assert.Contains("ResultImage=lost", lost);
        Assert.StartsWith("scene: Main |", Do("click Try"));
    }

    [Fact]
    public void BallSpeedGrowsPerHitUpToTheCap()
    {
        Do("click Play");
        BallMovement ball = Find<BallMovement>("Ball");
        for (int i = 0; i < 3; i++) ball.IncreaseHitCounter();
        ball.MoveBall(new Vector2(1f, 0f));
        // Three hits give 5.7 = 4.5 + 3 × 0.4, so the speed is 4.5 plus 0.4 per hit. After 103
        // hits the expected speed counts only 63 of them, so the count is capped there.
        Assert.Equal(5.7f, BallVelocity.x, 3);
        for (int i = 0; i < 100; i++) ball.IncreaseHitCounter();
        ball.MoveBall(new Vector2(1f, 0f));
        Assert.Equal(4.5f + 63 * 0.4f, BallVelocity.x, 3);
    }

    [Theory]
    [InlineData("Left", "RacketPlayer1")]
    [InlineData("Left", "RacketPlayer2")]
    [InlineData("Right", "RacketPlayer1")]
    [InlineData("Right", "RacketPlayer2")]
    public void RacketSendsTheBallBackWithAYFromWhereItHit(string side, string racket)
    {
        new Settings { PlayerPosition = side };
        Do("click Play", "wait 2.5");
        float racketX = Position(racket).x;
        // Aims the ball at the chosen racket from just inside it, at height 0.5. The return must
        // reverse x at speed 4.9 with y equal to 0.25 × 4.9, whichever side the player chose.
        Shoot(racketX * 0.88f, 0.5f, Math.Sign(racketX) * 10f);
        Do("wait 0.1");
        Assert.Equal(-Math.Sign(racketX) * 4.9f, BallVelocity.x, 3);
        Assert.Equal(0.25f * 4.9f, BallVelocity.y, 3);
    }

    [Theory]
    [InlineData("GoalLeft", "ScorePlayer2")]
    [InlineData("GoalRight", "ScorePlayer1")]
    public void GoalPausesThenCreditsThePlayerAndServesTowardTheScorer(string goal, string scorer)
    {
        Do("click Play", "wait 2.5");
        float goalX = Position(goal).x;
        Shoot(goalX * 0.92f, 3f, Math.Sign(goalX) * 10f);
        // Half a second after the ball enters the goal, the pause button refuses taps and the
        // score has not changed; by 1.1 seconds the point is credited and the button works again.
        Assert.StartsWith("BtnPlay takes no taps", Do("wait 0.5", "click BtnPlay"));
        Assert.Equal("0", Find<Text>(scorer).text);
        Do("wait 0.6");
        Assert.Equal("1", Find<Text>(scorer).text);
        Assert.True(Find<Button>("BtnPlay").interactable);
        Do("wait 2.1");
        // The next serve moves away from the goal that was hit, toward the player who scored.
        Assert.Equal(-Math.Sign(goalX), Math.Sign(BallVelocity.x));
    }

    [Fact]
    public void UnknownDifficultyLeavesTheSpeedsUnset()
    {
        new Settings { Difficulty = "Insane" };
        Do("click Play", "wait 3");
        // An unrecognised difficulty leaves the ball speed at 0, so even after the serve time the
        // ball does not move.
        Assert.Equal(0f, Find<GameController>("GameController").BallMovementSpeed);
        Assert.Equal(new Vector2(0f, 0f), BallVelocity);
    }
}
