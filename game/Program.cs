/*
 * Drives the game from standard input. Main registers the scenes, asks for scene 0 and runs one
 * frame so the menu is built and started, then reads lines until end of input or until a quit has
 * been requested. Run splits each line into a command and its arguments. Key commands set keys in
 * Input between frames; press and wait advance the game by calling Engine.Frame a fixed number of
 * times. Click calls a shown button's handler directly without running a frame. State prints the
 * current values as name: value lines, ending with an empty line that tells a reader of the output
 * the reply is complete.
 */
using System;
using System.Globalization;
using System.Linq;
using Object = UnityEngine.Object;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: loads the menu scene, then plays frames on the commands typed on standard
/// input, one a line.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Registration order fixes the build indices, so the LoadScene(0) below picks the menu.
        Scenes.Register();
        SceneManager.LoadScene(0);
        // LoadScene only marks the scene; this frame builds it and calls Awake and Start, so a
        // state typed as the first line already finds the menu's objects.
        Engine.Frame();
        string line;
        // quitRequested is checked before each read, so after quit no further line is read, even
        // lines already typed; a null line marks the end of input.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
    }

    static void Run(string[] words)
    {
        // Missing words become empty strings, so an empty line reaches case "" and a command
        // without an argument fails the key and number checks.
        string command = words.FirstOrDefault() ?? "", argument = words.ElementAtOrDefault(1) ?? "";
        // Enum.TryParse ignores case ("space" gives KeyCode.Space) but also accepts numbers;
        // IsDefined rejects numbers outside the enum and the digit test rejects the rest. The &&
        // order keeps argument[0] from being read on an empty argument, which already fails
        // TryParse.
        bool isKey = Enum.TryParse(argument, true, out KeyCode key) && Enum.IsDefined(key) && !char.IsDigit(argument[0]);
        int times = 1;
        switch (command)
        {
            // Guarded cases are tried in order, so a bad key or count falls through to the
            // unguarded cases below, which report it.
            case "hold" when isKey:
            case "release" when isKey:
                // No frame runs here; the next frame sees the change, and a hold marks the key as
                // newly down only if it was not already held.
                Input.SetKey(key, command == "hold");
                break;
            // The count is optional; a third word that is not an integer makes the guard fail and
            // the line is reported, and a count of 0 or less runs no frames.
            case "press" when isKey && (words.Length < 3 || int.TryParse(words[2], out times)):
                // Each press takes two frames, one with the key newly down and one after release,
                // so "press Space 100" runs 200 frames, 3.33 seconds of game time at timeScale 1.
                for (int i = 0; i < times; i++)
                {
                    Input.SetKey(key, true);
                    Engine.Frame();
                    Input.SetKey(key, false);
                    Engine.Frame();
                }
                break;
            case "hold":
            case "release":
            case "press":
                Console.WriteLine("unknown key or count: " + string.Join(" ", words.Skip(1)));
                break;
            // Parsed with the invariant culture so "0.25" means a quarter second on any locale; an
            // unparseable number falls through to default.
            case "wait" when float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                // Waiting counts frames, not game time: 0.25 / (1/60) rounds to 15 frames and 0.1
                // to 6. With timeScale 0 the frames still run but game time stands still; less
                // than half a frame runs none.
                for (int frames = (int)Math.Round(seconds / Engine.frameTime); frames > 0; frames--)
                    Engine.Frame();
                break;
            case "click":
                // The click runs at once without a frame; a scene it asks for loads at the start
                // of the next frame, so a wait has to follow it.
                Click(argument);
                break;
            case "state":
                State();
                break;
            case "quit":
                Application.Quit();
                break;
            case "":
                break;
            default:
                Console.WriteLine("unknown command: " + string.Join(" ", words));
                break;
        }
    }

    /// <summary>
    /// Clicks the button of that name where it is shown.
    /// </summary>
    static void Click(string name)
    {
        // Only objects active in the hierarchy count, so a button on a hidden panel is not found;
        // names match ignoring case and the first in creation order wins.
        Button button = Engine.objects.Where(o => o.activeInHierarchy && string.Equals(o.name, name, StringComparison.OrdinalIgnoreCase))
            .Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null);
        if (button == null)
            Console.WriteLine("no button shown: " + name);
        else
            button.onClick();
    }

    /// <summary>
    /// What the screen would show and the speakers play, one name: value a line, then an empty
    /// line.
    /// </summary>
    static void State()
    {
        Show("scene", Engine.sceneName);
        Show("timeScale", Time.timeScale);
        // Music is the AudioSource on the SoundManager's own object, the heartbeat its separate
        // effectSource.
        SoundManager sound = Object.FindObjectOfType<SoundManager>();
        Show("music", Playing(sound.GetComponent<AudioSource>()));
        Show("heartbeat", Playing(sound.effectSource));

        MainMenu menu = Object.FindObjectOfType<MainMenu>();
        // The menu lines appear only while a MainMenu is active, that is in the menu scene.
        if (menu != null)
        {
            // includeInactive is needed because the menu's LevelManager object is built inactive.
            LevelManager buttons = Object.FindObjectOfType<LevelManager>(true);
            Show("main menu", Shown(buttons.MainMenu));
            Show("credits", Shown(buttons.MenuCredits));
            Show("overlay", Shown(menu.clickEverywhere));
            Animation[] playing = new[] { menu.am1, menu.am2, menu.am3 }.Where(a => a.isPlaying).ToArray();
            Show("animations playing", playing.Length == 0 ? "none" : string.Join(", ", playing.Select(a => a.name)));
        }

        PlayerMove player = Object.FindObjectOfType<PlayerMove>();
        // The level lines appear only while a PlayerMove is active.
        if (player != null)
        {
            LevelManager level = Object.FindObjectOfType<LevelManager>();
            InputToPress prompt = Object.FindObjectOfType<InputToPress>();
            Pause pause = Object.FindObjectOfType<Pause>();
            Vector3 position = player.transform.position;
            Show("position", Number(position.x) + " " + Number(position.y) + " " + Number(position.z));
            Show("heading", Number(player.transform.eulerAngles.y));
            Show("fear slider", Number(level.sliderPaura.value));
            Show("torch slider", Number(level.sliderTorcia.value));
            Show("charge", Number(level.currentCharge));
            Show("torch", level.torcia.activeSelf ? "on" : "off");
            Show("hasToRecharge", level.hasToRecharge);
            Show("duringQTE", level.duringQTE);
            Show("canMove", level.canMove);
            // While the prompt's button object is active, its sprite's name is shown.
            Show("prompt", prompt.button.activeSelf ? prompt.button.GetComponent<Image>().sprite?.name ?? "no sprite" : "hidden");
            Show("bar", Shown(prompt.bar));
            Show("fill width", Number(prompt.fill.GetComponent<RectTransform>().sizeDelta.x));
            Show("pause menu", Shown(pause.MenuPause));
            Show("pile text", Shown(pause.TextPile));
            // Parameters come out sorted by name; bools read True or False, triggers the number of
            // times they were set.
            Show("animator", string.Join(", ", player.anim.parameters.Select(p => p.Key + "=" + p.Value)));
            // Every LampSwitch in the scene, active or not, in creation order; a light counts as
            // on when its first child object is active.
            foreach (LampSwitch lampSwitch in Engine.objects.Select(o => o.GetComponent<LampSwitch>()).Where(s => s != null))
            {
                Show(lampSwitch.name + " lights", string.Join(", ", lampSwitch.lightsToSwitch.Select(l => l.name + " " + (l.transform.GetChild(0).gameObject.activeSelf ? "on" : "off"))));
                Show(lampSwitch.name + " sounds played", lampSwitch.GetComponent<AudioSource>().oneShotsPlayed);
            }
        }
        // This empty line ends the reply; readers of the output stop at it.
        Console.WriteLine();
    }

    static void Show(string name, object value) => Console.WriteLine(name + ": " + value);
    /// <summary>
    /// Reads activeSelf only, so an object under a hidden parent still reads shown.
    /// </summary>
    static string Shown(GameObject gameObject) => gameObject.activeSelf ? "shown" : "hidden";
    static string Playing(AudioSource source) => source.isPlaying ? source.clip.name : "none";
    /// <summary>
    /// At most two decimals without trailing zeros: 23.6667 prints 23.67 and 5.0 prints 5; the
    /// invariant culture keeps a point as separator.
    /// </summary>
    static string Number(float value) => value.ToString("0.##", CultureInfo.InvariantCulture);
}
