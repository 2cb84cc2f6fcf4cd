/*
 * Builds the two scenes as object graphs. Register hands Engine a build action for each, and
 * Engine calls it when that scene loads, after the previous scene's objects are destroyed. Each
 * build creates GameObjects, adds components, fills the scripts' public fields and wires button
 * handlers. Small helpers create named objects, hide them, size UI images, set up the music and
 * heartbeat sources, and place trigger spheres along z. Every object joins Engine.objects when
 * constructed, so creation order is also the order in which lookups by type or name find things.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the two scene files hold: objects, components, references and button wiring, as the
/// inspector sets them. Scene 0 is the menu; the level's way runs along z from the girl at 0.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // This order gives Menu index 0 and Level index 1; LoadScene("Level") looks the name up in
        // this list.
        Engine.AddScene("Menu", Menu);
        Engine.AddScene("Level", Level);
    }

    static void Menu()
    {
        // The menu's LevelManager only serves the buttons, so its object is inactive and the
        // level's fear and battery timers do not run here.
        LevelManager buttons = new GameObject("LevelManager").AddComponent<LevelManager>();
        buttons.gameObject.SetActive(false);
        // The panels are root objects, not children of the inactive LevelManager, so they stay
        // active and Click can reach their buttons.
        buttons.MainMenu = new GameObject("MainMenu");
        // Click calls these handlers directly, so they work on the inactive component even though
        // the frame loop never runs it.
        Button(buttons.MainMenu, "Play", () => buttons.ChangeScenes("Level"));
        Button(buttons.MainMenu, "Credits", buttons.GoCreditsMainMenu);
        Button(buttons.MainMenu, "Quit", buttons.QuitGame);
        buttons.MenuCredits = new GameObject("MenuCredits");
        // Credits start hidden, so at first only Play, Credits and Quit can be clicked.
        buttons.MenuCredits.SetActive(false);
        Button(buttons.MenuCredits, "Back", buttons.ButtonBack);

        MainMenu menu = new GameObject("Menu").AddComponent<MainMenu>();
        // A root button with no panel; Button returns its GameObject, which MainMenu keeps as
        // clickEverywhere.
        menu.clickEverywhere = Button(null, "Anywhere", menu.GoAnimationButtonMainMenu);
        // These objects' names are what State lists under animations playing.
        menu.am1 = new GameObject("Title").AddComponent<Animation>();
        menu.am2 = new GameObject("Girl").AddComponent<Animation>();
        menu.am3 = new GameObject("Buttons").AddComponent<Animation>();
        Sound("Menu theme", "Menu loop");
    }

    static void Level()
    {
        // The player starts at the origin with heading 0, where Translate along z moves it down
        // the way.
        GameObject player = new GameObject("Player");
        player.AddComponent<EnterLight>();
        PlayerMove move = player.AddComponent<PlayerMove>();
        // The Rigidbody makes the player the body tested against every other collider; its
        // Collider keeps the default radius 0.5.
        player.AddComponent<Rigidbody>();
        player.AddComponent<Collider>();
        // One Animator is shared with LevelManager below, so State's animator line shows the
        // parameters both set.
        move.anim = player.AddComponent<Animator>();
        GameObject torch = new GameObject("Torch");
        torch.transform.SetParent(player.transform);

        LevelManager level = new GameObject("LevelManager").AddComponent<LevelManager>();
        level.torcia = torch;
        level.bambinaAnimator = move.anim;
        level.sliderPaura = new GameObject("FearSlider").AddComponent<Slider>();
        level.sliderTorcia = new GameObject("TorchSlider").AddComponent<Slider>();
        // The torch slider starts full; the fear slider keeps its default 0.
        level.sliderTorcia.value = 1;

        InputToPress prompt = new GameObject("InputToPress").AddComponent<InputToPress>();
        // Each prompt element starts hidden; UI gives it a RectTransform whose sizeDelta State
        // reads.
        prompt.button = Hidden(UI("Button", 64, 64));
        prompt.buttonAlt = Hidden(UI("ButtonAlt", 64, 64));
        prompt.bar = Hidden(UI("Bar", 200, 20));
        // Fill is not hidden itself but sits under the hidden bar, so it is inactive in the
        // hierarchy until the bar shows; its width starts at 198.
        prompt.fill = UI("Fill", 198, 18);
        prompt.fill.transform.SetParent(prompt.bar.transform);
        Sound("Level intro", "Level loop");

        Pause pause = new GameObject("Pause").AddComponent<Pause>();
        pause.MenuPause = Hidden(new GameObject("MenuPause"));
        Button(pause.MenuPause, "Continue", pause.Continue);
        Button(pause.MenuPause, "Exit", pause.ExitPause);
        // TextPile starts shown, while MenuPause and its two buttons start hidden.
        pause.TextPile = new GameObject("TextPile");

        // With the player's radius 0.5, a trigger is touched once the distance is below its radius
        // plus 0.5: the switch at z -10 between -12.5 and -7.5, Lamp 1 from 7.5, Event 1 from
        // 23.5.
        LampSwitch lampSwitch = Trigger<LampSwitch>("Switch", "LampSwitch", -10, 2);
        // The switch's own AudioSource, whose one-shot count State reads.
        lampSwitch.gameObject.AddComponent<AudioSource>().clip = new AudioClip("Switch click", 0.3f);
        lampSwitch.lightsToSwitch = new[] { StreetLight("Street light A"), StreetLight("Street light B") };
        Trigger<Lampione>("Lamp 1", "FearTrigger", 12, 4);
        Trigger<QTE>("Event 1", "QTETriger", 25, 1);
        Trigger<Lampione>("Lamp 2", "FearTrigger", 40, 4);
        Trigger<QTE>("Event 2", "QTETriger", 55, 1);
    }

    /// <summary>
    /// A null panel leaves the button at the root of the scene.
    /// </summary>
    static GameObject Button(GameObject panel, string name, Action onClick)
    {
        GameObject button = new GameObject(name);
        button.AddComponent<Button>().onClick = onClick;
        if (panel != null)
            button.transform.SetParent(panel.transform);
        return button;
    }

    static GameObject Hidden(GameObject gameObject)
    {
        gameObject.SetActive(false);
        return gameObject;
    }

    static GameObject UI(string name, float width, float height)
    {
        GameObject image = new GameObject(name);
        // Adding a RectTransform replaces the Transform the GameObject constructor made, so
        // transform and GetComponent<RectTransform> both return it.
        image.AddComponent<RectTransform>().sizeDelta = new Vector2(width, height);
        image.AddComponent<Image>();
        return image;
    }

    /// <summary>
    /// Music plays its first clip from the start (Play On Awake); heartbeats go to a second source.
    /// </summary>
    static void Sound(string firstClip, string nextClip)
    {
        SoundManager sound = new GameObject("SoundManager").AddComponent<SoundManager>();
        // The first clip lasts 8 seconds and the next 30; each heartbeat lasts 1.
        sound.clips = new[] { new AudioClip(firstClip, 8), new AudioClip(nextClip, 30) };
        sound.heartbeats = new[] { new AudioClip("Heartbeat slow", 1), new AudioClip("Heartbeat medium", 1), new AudioClip("Heartbeat fast", 1) };
        // The music source is the AudioSource on the SoundManager's own object, where State looks;
        // the heartbeat source sits on a child so GetComponent never returns it instead.
        AudioSource music = sound.gameObject.AddComponent<AudioSource>();
        music.clip = sound.clips[0];
        music.Play();
        GameObject heartbeat = new GameObject("Heartbeat");
        heartbeat.transform.SetParent(sound.transform);
        sound.effectSource = heartbeat.AddComponent<AudioSource>();
    }

    static T Trigger<T>(string name, string tag, float z, float radius) where T : Component, new()
    {
        // The tag is set in the initializer, before any component is added or any frame can test
        // it.
        GameObject trigger = new GameObject(name) { tag = tag };
        trigger.transform.position = new Vector3(0, 0, z);
        trigger.AddComponent<Collider>().radius = radius;
        // The script is added last and returned so callers can fill its fields; T needs a
        // parameterless constructor because AddComponent requires one.
        return trigger.AddComponent<T>();
    }

    /// <summary>
    /// A street light beside the switch, its light off.
    /// </summary>
    static GameObject StreetLight(string name)
    {
        GameObject streetLight = new GameObject(name);
        // The light is the street light's first child, which State reads with GetChild(0).
        Hidden(new GameObject("Light")).transform.SetParent(streetLight.transform);
        return streetLight;
    }
}
