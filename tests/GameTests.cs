/*
 * End-to-end tests that run the built game as a child process and talk to it over redirected
 * standard input and output. Each test creates its own Game, so every test starts from the menu
 * with fresh game time, and Dispose kills the process at the end. Game.Run types the commands
 * followed by state, then collects the name: value lines up to the empty line ending the reply.
 * Assertions therefore see the state only after every command of that call has run. The expected
 * distances assume one third of a unit per frame while W or S is held at timeScale 1, as the first
 * movement test fixes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using Xunit;

/// <summary>
/// The program as a player starts it: commands typed on its standard input, state read back.
/// </summary>
sealed class Game : IDisposable
{
    /// <summary>
    /// Started with dotnet from the test output folder, so Game.dll must sit beside the test
    /// assembly.
    /// </summary>
    readonly Process process = Process.Start(new ProcessStartInfo("dotnet", "Game.dll")
    {
        WorkingDirectory = AppContext.BaseDirectory,
        RedirectStandardInput = true,
        RedirectStandardOutput = true
    });

    /// <summary>
    /// Types the commands and then state; returns the state's lines by name, none once the program
    /// has ended.
    /// </summary>
    public Dictionary<string, string> Run(params string[] commands)
    {
        // state is always typed last, so the reply read below belongs to this call's commands.
        foreach (string command in commands.Append("state"))
            process.StandardInput.WriteLine(command);
        Dictionary<string, string> state = new Dictionary<string, string>();
        string line;
        // Reading stops at the empty line that ends a reply, or at end of output (null) once the
        // program has quit, which leaves the dictionary empty.
        while (!string.IsNullOrEmpty(line = process.StandardOutput.ReadLine()))
        {
            // Any other output line with ": " after its first character, such as a reported
            // unknown command, also lands in the dictionary; a repeated name keeps the last value.
            int colon = line.IndexOf(": ");
            if (colon > 0)
                state[line.Substring(0, colon)] = line.Substring(colon + 2);
        }
        return state;
    }

    public void Dispose()
    {
        // Kill ends the process even while it is waiting for input.
        process.Kill();
        process.Dispose();
    }
}

public class GameTests
{
    /// <summary>
    /// The game prints numbers with the invariant culture, so they are parsed the same way.
    /// </summary>
    static float Number(string value) => float.Parse(value, CultureInfo.InvariantCulture);

    [Fact]
    public void StartShowsTheMenuWithItsMusicAndOverlay()
    {
        using Game game = new Game();
        // No commands: the menu was already built by the frame the program runs before reading
        // input.
        Dictionary<string, string> state = game.Run();
        Assert.Equal("Menu", state["scene"]);
        Assert.Equal("Menu theme", state["music"]);
        Assert.Equal("shown", state["overlay"]);
        Assert.Equal("shown", state["main menu"]);
    }

    [Fact]
    public void MenuButtonsAnimateSwapPanelsPlayAndQuit()
    {
        using (Game game = new Game())
        {
            // click runs no frame, yet the animations and overlay are expected to change at once.
            Dictionary<string, string> state = game.Run("click Anywhere");
            Assert.Equal("Title, Girl, Buttons", state["animations playing"]);
            Assert.Equal("hidden", state["overlay"]);
            state = game.Run("click Credits");
            Assert.Equal(("hidden", "shown"), (state["main menu"], state["credits"]));
            state = game.Run("click Back");
            Assert.Equal(("shown", "hidden"), (state["main menu"], state["credits"]));
            // The 6 frames of wait 0.1 give the requested Level scene a frame to load.
            Assert.Equal("Level", game.Run("click Play", "wait 0.1")["scene"]);
        }
        using (Game game = new Game())
            Assert.Empty(game.Run("click Quit"));
    }

    [Fact]
    public void WMovesForwardAndDTurnsWithTheRunAnimation()
    {
        using Game game = new Game();
        // 15 frames holding W are expected to move the girl to z 5, one third of a unit per frame.
        Dictionary<string, string> state = game.Run("click Play", "hold W", "wait 0.25");
        Assert.Equal("0 0 5", state["position"]);
        Assert.Contains("GoRun=True", state["animator"]);
        // D for 27 frames is expected to turn her to heading 90; S for 6 frames then backs her 2
        // units, which Translate at heading 90 turns into x -2 with z kept at 5; 3 idle frames let
        // the run animation stop.
        state = game.Run("release W", "hold D", "wait 0.45", "release D", "hold S", "wait 0.1", "release S", "wait 0.05");
        Assert.Equal("90", state["heading"]);
        Assert.Equal("-2 0 5", state["position"]);
        Assert.Contains("GoRun=False", state["animator"]);
    }

    [Fact]
    public void LampCalmsFearOnItsFirstVisitOnlyAndRefillsTheTorch()
    {
        using Game game = new Game();
        // Through Lamp 1 to Event 1, which is let fail (fear 5), then on towards Lamp 2.
        Dictionary<string, string> state = game.Run("click Play", "hold W", "wait 4.5");
        // A charge below 5 shows the torch drained while walking.
        Assert.True(Number(state["charge"]) < 5);
        state = game.Run("wait 0.5", "release W", "wait 1.5");
        Assert.Equal("0.15", state["fear slider"]);
        Assert.Equal("5", state["charge"]);
        state = game.Run("hold S", "wait 0.5", "release S", "hold W", "wait 0.5", "release W", "wait 1.2");
        Assert.Equal("0.15", state["fear slider"]);
        state = game.Run("hold W", "wait 0.5", "release W", "wait 1.1");
        // Out of the lamp again, the torch is expected to drain from its refilled 5.
        Assert.Equal("4.95", state["charge"]);
    }

    [Fact]
    public void DeadFlashlightFreezesTheGirlUntilSpaceRefillsIt()
    {
        using Game game = new Game();
        // 101.1 seconds are 6066 idle frames, after which the torch is expected to be dead; the 6
        // frames of W then leave her at the origin.
        Dictionary<string, string> state = game.Run("click Play", "wait 101.1", "hold W", "wait 0.1", "release W");
        Assert.Equal(("0", "off", "True", "Space"), (state["charge"], state["torch"], state["hasToRecharge"], state["prompt"]));
        Assert.Contains("Reload=True", state["animator"]);
        Assert.Equal("0 0 0", state["position"]);
        // 100 presses are 200 frames, 3.33 seconds of game time.
        state = game.Run("press Space 100");
        Assert.Equal(("5", "on", "False", "hidden"), (state["charge"], state["torch"], state["hasToRecharge"], state["prompt"]));
        Assert.Contains("Reload=False", state["animator"]);
        // Free again, 6 frames of W move her 2 units.
        Assert.Equal("0 0 2", game.Run("hold W", "wait 0.1")["position"]);
    }

    [Fact]
    public void QuickTimeEventEndsOnItsOwnKeyOnly()
    {
        using Game game = new Game();
        // 78 frames of W would reach z 26, but Event 1 is touched once z passes 23.5, and the
        // first position past it is 71/3, about 23.67, where she is expected to stop.
        Dictionary<string, string> state = game.Run("click Play", "hold W", "wait 1.3", "release W");
        string key = state["prompt"];
        Assert.Contains(key, new[] { "W", "A", "S", "D" });
        Assert.Equal(("True", "shown"), (state["duringQTE"], state["bar"]));
        Assert.InRange(Number(state["fill width"]), 100, 197);
        // The wrong key is W or S and never the prompted one.
        string wrong = key == "W" ? "S" : "W";
        state = game.Run("press " + wrong, "hold " + wrong, "wait 0.1", "release " + wrong);
        // z is still 23.67 after the wrong key was pressed and held, so the event kept her in
        // place.
        Assert.Equal(("True", "23.67"), (state["duringQTE"], state["position"].Split(' ')[2]));
        state = game.Run("press " + key);
        Assert.Equal(("False", "hidden", "0"), (state["duringQTE"], state["prompt"], state["fear slider"]));
        // After the event, 6 frames of W add 2 units.
        Assert.Equal("25.67", game.Run("hold W", "wait 0.1")["position"].Split(' ')[2]);
    }

    [Fact]
    public void MissedQuickTimeEventScaresAndFiresOnce()
    {
        using Game game = new Game();
        // Unanswered for 1.1 seconds, the event is expected to time out, set the scare trigger
        // once and freeze her.
        Dictionary<string, string> state = game.Run("click Play", "hold W", "wait 1.3", "release W", "wait 1.1");
        Assert.Equal(("False", "False"), (state["duringQTE"], state["canMove"]));
        Assert.Contains("spaventata=1", state["animator"]);
        state = game.Run("wait 2");
        Assert.Equal(("True", "0.25"), (state["canMove"], state["fear slider"]));
        // Back out of Event 1 and into it again: no second event.
        state = game.Run("hold S", "wait 0.3", "release S", "hold W", "wait 0.4");
        Assert.Equal(("False", "hidden", "25.67"), (state["duringQTE"], state["prompt"], state["position"].Split(' ')[2]));
    }

    [Fact]
    public void LampSwitchTogglesItsLightsWhileThePromptShows()
    {
        using Game game = new Game();
        // 24 frames of S reach z -8, 2 units from the switch at -10 and within its 2.5 reach.
        Dictionary<string, string> state = game.Run("click Play", "hold S", "wait 0.4", "release S");
        Assert.Equal("Return", state["prompt"]);
        // The prompt is expected to hide itself within 1.1 seconds while she stays on the switch.
        Assert.Equal("hidden", game.Run("wait 1.1")["prompt"]);
        state = game.Run("press Return");
        Assert.Equal("Street light A on, Street light B on", state["Switch lights"]);
        Assert.Equal("1", state["Switch sounds played"]);
        Assert.Contains("Interruttore=2", state["animator"]);
        Assert.Equal("Street light A off, Street light B off", game.Run("press Return")["Switch lights"]);
        // Only the first switch touched hides its prompt by itself; leaving clears it.
        Assert.Equal("Return", game.Run("hold W", "wait 0.2", "release W", "hold S", "wait 0.2", "release S", "wait 1.1")["prompt"]);
        Assert.Equal("hidden", game.Run("hold W", "wait 0.2", "release W")["prompt"]);
    }

    [Fact]
    public void EscapePausesAndResumesContinueResumesExitGoesToTheMenu()
    {
        using Game game = new Game();
        // Escape after loading is expected to set timeScale 0, so deltaTime is 0 and 30 frames of
        // W move nothing.
        Dictionary<string, string> state = game.Run("click Play", "wait 0.1", "press Escape", "hold W", "wait 0.5", "release W");
        Assert.Equal(("0", "shown", "hidden", "0 0 0"), (state["timeScale"], state["pause menu"], state["pile text"], state["position"]));
        state = game.Run("press Escape");
        Assert.Equal(("1", "hidden", "shown"), (state["timeScale"], state["pause menu"], state["pile text"]));
        // After Continue, 15 frames of W give z 5 as at the start.
        state = game.Run("press Escape", "click Continue", "hold W", "wait 0.25", "release W");
        Assert.Equal(("1", "hidden", "shown", "0 0 5"), (state["timeScale"], state["pause menu"], state["pile text"], state["position"]));
        state = game.Run("press Escape", "click Exit", "wait 0.1");
        // Exit is expected to load the menu with timeScale back at 1.
        Assert.Equal(("Menu", "1"), (state["scene"], state["timeScale"]));
    }

    [Fact]
    public void HudAndSoundFollowTheLevel()
    {
        using Game game = new Game();
        // The level's own SoundManager takes over from the menu's.
        Dictionary<string, string> state = game.Run("click Play", "wait 0.1");
        Assert.Equal(("Level intro", "Heartbeat slow"), (state["music"], state["heartbeat"]));
        // About 10.6 seconds of game time are past the 8-second first clip, so the loop clip is
        // expected.
        state = game.Run("wait 10.5");
        Assert.Equal("Level loop", state["music"]);
        // The torch slider is expected to track charge / 5 within 0.01; a charge of 2.5 gives 0.5.
        Assert.Equal(Number(state["charge"]) / 5, Number(state["torch slider"]), 0.01);
    }

    [Fact]
    public void FearInTheDarkQuickensTheHeartbeatByThirdsThenReturnsToTheMenu()
    {
        using Game game = new Game();
        // Each wait 1 below is 60 frames; the heartbeat is expected to step slow, medium, fast,
        // then the scene returns to the menu.
        Assert.Equal("True", game.Run("click Play", "wait 101.1")["hasToRecharge"]);
        Assert.Equal("Heartbeat slow", game.Run("wait 1")["heartbeat"]);
        Assert.Equal("Heartbeat medium", game.Run("wait 1")["heartbeat"]);
        Assert.Equal("Heartbeat fast", game.Run("wait 1")["heartbeat"]);
        Assert.Equal("Menu", game.Run("wait 1")["scene"]);
    }

    [Fact]
    public void SpaceInsideALampDoesNotRecharge()
    {
        using Game game = new Game();
        // The girl crosses into Lamp 1 on the frame the flashlight dies.
        Dictionary<string, string> state = game.Run("click Play", "hold W", "wait 0.3667", "release W", "wait 100.6333", "hold W", "wait 0.05", "release W");
        // 22 frames reach z 7.33, 6038 idle frames bring the total to 6060, and one more step
        // gives 7.67, just past 7.5 where Lamp 1's sphere begins.
        Assert.Equal(("True", "0 0 7.67"), (state["hasToRecharge"], state["position"]));
        // 100 frames of Space presses inside the lamp are expected not to recharge.
        state = game.Run("press Space 50");
        Assert.Equal("True", state["hasToRecharge"]);
        Assert.True(Number(state["charge"]) < 1);
    }
}
