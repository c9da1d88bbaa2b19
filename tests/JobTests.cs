/*
 * Xunit tests that each check one behaviour of the game, mostly by starting a scene through Play,
 * running frames and typed commands, and then checking what the scene shows, which sounds and log
 * lines it printed, and what it stored. Home, true when all four console buttons are interactable,
 * marks the scene at rest after the opening, a game or a panel. Some tests pass the data folder
 * returned by one Play.Begin to a second Begin, to check that a record or a volume was saved.
 * Job11 and Job12 call the bit-packing and alpha-texture code directly, and Job13 builds its own
 * small scene over a reset engine.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of DESIGN.md, through the start program's scene, frames and commands.</summary>
public class JobTests
{
    /// <summary>
    /// Home needs every one of these to be interactable; the tests find StartButton not
    /// interactable during the opening fade, a game and the prefs panel, so Home is false at those
    /// times.
    /// </summary>
    private static readonly string[] itsConsoleButtons = { "QuitButton", "PrefsButton", "HelpButton", "StartButton" };

    private static bool Home() => itsConsoleButtons.All(n => Play.Get<Button>(n).interactable);

    /// <summary>
    /// UserData.bin in the data folder holds the record; Job01 writes it before the start and Job05
    /// reads it after a game.
    /// </summary>
    private static string Path(string theFolder) => System.IO.Path.Combine(theFolder, "UserData.bin");

    /// <summary>
    /// Two aimed shots into the first barbarian; returns the score, with the hit distance, the
    /// negated x of the barbarian at the second hit.
    /// </summary>
    private static int ShootBarbarianTwice(out float theDistance)
    {
        Transform theBarbarian = Play.Find("Barbarian1").transform;
        // Waits up to a minute for the barbarian to come in past x = -11 before aiming.
        Assert.True(Play.WaitUntil(() => -11f < theBarbarian.position.x, 60f));
        // Ten degrees below the horizontal: Aim puts the pointer on a circle of radius 8 around
        // (0, 3.25), here at about (-7.88, 1.86).
        Play.Aim(-10f);
        Play.Do("press");
        Play.Wait(1f);
        Play.Do("release");
        Assert.True(Play.WaitUntil(() => Play.Count("sound Hit") == 1, 3f));
        // The first hit leaves the score at zero; only the second, after the 0.85 s draw, changes
        // it.
        Assert.Equal(0, Play.Get<ScoreManager>("GameMaster").RefScore());
        Play.Wait(0.5f);
        Play.Do("press");
        Play.Wait(0.85f);
        Play.Do("release");
        Assert.True(Play.WaitUntil(() => Play.Count("sound Hit") == 2, 3f));
        theDistance = -theBarbarian.position.x;
        return Play.Get<ScoreManager>("GameMaster").RefScore();
    }

    [Fact]
    public void Job01_OpeningFadesInRaisesTheArcherAndShowsTheRecordReadFromTheUserData()
    {
        // A fresh folder holds a record of 1234 packed into 16 bits at position 0, so
        // RecordDisplay must show it once the opening ends.
        string theFolder = Directory.CreateTempSubdirectory("archery").FullName;
        byte[] theData = new byte[2];
        BitArrayUtil.SetInt(theData, 0, 16, 1234);
        File.WriteAllBytes(Path(theFolder), theData);
        Play.Begin(theFolder);
        Image theFader = Play.Get<Image>("Fader");

        // 0.3 s in, the fader is partway through its fade and the start button is still locked.
        Play.Wait(0.3f);
        Assert.True(theFader.enabled);
        Assert.InRange(theFader.color.a, 0.1f, 0.9f);
        Assert.False(Play.Get<Button>("StartButton").interactable);

        // After the rest of the opening the fader is off, the archer stands at y = 3.25 and Title
        // is no longer among the scene's objects.
        Play.Wait(6f);
        Assert.False(theFader.enabled);
        Assert.Equal(3.25f, Play.Find("Archer").transform.position.y, 3);
        Assert.True(Play.Find("Guide").activeSelf);
        Assert.Null(Play.Find("Title"));
        Assert.True(Play.Get<SpriteRenderer>("Story").enabled);
        Assert.InRange(Play.Get<SpriteRenderer>("Story").color.a, 0.5f, 1f);
        Assert.Equal(0, Play.Shown("ScoreDisplay"));
        Assert.Equal(1234, Play.Shown("RecordDisplay"));
        Assert.True(Home());
        // Exactly one Post sound over the whole opening; Count counts log lines that start with
        // the text given.
        Assert.Equal(1, Play.Count("sound Post"));
    }

    [Fact]
    public void Job02_AGameRunsTheWavesInOrderBetweenItsBannersAndReturnsHome()
    {
        Play.Begin();
        Play.Wait(6f);
        Play.Do("click StartButton");
        Assert.False(Play.Get<Button>("StartButton").interactable);
        string[] theTargets = { "Barbarian1", "Barbarian2", "Girl", "Man", "Aunt", "Baby", "Gizmo", "Bird", "Angel", "Ship", "AngryGirl" };
        List<string> theOrder = new List<string>();
        // WaitUntil calls this every frame: it appends each target on the first frame that it
        // reports active, so theOrder is the order of first appearance, and it ends the wait once
        // Home holds again.
        Func<bool> theTrack = () =>
        {
            theOrder.AddRange(theTargets.Where(n => !theOrder.Contains(n) && Play.Get<GameTargetMotor>(n).RefActive()));
            return Home();
        };
        // The result is ignored; this one-second wait only runs frames, so that the start sound,
        // the StartEnd banner and the first flower are checked while tracking goes on.
        Play.WaitUntil(theTrack, 1f);
        Assert.Equal(1, Play.Count("sound Start"));
        Assert.True(Play.Get<SpriteRenderer>("StartEnd").enabled);
        Assert.True(Play.Find("Flower1").activeSelf);
        Assert.True(Play.WaitUntil(theTrack, 900f));
        Assert.Null(Play.Find("Story"));
        // In a game with no shots, nine of the eleven tracked targets appear; Barbarian2 and
        // AngryGirl never become active.
        Assert.Equal(new[] { "Angel", "Barbarian1", "Girl", "Baby", "Aunt", "Bird", "Ship", "Man", "Gizmo" }, theOrder);
        Assert.Equal(1, Play.Count("sound End"));
        Assert.Equal(0, Play.Shown("ScoreDisplay"));
        Assert.False(Play.Find("FieldGuard").activeSelf);
        Assert.True(Play.Find("ButtonGuard").activeSelf);
    }

    [Fact]
    public void Job03_AnAimedChargedShotFliesAndAMissGoesBackToTheQuiver()
    {
        Play.Begin();
        Play.Wait(6f);
        // Aim(20) puts the pointer at about (-7.52, 5.99); the pivot then reads 340 degrees, that
        // is -20, and the archer shows its third sprite.
        Play.Aim(20f);
        Assert.Same(GameSpriteProvider.GetArcher()[2], Play.Get<SpriteRenderer>("Archer").sprite);
        Assert.Equal(340f, Play.Find("AimPivot").transform.localEulerAngles.z, 2);

        Play.Do("press");
        Play.Wait(0.5f);
        Assert.True(Play.Find("SubGuide").activeSelf);
        // After half a second of charge, the power pointer is no more than six degrees past the
        // aim angle of 340.
        Assert.InRange(Play.Find("PowerPointer").transform.localEulerAngles.z, 340f, 346f);
        Play.Do("release");
        Assert.Equal(1, Play.Count("sound Archer"));
        Transform theArrow = Play.Find("Arrow00").transform;
        Assert.False(Play.Find("Guide").activeSelf);

        Play.Wait(0.5f);
        Assert.InRange(theArrow.position.x, -6f, -2f);
        // The wait ends only when the arrow stands exactly at (2, 2.5), the quiver of the test
        // name; the guide is back after that.
        Assert.True(Play.WaitUntil(() => theArrow.position.x == 2f && theArrow.position.y == 2.5f, 10f));
        Assert.True(Play.Find("Guide").activeSelf);
    }

    [Fact]
    public void Job04_HitsChangeTheScoreAndThePenaltyIsTakenOffAtTheEnd()
    {
        Play.Begin();
        Play.Wait(6f);
        Play.Do("click StartButton");
        int theScore = ShootBarbarianTwice(out float theDistance);
        // The score must be 64 per unit of distance, give or take 0.7 units: a barbarian hit at x
        // = -9.5 gives a distance of 9.5, so the score must lie between 64 × 8.8 = 563.2 and 64 ×
        // 10.2 = 652.8.
        Assert.InRange(theScore, 64f * (theDistance - 0.7f), 64f * (theDistance + 0.7f));
        Assert.Equal(theScore, Play.Shown("ScoreDisplay"));
        Assert.Equal(2, Play.Count("sound OuchBarbarian"));

        // The angel waits at the top of the field; a hit costs 500 and knocks it down.
        Play.Aim(60f);
        Play.Wait(1f);
        Play.Do("press");
        Play.Wait(1f);
        Play.Do("release");
        Assert.True(Play.WaitUntil(() => Play.Count("sound OuchAngel") == 1, 3f));
        Assert.Equal(500, Play.Shown("PenaltyDisplay"));
        Assert.True(Play.Get<Image>("PenaltyLabel").enabled);
        Play.Wait(0.5f);
        // The knock-down shows as the angel below y = 11 half a second later.
        Assert.True(Play.Find("Angel").transform.position.y < 11f);

        Assert.True(Play.WaitUntil(Home, 900f));
        // At the end, the 500 penalty comes off the score, floored at zero, and the penalty digits
        // and label are hidden.
        Assert.Equal(Math.Max(theScore - 500, 0), Play.Shown("ScoreDisplay"));
        Assert.Equal(-1, Play.Shown("PenaltyDisplay"));
        Assert.False(Play.Get<Image>("PenaltyLabel").enabled);
    }

    [Fact]
    public void Job05_ABeatenRecordIsWrittenAsSixteenBitsAndShownAtTheNextStart()
    {
        // The returned folder is reused below, so the second Begin reads the record that this game
        // wrote.
        string theFolder = Play.Begin();
        Play.Wait(6f);
        Play.Do("click StartButton");
        int theScore = ShootBarbarianTwice(out _);
        Assert.True(Play.WaitUntil(Home, 900f));
        Assert.Equal(theScore, Play.Shown("RecordDisplay"));
        byte[] theData = File.ReadAllBytes(Path(theFolder));
        // Exactly two bytes: the record is 16 bits at position 0, the same layout that Job01
        // writes by hand.
        Assert.Equal(2, theData.Length);
        Assert.Equal(theScore, BitArrayUtil.GetInt(theData, 0, 16));

        Play.Begin(theFolder);
        Play.Wait(6f);
        Assert.Equal(theScore, Play.Shown("RecordDisplay"));
    }

    [Fact]
    public void Job06_TheVolumeSliderPlaysTheTestSoundEasesTheVolumeAndIsSavedForTheNextStart()
    {
        string theFolder = Play.Begin();
        Play.Wait(6f);
        Play.Do("click PrefsButton");
        Assert.True(Play.Find("PrefsPanel").activeSelf);
        Assert.False(Play.Get<Button>("StartButton").interactable);
        Assert.True(Play.Find("FieldGuard").activeSelf);
        // The text shows a tenth of the slider value: sliding to 500 shows "50".
        Assert.Equal("80", Play.Get<Text>("AudioVolumeText").text);

        Play.Do("slide AudioVolumeSlider 500");
        Assert.Equal(1, Play.Count("sound VolumeTest looping started"));
        Assert.Equal("50", Play.Get<Text>("AudioVolumeText").text);
        // Just after the slide, the listener volume is still easing down; half a second later it
        // has settled at 0.0903.
        Assert.InRange(AudioListener.volume, 0.1f, 0.38f);
        Play.Wait(0.5f);
        Assert.Equal(0.0903f, AudioListener.volume, 3);
        // Before the release nothing is saved: the key is absent, so GetInt returns the -1
        // default.
        Assert.Equal(-1, PlayerPrefs.GetInt("AudioVolume", -1));

        Play.Do("release");
        Play.Wait(1f);
        // A second after the release, the value is saved and the looping test sound has stopped.
        Assert.Equal(500, PlayerPrefs.GetInt("AudioVolume", -1));
        Assert.Equal(1, Play.Count("sound VolumeTest stopped"));

        // A move within the settle wait after a release is still applied and saved.
        Play.Do("slide AudioVolumeSlider 200");
        Play.Wait(0.5f);
        Play.Do("release");
        // The second slide comes 0.05 s after the release, inside the wait before saving, and must
        // still win: 300 is saved, not 200.
        Play.Wait(0.05f);
        Play.Do("slide AudioVolumeSlider 300");
        Play.Do("release");
        Play.Wait(1f);
        Assert.Equal(300, PlayerPrefs.GetInt("AudioVolume", -1));
        Assert.Equal(0.030f, AudioListener.volume, 3);
        Play.Do("click CloseButton");
        Assert.False(Play.Find("PrefsPanel").activeSelf);
        Assert.True(Home());

        // A new scene over the same folder reads AudioVolume from PlayerPrefs.txt there and is
        // back at 0.030 within 0.1 s.
        Play.Begin(theFolder);
        Play.Wait(0.1f);
        Assert.Equal(0.030f, AudioListener.volume, 3);
    }

    [Fact]
    public void Job07_HelpFadesToItsPanelAndItsTabsSwitchTheFourPages()
    {
        Play.Begin();
        Play.Wait(6f);
        Play.Do("click HelpButton");
        Play.Wait(0.1f);
        Image theFader = Play.Get<Image>("Fader");
        Assert.True(theFader.enabled);
        // Help fades through a colour whose green is 0.8 rather than through black; the fader is
        // off again once the panel is up.
        Assert.Equal(0.8f, theFader.color.g, 3);
        Play.Wait(0.5f);
        Assert.False(theFader.enabled);
        Assert.True(Play.Find("HelpPanel").activeSelf);

        Image theImageH = Play.Get<Image>("HelpImageH"), theImageV = Play.Get<Image>("HelpImageV");
        (string, Image, float)[] thePages = { ("Page1Button", theImageH, 654f), ("Page2Button", theImageV, 384f), ("Page3Button", theImageV, 8f), ("Page4Button", theImageH, 8f) };
        foreach ((string theTab, Image theImage, float theY) in thePages)
        {
            Play.Do("click " + theTab);
            Assert.True(theImage.gameObject.activeSelf);
            Assert.False((theImage == theImageH ? theImageV : theImageH).gameObject.activeSelf);
            Assert.Equal(theY, theImage.sprite.rect.y);
            // Only the current tab is not interactable: the expected list is false for the clicked
            // tab and true for the other three.
            Assert.Equal(thePages.Select(p => p.Item1 != theTab), thePages.Select(p => Play.Get<Button>(p.Item1).interactable));
        }

        Play.Do("click CloseButton");
        Play.Wait(0.5f);
        Assert.False(Play.Find("HelpPanel").activeSelf);
        Assert.False(theFader.enabled);
        Assert.True(Home());
    }

    [Fact]
    public void Job08_QuitShowsTheEndingLowersTheArcherClearsTheNumbersAndQuits()
    {
        Play.Begin();
        Play.Wait(6f);
        Play.Do("click QuitButton");
        // 1.2 s into quitting, the ending is showing, both displays are blank (-1) and no quit has
        // been requested yet.
        Play.Wait(1.2f);
        Assert.InRange(Play.Get<SpriteRenderer>("Ending").color.a, 0.5f, 1f);
        Assert.Equal(-1, Play.Shown("ScoreDisplay"));
        Assert.Equal(-1, Play.Shown("RecordDisplay"));
        Assert.False(Play.Get<Image>("ScoreLabel").enabled);
        Assert.False(Application.quitRequested);

        Assert.True(Play.WaitUntil(() => Application.quitRequested, 10f));
        Assert.Null(Play.Find("Ending"));
        // The archer ends lowered to between 2.4 and 2.46, below the 3.25 where it stands after
        // the opening.
        Assert.InRange(Play.Find("Archer").transform.position.y, 2.4f, 2.46f);
    }

    [Fact]
    public void Job09_APressReachesTheFieldOnlyWhereNoGuardOrFaderCoversIt()
    {
        Play.Begin();
        // A press during the opening, before the 6 s wait, must not reach the field.
        Play.Mouse(-8f, 2f);
        Play.Do("press");
        Play.Do("release");
        Play.Wait(6f);
        Assert.Equal(0, Play.Count("sound Beep"));

        // Right of the archer the aim is invalid, so a press that reaches the field beeps.
        Play.Mouse(-0.2f, 5f);
        Play.Do("press");
        Play.Do("release");
        Assert.Equal(1, Play.Count("sound Beep"));

        // None of the next three presses may beep: one at (3, -0.5), one while the prefs panel is
        // open, and one right after the help click, while its fade runs.
        Play.Mouse(3f, -0.5f);
        Play.Do("press");
        Play.Do("release");
        Play.Do("click PrefsButton");
        Play.Mouse(-0.2f, 5f);
        Play.Do("press");
        Play.Do("release");
        Play.Do("click CloseButton");
        Play.Do("click HelpButton");
        Play.Do("press");
        Play.Do("release");
        Assert.Equal(1, Play.Count("sound Beep"));
    }

    [Fact]
    public void Job10_FaderRequestsFollowThePhaseAndARefusedOneStillRunsItsCallback()
    {
        // A start fade set before the fader starts replaces the opening's; the opening's own FadeIn
        // is then refused, and its callback still runs the opening.
        Play.Begin();
        bool theOpened = false;
        // Set before any frame runs, this 0.2 s start fade is the one used, so its callback has
        // run by 0.3 s and the fader is off.
        GlobalFader.SetStartAction(0.2f, () => theOpened = true, null);
        Play.Wait(0.3f);
        Assert.True(theOpened);
        Assert.False(Play.Get<Image>("Fader").enabled);
        Assert.Equal(1, Play.Count("GlobalFader: FadeIn denied"));
        // A second scene with no start callback; the opening must still go on and reach Home.
        Play.Begin();
        GlobalFader.SetStartAction(0.2f, null, true);
        Play.Wait(0.3f);
        Assert.False(Play.Get<Image>("Fader").enabled);
        Play.Wait(6f);
        Assert.True(Home());

        Image theFader = Play.Get<Image>("Fader");
        List<string> theDone = new List<string>();
        // With the fader clear, only FadeOut is accepted; the refused FadeColor and FadeIn run
        // their callbacks at once, so both come before "out" in theDone.
        GlobalFader.FadeColor(0.2f, Color.white, () => theDone.Add("colour refused"));
        GlobalFader.FadeOut(0.2f, () => theDone.Add("out"));
        GlobalFader.FadeIn(0.2f, () => theDone.Add("in refused"));
        Play.Wait(0.4f);
        Assert.True(theFader.enabled);
        Assert.Equal(new Color(0f, 0f, 0f, 1f), theFader.color);
        // Once the screen is faded out, a second FadeOut is refused, but FadeColor changes the
        // covering colour.
        GlobalFader.FadeOut(0.2f, Color.white, () => theDone.Add("out refused"));
        GlobalFader.FadeColor(0.2f, new Color(0f, 0.8f, 1f, 1f), () => theDone.Add("colour"));
        Play.Wait(0.4f);
        Assert.Equal(new Color(0f, 0.8f, 1f, 1f), theFader.color);
        GlobalFader.FadeIn(0.2f, () => theDone.Add("in"));
        Play.Wait(0.4f);
        Assert.False(theFader.enabled);
        GlobalFader.SetDefaultColor(Color.white);
        // Set after the start has passed, this delegate never shows up in theDone.
        GlobalFader.SetStartDelegate(() => theDone.Add("start delegate after the start"));
        // A FadeOut given no colour uses the default just set, white.
        GlobalFader.FadeOut(0.2f, () => theDone.Add("out to the default"));
        Play.Wait(0.4f);
        GlobalFader.SetDefaultColor(Color.black);
        Assert.Equal(Color.white, theFader.color);
        // The full callback order, refused requests included; each request adds its entry exactly
        // once.
        Assert.Equal(new[] { "colour refused", "in refused", "out", "out refused", "colour", "in", "out to the default" }, theDone);
    }

    [Fact]
    public void Job11_BitPackingRoundTripsAndTheOtherVersionIgnoresPositionsOutOfRange()
    {
        byte[] theData = new byte[2], theOther = new byte[2];
        // Position p is bit p % 8 of byte p / 8, counted from the least significant, and the
        // value's top bit goes first: 21 is 10101, which sets positions 3, 5 and 7, giving
        // 0b1010_1000.
        BitArrayUtil.SetInt(theData, 3, 5, 21);
        BitArreyUtil.SetInt(theOther, 3, 5, 21);
        Assert.Equal(new byte[] { 0b_1010_1000, 0 }, theData);
        Assert.Equal(theData, theOther);
        Assert.Equal(21, BitArrayUtil.GetInt(theData, 3, 5));
        Assert.Equal(21, BitArreyUtil.GetInt(theOther, 3, 5));
        Assert.True(BitArrayUtil.GetBit(theData, 3) && !BitArrayUtil.GetBit(theData, 4));

        // Out of range, BitArrayUtil throws; position 16 is the first one past two bytes.
        Assert.Throws<IndexOutOfRangeException>(() => BitArrayUtil.SetBit(theData, 16, true));
        Assert.Throws<IndexOutOfRangeException>(() => BitArrayUtil.GetBit(theData, 16));
        // BitArreyUtil writes positions 12 to 15 and drops 16 to 19, which read back as zero, so
        // 255 in eight bits reads back as 0b1111_0000, that is 240.
        BitArreyUtil.SetInt(theOther, 12, 8, 255);
        Assert.Equal(new byte[] { 0b_1010_1000, 0b_1111_0000 }, theOther);
        Assert.False(BitArreyUtil.GetBit(theOther, 16));
        Assert.Equal(0b_1111_0000, BitArreyUtil.GetInt(theOther, 12, 8));
    }

    [Fact]
    public void Job12_AlphaTexturesTakeTheirAlphaFromTheInvertedRedOfTheMask()
    {
        Texture2D theMask = new Texture2D(2, 1), theBase = new Texture2D(2, 1);
        // Mask red 0 gives alpha 255 and red 200 gives 255 - 200 = 55; the mask's other channels
        // play no part.
        theMask.SetPixels32(new[] { new Color32(0, 9, 9, 9), new Color32(200, 0, 0, 0) });
        theBase.SetPixels32(new[] { new Color32(10, 20, 30, 40), new Color32(50, 60, 70, 80) });

        Color32[] theWhite = AlphaTextureUtil.MakeWhiteTexture(theMask).GetPixels32();
        Assert.Equal(new[] { new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 55) }, theWhite);
        // ApplyAlpha keeps the base's RGB and replaces only the alpha, with the same inverted red.
        Color32[] theApplied = AlphaTextureUtil.ApplyAlpha(theBase, theMask).GetPixels32();
        Assert.Equal(new[] { new Color32(10, 20, 30, 255), new Color32(50, 60, 70, 55) }, theApplied);
        // A mask whose size differs from the base's gives null.
        Assert.Null(AlphaTextureUtil.ApplyAlpha(theBase, new Texture2D(1, 2 * 2)));
    }

    [Fact]
    public void Job13_ButtonTestShowsTheVersionAndAPressBlinksItEightTimes()
    {
        // Built by hand over a reset engine, without Play's scene.
        Engine.Reset();
        Application.version = "2.5.1";
        GameObject theButton = new GameObject("TestButton");
        ButtonTest theTest = theButton.AddComponent<ButtonTest>();
        theTest.itsTestButton = theButton.AddComponent<Button>();
        Text theText = new GameObject("Text").AddComponent<Text>();
        theText.transform.SetParent(theButton.transform, false);
        // One frame is enough for the child Text to show Application.version.
        Engine.Step();
        Assert.Equal("2.5.1", theText.text);

        theTest.ButtonAction();
        int theBlinks = 0;
        // Runs 150 frames and counts each change from showing text to empty as a blink; a second
        // press at frame 10, during the blinking, must not lift the count above eight.
        for (int i = 0; i < 150; i++)
        {
            string theBefore = theText.text;
            Engine.Step();
            if (theBefore != "" && theText.text == "") theBlinks++;
            if (i == 10) theTest.ButtonAction();
        }
        Assert.Equal(8, theBlinks);
        Assert.Equal("2.5.1", theText.text);
    }
}
