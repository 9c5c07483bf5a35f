/*
 * Runs the game's scene through Play's helpers (Start, Run with commands such as wait, mouse,
 * down, up and axis, Click, Until) and checks what the game shows, stores and reports. The tests
 * cover the spinning cube and its fading hints, the menu and its volume, a timed round of rising
 * boards with its high score, ball throws and colours, board pictures read from the home folders,
 * help pages, quitting, screenshots, and the floor, wall and cleaner. Tests that check saved
 * settings call PlayerPrefs.Save, then Start with keepPrefs so the next run reads them.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>What the game does, one test each, through the example's scene and commands.</summary>
public class GameplayTests
{
    const string MenuHint = "←ここにマウスポインタを合わせるとメニューが表示されます。";
    const string LauncherHint = "ここをクリックして\nボールを発射します。";

    /// <summary>
    /// The cube's yaw in degrees. Callers take differences through Mathf.Repeat(…, 360), so a wrap
    /// past 360 still gives a small positive step.
    /// </summary>
    static float Turn() => Get<Transform>("MasterControll").eulerAngles.y;

    [Fact]
    public void StartUpSpinsTheCubeShowsTheHintsTableAndVersionAndAppliesTheVolume()
    {
        Start();
        Run("wait 0.4");
        // Start applies the stored volume 0.8, and the prefs file holds it as a tab-separated line
        // of key, type and value.
        Assert.Equal(0.8f, AudioListener.volume);
        Assert.Contains("SoundVolumeLevel\tSingle\t0.8", File.ReadAllText(Prefs));
        float before = Turn();
        Run("wait 0.02");
        // The first 0.02 s turns the cube by less than a degree. After 2 s a 0.02 s step turns it
        // 3.6 degrees, so the spin has sped up to 3.6 / 0.02 = 180 degrees a second.
        float early = Mathf.Repeat(Turn() - before, 360);
        Run("wait 2");
        before = Turn();
        Run("wait 0.02");
        Assert.InRange(early, 0.01f, 1);
        Assert.Equal(3.6f, Mathf.Repeat(Turn() - before, 360), 2);
        Assert.Equal(1, Gui(LauncherHint).alpha);
        Assert.NotNull(Gui("Version 1.0"));
        // About 19.4 s after start the menu hint is still fully opaque. It is partly faded at
        // about 20.5 s and gone by about 21.5 s.
        Run("wait 17");
        Assert.Equal(1, Gui(MenuHint).alpha);
        Run("wait 1.1");
        Assert.InRange(Gui(MenuHint).alpha, 0.1f, 0.9f);
        Run("wait 1");
        Assert.Null(Gui(MenuHint));

        PlayerPrefs.SetFloat("HighScore0", 1234);
        PlayerPrefs.SetFloat("SoundVolumeLevel", 0.3f);
        PlayerPrefs.Save();
        Start(keepPrefs: true);
        OpenMenu();
        Assert.Equal(0.3f, AudioListener.volume);
        // The saved high score 1234 is drawn in the table at x 650.
        Assert.Equal(650, Gui("1234").rect.x);
        // Hovering the cube cuts the hint's wait short: it fades within a second.
        Assert.InRange(Gui(MenuHint).alpha, 0.1f, 0.9f);
        Run("wait 1");
        Assert.Null(Gui(MenuHint));
    }

    [Fact]
    public void MenuStaysWhileHoveredClosesAfterItsHoldTimeAndSavesTheVolume()
    {
        Start();
        OpenMenu();
        Assert.Single(Named("MenuPlane(Clone)"));
        Assert.All(new[] { "ゲームを開始", "ゲームの説明", "終了", "0.80", "Volume3" }, text => Assert.NotNull(Gui(text)));
        // While the pointer hovers at (100, 170), the menu stays open past 3 s.
        Run("mouse 100 170", "wait 3");
        Assert.Single(Named("MenuPlane(Clone)"));
        // Clicking at (89, 175) sets the volume to 0.25 and shows Volume1. The pref still holds
        // 0.8 until the menu closes.
        Click(89, 175);
        Assert.Equal(0.25f, AudioListener.volume, 3);
        Assert.NotNull(Gui("Volume1"));
        Assert.Equal(0.8f, PlayerPrefs.GetFloat("SoundVolumeLevel"));
        // Once the pointer leaves, the menu closes between 1.5 and 2.1 s later, and closing it
        // saves the volume.
        Run("mouse 400 100", "wait 1.5");
        Assert.Single(Named("MenuPlane(Clone)"));
        Run("wait 0.6");
        Assert.Empty(Named("MenuPlane(Clone)"));
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("SoundVolumeLevel"), 3);
    }

    [Fact]
    public void RoundRaisesBoardsCountsDownAndPutsTheScoreIntoTheTable()
    {
        Start();
        var cube = Get<Transform>("MasterControll");
        float home = cube.position.x;
        StartRound();
        Assert.Single(Named("StartPlane(Clone)"));
        Until(() => Named("GameTarget(Clone)").Length == 1, 5);
        // During the round the cube stands 3 units right of its home x.
        Assert.Equal(home + 3, cube.position.x, 1);
        var first = Board();
        // The first board appears at (0, 0.4, 0.5) and reaches 0.99 within 0.5 s. It holds there
        // for about 3 s, then sinks and is removed within a second.
        Assert.Equal(new Vector3(0, 0.4f, 0.5f), first.transform.position);
        Until(() => first.transform.position.y == 0.99f, 0.5f);
        Run("wait 2.9");
        Assert.Equal(0.99f, first.transform.position.y);
        Until(() => first.transform.position.y < 0.99f, 0.3f);
        Until(() => !first, 1);
        // A miss keeps the level at 1; a hit raises it, then a miss lowers it again.
        Until(() => Named("GameTarget(Clone)").Length == 1, 1);
        Assert.Equal(0.5f, Board().transform.position.z);
        Until(() => Board().transform.position.y == 0.99f, 0.5f);
        Shoot(Board(), 0);
        Until(() => Named("GameTarget(Clone)").Length == 1, 1);
        var missed = Board();
        // Level 1 boards stand at z 0.5 and level 2 boards at z 1.5.
        Assert.Equal(1.5f, missed.transform.position.z);
        Until(() => !missed, 5);
        Until(() => Named("GameTarget(Clone)").Length == 1, 1);
        Assert.Equal(0.5f, Board().transform.position.z);
        Assert.NotEqual(0, Board().transform.position.x);
        // The record at y 43 shows the seconds left, 78 to 86 here. The cube's offset shrinks with
        // it: at 81 s left it is 3 × 81 / 90 = 2.7 right of home.
        var time = GUI.records.Single(r => r.rect.y == 43);
        Assert.InRange(int.Parse(time.text), 78, 86);
        Assert.Equal(home + 3 * int.Parse(time.text) / 90f, cube.position.x, 1);

        // Within 90 s the round ends. The cube returns home, the timer record goes, and the single
        // hit's 2500 is stored as HighScore0, written to the prefs file and must blink in the
        // table.
        Until(() => Named("EndPlane(Clone)").Length == 1, 90);
        Assert.Equal(home, cube.position.x);
        Assert.DoesNotContain(GUI.records, r => r.rect.y == 43);
        Assert.Equal(2500, PlayerPrefs.GetFloat("HighScore0"));
        Assert.Contains("HighScore0\tSingle\t2500", File.ReadAllText(Prefs));
        Assert.True(Blinks("2500"));
    }

    [Fact]
    public void ThrowSpawnsTheBallWhereThePointerPointsAndThrowsItByOffsetAndHold()
    {
        Start();
        Run("wait 0.2", "mouse 400 480", "down", "wait 0.1");
        // The ray from the main camera through the pointer hits the Launcher, and the ball is
        // spawned 0.051 along z from that hit point.
        Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out var hit);
        var ball = Named("Ball0(Clone)").Single();
        Assert.Equal("Launcher", hit.collider.gameObject.name);
        Assert.Equal(hit.point + new Vector3(0, 0, 0.051f), ball.transform.position);
        Assert.NotNull(Gui("長く押していると\n遠くへ飛びます。"));
        Run("wait 0.3", "up", "wait 0.02");
        // Held 0.3 s at x 400, the ball leaves at (0, 2, 10): no sideways speed and a lift of 2.
        Assert.Equal(new Vector3(0, 2, 10), ball.GetComponent<Rigidbody>().velocity);

        // Held past 1 s the lift stays at its cap; right of the camera the ball goes right.
        Run("mouse 600 480", "down", "wait 1.5", "up", "wait 0.02");
        var second = Named("Ball0(Clone)").Last();
        float x = second.transform.position.x;
        // At x 600 the sideways speed is 60 times the ball's x and the lift is capped at 5. The
        // vectors are compared as ToString text, so two-decimal rounding absorbs float error.
        Assert.Equal(new Vector3(x * 60, 5, 10).ToString(), second.GetComponent<Rigidbody>().velocity.ToString());
        Assert.True(x > 0);
        // The second hint fades from 2 s after the first click, over 10 s.
        Run("wait 6");
        Assert.InRange(Gui("長く押していると\n遠くへ飛びます。").alpha, 0.3f, 0.7f);
        Run("wait 5");
        Assert.Null(Gui("長く押していると\n遠くへ飛びます。"));
    }

    [Fact]
    public void BallColourStepsWrapsHoldsAndIsRestoredByTheNextRun()
    {
        Start();
        // Axis 1 steps the colour from 0 to 1 and replaces the ball, so only one GameBall exists,
        // and stores BallColor.
        Run("wait 0.1", "axis SwitchBallColor 1", "wait 0.5");
        Assert.Single(Named("Ball1(Clone)"));
        Assert.Equal(1, Host.Live().Count(o => o.tag == "GameBall"));
        Assert.Equal(1, PlayerPrefs.GetInt("BallColor"));
        // The steps alternate with 0 so each -1 counts once. From 1, two steps down reach 0 and
        // then wrap to 3.
        foreach (var step in new[] { "0", "-1", "0", "-1", "0" }) Run("axis SwitchBallColor " + step, "wait 0.1");
        Assert.Single(Named("Ball3(Clone)"));
        Assert.Equal(3, PlayerPrefs.GetInt("BallColor"));
        // While the Void button is held, the axis step is ignored and BallColor stays 3.
        Run("button Void 1", "axis SwitchBallColor 1", "wait 0.1");
        Assert.Equal(3, PlayerPrefs.GetInt("BallColor"));

        PlayerPrefs.Save();
        Start(keepPrefs: true);
        // After the restart, the first click spawns a Ball3 from the saved colour.
        Click(400, 480);
        Assert.Single(Named("Ball3(Clone)"));
    }

    [Fact]
    public void BoardPicturesAreLoadedSteppedThroughShownSavedAndRestored()
    {
        // s.jpeg goes under Supplement and the rest under the Pictures subfolder. c.PNG and
        // notes.txt never appear among the names seen, and the empty name gives a texture 16 wide.
        var pictures = Directory.CreateDirectory(Path.Combine(Home, "Pictures", "看板飛ばし")).FullName;
        var supplement = Directory.CreateDirectory(Path.Combine(Home, "Supplement")).FullName;
        var sizes = new Dictionary<string, int> { [""] = 16, ["a.png"] = 2, ["b.jpg"] = 4, ["s.jpeg"] = 3 };
        foreach (var (file, size) in new[] { ("a.png", 2), ("b.jpg", 4), ("c.PNG", 5), ("s.jpeg", 3) })
        {
            using var stream = File.Create(Path.Combine(file == "s.jpeg" ? supplement : pictures, file));
            var writer = new StbImageWriteSharp.ImageWriter();
            var pixels = new byte[size * size * 3];
            if (file.EndsWith("jpg") || file.EndsWith("jpeg")) writer.WriteJpg(pixels, size, size, StbImageWriteSharp.ColorComponents.RedGreenBlue, stream, 90);
            else writer.WritePng(pixels, size, size, StbImageWriteSharp.ColorComponents.RedGreenBlue, stream);
        }
        File.WriteAllText(Path.Combine(pictures, "notes.txt"), "");
        Start(editor: true);
        Run("wait 0.1");
        var seen = new List<string>();
        for (int i = 0; i < 4; i++)
        {
            // Each step pulses the axis to 1 and back to 0. The newest DummyTarget's texture width
            // must then match the chosen file's image size.
            Run("axis SwitchTarget 1", "wait 0.1", "axis SwitchTarget 0", "wait 0.1");
            var name = PlayerPrefs.GetString("TargetFilename");
            var dummy = Host.Live().Last(o => o.name == "DummyTarget(Clone)");
            Assert.Equal(sizes[name], dummy.GetComponent<Renderer>().material.mainTexture.width);
            seen.Add(name);
        }
        // Four steps visit each of the four names once and end on the empty one; a -1 step then
        // goes back to the third name seen.
        Assert.Equal(sizes.Keys.OrderBy(n => n), seen.OrderBy(n => n));
        Assert.Equal("", seen.Last());
        Run("axis SwitchTarget -1", "wait 0.1");
        var chosen = PlayerPrefs.GetString("TargetFilename");
        Assert.Equal(seen[2], chosen);

        PlayerPrefs.Save();
        Start(editor: true, keepPrefs: true);
        StartRound();
        Until(() => Named("GameTarget(Clone)").Length == 1, 5);
        Run("wait 0.02");
        // After the restart, the round's board carries the saved picture.
        Assert.Equal(sizes[chosen], Board().GetComponent<Renderer>().material.mainTexture.width);
    }

    [Fact]
    public void HelpOpensOnItsFirstPageMovesBetweenPagesAndCloses()
    {
        Start();
        OpenMenu();
        Click(104, 111);
        Run("wait 0.2");
        var pages = Get<HelpAction>("HelpCamera").itsHelpTexts.Select(t => t.text).ToArray();
        string Page() => GUI.records.Single(r => pages.Contains(r.text)).text;
        string[] Buttons() => GUI.records.Where(r => r.kind == "Button").Select(r => r.text).ToArray();
        Assert.True(Get<Camera>("HelpCamera").enabled);
        Assert.Equal(pages[0], Page());
        // Along y 568, a click at x 581 moves from page 0 to page 1, and 721 moves from page 1 to
        // the last page. A click at 219 goes back one page and 79 goes to the first page. A click
        // at 400 closes the help. The middle page shows five buttons.
        Assert.Equal(new[] { "次のページ", "最後のページ", "閉じる" }, Buttons());
        Click(581, 568);
        Assert.Equal(pages[1], Page());
        Assert.Equal(5, Buttons().Length);
        Click(721, 568);
        Assert.Equal(pages[2], Page());
        Assert.Equal(new[] { "最初のページ", "前のページ", "閉じる" }, Buttons());
        Click(219, 568);
        Assert.Equal(pages[1], Page());
        Click(79, 568);
        Assert.Equal(pages[0], Page());
        Click(400, 568);
        Assert.False(Get<Camera>("HelpCamera").enabled);
        Assert.Empty(Buttons());
        // After closing, hovering at (40, 35) opens the menu again.
        Run("mouse 40 35", "wait 0.3");
        Assert.Single(Named("MenuPlane(Clone)"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void QuitGreysAndStopsTheCubeThenEndsAPlayerOrShowsTheEndingInTheEditor(bool editor)
    {
        Start(editor);
        OpenMenu();
        Click(104, 146);
        // Quitting turns the cube grey at once. A player build then sets Host.quit, while the
        // editor shows the ending text instead, and in both cases the cube stops turning.
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1), Get<Renderer>("MasterControll").material.color);
        Until(() => Host.quit || Gui("：終了しました。ウインドウを閉じてください。") != null, 5);
        Assert.Equal(!editor, Host.quit);
        float stopped = Turn();
        Run("wait 0.1");
        Assert.Equal(stopped, Turn());
    }

    [Fact]
    public void CaptureWritesAScreenshotOnTheDesktopForEachOfTheNextFrames()
    {
        Start();
        Run("wait 0.1", "capture 2", "wait 0.1");
        var files = Reports.Where(r => r.StartsWith("capture ")).Select(r => r.Substring(8)).ToArray();
        Assert.Equal(2, files.Length);
        // capture 2 writes one file for each of the next two frames, here 4 and 3 frames before
        // the current count. Each file is named by its frame and is an 800×600 PNG.
        int frame = Time.frameCount - 4;
        Assert.Equal(new[] { frame, frame + 1 }.Select(f => Path.Combine(Home, "Desktop", $"ScreenShot{f}.png")), files);
        var image = StbImageSharp.ImageResult.FromMemory(File.ReadAllBytes(files[0]));
        Assert.Equal((800, 600), (image.Width, image.Height));
    }

    [Fact]
    public void FloorAndWallSoundForFastBallsAndFragmentsCatcherAndCleanerRemoveThem()
    {
        Start();
        Run("wait 0.1");
        // Spawns a ball through Play.Ball at the given point with the given forward speed,
        // optionally renamed.
        GameObject Drop(float x, float y, float z, float speed, string name = null)
        {
            var ball = Ball(new Vector3(x, y, z), new Vector3(0, 0, speed), true);
            ball.name = name ?? ball.name;
            return ball;
        }
        Drop(0, 0.5f, 0, 0);
        Drop(1, 0.02f, 0, 0);
        Drop(2, 0.5f, 0, 0, "Fragment").tag = "Untagged";
        Run("wait 0.5");
        // The resting ball dropped from 0.5 and the fragment each sound once, at volume 0.5 at the
        // floor point y 0. The ball starting at y 0.02 makes no sound.
        Assert.Equal(new[] { "sound BallSound at (0.00, 0.00, 0.00) volume 0.50", "sound FragmentSound at (2.00, 0.00, 0.00) volume 0.50" }, Reports);
        Reports.Clear();
        Drop(0, 3, 5, 10);
        var caught = Drop(3, 0.5f, 5, 5);
        Run("wait 0.2");
        // The ball moving at 10 from z 5 sounds at the wall at z 6. The one at x 3 is caught: it
        // is destroyed and leaves one BallEffect.
        Assert.Single(Reports, r => r.StartsWith("sound BallSound") && r.Contains(", 6.00)"));
        Assert.False(caught);
        Assert.Single(Named("BallEffect(Clone)"));
        // Within 2 s every ball and fragment has been removed.
        Run("wait 2");
        Assert.DoesNotContain(Host.Live(), o => o.tag == "GameBall" || o.name == "Fragment");
    }
}
