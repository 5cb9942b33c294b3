// Plays Unity's part at run time: loads the first scene, runs the stand-in's frames and turns each
// typed command into what a player's tap, slide, typing, key, held button or swipe would do, then
// describes the screen as text.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Game
{
    public const int FramesPerSecond = 60;

    public bool HasQuit { get; private set; }

    public Game()
    {
        // Registers the four scenes only while the build is empty, so a second Game in one process
        // reuses them instead of appending copies.
        if (SceneManager.sceneCountInBuildSettings == 0) Scenes.AddToBuild();
        // Application.Quit raises this event; after it, Run steps no more frames and Program's
        // loop ends.
        Application.quitting += () => HasQuit = true;
        // Time.timeScale is static and outlives any one Game; left at 0, each frame would skip
        // FixedUpdate and the physics step.
        Time.timeScale = 1f;
        SceneManager.LoadScene(0);
        // LoadScene only marks the scene pending: the first frame builds it at its end and sends
        // Awake, the second sends Start and Update.
        Run(2);
    }

    /// <summary>Runs one typed command and returns what it said, then the screen.</summary>
    public string Do(string line)
    {
        // At most three words, the last keeping its spaces: "type Name Ann Lee" gives the argument
        // "Ann Lee".
        string[] words = line.Trim().Split(' ', 3, System.StringSplitOptions.RemoveEmptyEntries);
        string name = words.Length > 1 ? words[1] : "", argument = words.Length > 2 ? words[2] : "";
        // A failed parse leaves 0: "wait" alone runs no frames, and "slide Points x" sets 0, which
        // the slider clamps up to 1.
        float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float number);
        float.TryParse(name, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds);
        GameObject target = GameObject.Find(name);
        string said = "";
        switch (words.FirstOrDefault())
        {
            case "click":
                said = Tap(target, name, () =>
                {
                    Toggle toggle = target.GetComponent<Toggle>();
                    if (toggle == null) target.GetComponent<Button>().onClick.Invoke();
                    else if (!toggle.isOn)
                    {
                        // Setting isOn turns the group's other toggles off but notifies no one, so
                        // the event is invoked by hand; clicking a toggle that is already on does
                        // nothing.
                        toggle.isOn = true;
                        toggle.onValueChanged.Invoke(true);
                    }
                });
                Run(2);
                break;
            case "slide":
                said = Tap<Slider>(target, name, slider =>
                {
                    // Listeners get the rounded, clamped value: on the 1 to 10 Points slider, 3.6
                    // gives 4 and 12 gives 10.
                    slider.value = number;
                    slider.onValueChanged.Invoke(slider.value);
                });
                Run(2);
                break;
            case "type":
                said = Tap<InputField>(target, name, field =>
                {
                    field.text = argument;
                    field.onEndEdit.Invoke(argument);
                });
                Run(2);
                break;
            // Any other key gets the unknown-command reply; the press lasts one frame.
            case "key" when name == "Escape":
                Input.PressKey(KeyCode.Escape);
                Run(2);
                break;
            case "hold":
                said = Tap<AxisInputButton>(target, name, button =>
                {
                    button.Hold(true);
                    // These frames run inside the tap, so only when the button takes taps: "hold
                    // Up 0.5" holds the axis for 30 frames before releasing it.
                    Run((int)(number * FramesPerSecond));
                    button.Hold(false);
                });
                Run(1);
                break;
            case "swipe" when name == "up" || name == "down":
                Swipe(name == "up" ? 1f : -1f);
                break;
            case "wait":
                // The cast truncates: "wait 1.5" runs 90 frames, "wait 0.01" none.
                Run((int)(seconds * FramesPerSecond));
                break;
            default:
                said = "unknown command: " + line.Trim() + "\n";
                break;
        }
        return said + Screen();
    }

    private void Run(int frames)
    {
        for (int i = 0; i < frames && !HasQuit; i++) Host.Frame();
    }

    /// <summary>A drag from the middle of the screen, 15 px a frame for 20 frames, then a release.</summary>
    private void Swipe(float direction)
    {
        // Positions i 0 to 20: the press lands at the centre, then each frame moves 15 px.
        // SwipeDetector's 20 px minimum, restarted at each swipe, fires at i 2, 4 and so on up to
        // 20, ten swipes in all.
        for (int i = 0; i <= 20; i++)
        {
            Input.SetPointer(true, new Vector3(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f + direction * 15f * i, 0f));
            Run(1);
        }
        Input.SetPointer(false, Input.mousePosition);
        Run(1);
    }

    private static string Tap(GameObject target, string name, System.Action act) =>
        Tap<Selectable>(target, name, selectable => act());

    /// <summary>
    /// A tap reaches a widget only while it is interactable and every CanvasGroup above it is
    /// visible, interactable and blocks raycasts.
    /// </summary>
    private static string Tap<T>(GameObject target, string name, System.Action<T> act)
    {
        T widget = target == null ? default : target.GetComponent<T>();
        if (widget == null) return "no such thing to touch: " + name + "\n";
        if (!IsShown(target) || !target.GetComponent<Selectable>().interactable) return name + " takes no taps\n";
        act(widget);
        return "";
    }

    private static bool IsShown(GameObject gameObject)
    {
        // From the object up through every parent: one CanvasGroup that is transparent, not
        // interactable or not blocking raycasts hides everything below it.
        for (Transform t = gameObject.transform; t != null; t = t.parent)
        {
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            if (group != null && !(group.alpha > 0f && group.interactable && group.blocksRaycasts)) return false;
        }
        return true;
    }

    /// <summary>
    /// Every root of the active scene with its subtree, the root's own component first.
    /// </summary>
    private static IEnumerable<T> All<T>() =>
        SceneManager.GetActiveScene().GetRootGameObjects().SelectMany(root => root.transform.GetComponentsInChildren<T>());

    /// <summary>The screen as text: scene, open panels, what is shown, and the bodies of a match.</summary>
    public string Screen()
    {
        var screen = new StringBuilder("scene: " + SceneManager.GetActiveScene().name);
        string Shown<T>(System.Func<T, string> describe) where T : Component =>
            string.Join(", ", All<T>().Where(c => IsShown(c.gameObject)).Select(describe).Where(s => s != null));

        screen.Append(" | panels: " + string.Join(", ", All<Menu>().Where(m => m.IsOpen).Select(m => m.name)));
        screen.Append("\n  buttons: " + Shown<Button>(b => b.interactable ? b.name : b.name + " (locked)"));
        // Color32 channels are bytes and Text's default colour has r 50, so " white" shows only
        // after a script sets red to 255.
        screen.Append("\n  texts: " + Shown<Text>(t => $"{t.name} \"{t.text}\"" + (t.color.r == 255 ? " white" : "")));
        screen.Append("\n  toggles on: " + Shown<Toggle>(t => t.isOn ? t.name : null));
        screen.Append("\n  sprites: " + Shown<Image>(i => i.sprite == null ? null : $"{i.name}={i.sprite.name}"));
        // Bodies are listed whether shown or not, as x and y to two decimals; scenes with none
        // leave out the line.
        string bodies = string.Join(", ", All<Rigidbody2D>().Select(b => b.name + " " + b.transform.position));
        if (bodies != "") screen.Append("\n  " + bodies);
        return screen.Append('\n').ToString();
    }
}
