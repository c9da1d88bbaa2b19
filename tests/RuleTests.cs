/*
 * Tests that drive the archery scene through the Play helpers: press and release the button, move
 * the mouse, or call ScoreManager and GameTargetMotor methods directly, then check guides,
 * displays, sounds and objects. Opened starts the scene and waits past the opening before each
 * test acts. Shot measures the newest arrow's first-frame move to recover the launch power and
 * angle. The scene is not reset inside a test, so later checks in a test build on the totals left
 * by earlier ones.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The rules and branches that the jobs rest on.</summary>
public class RuleTests
{
    private static GameTargetMotor Motor(string theName) => Play.Get<GameTargetMotor>(theName);

    /// <summary>Starts the scene and runs the opening, so that the archer aims and the buttons are on.</summary>
    private static ScoreManager Opened()
    {
        Play.Begin();
        Play.Wait(6f);
        return Play.Get<ScoreManager>("GameMaster");
    }

    /// <summary>
    /// The first frame's move of the arrow that has just left the archer: it lies along the launch
    /// angle, and its length is the speed of 16 x the power for 1/60 s.
    /// </summary>
    private static float Shot(out float theAngle)
    {
        // The arrow leaves from the same point (0, 3.25) that the aim test treats as the pivot.
        Vector3 theStart = new Vector3(0f, 3.25f, 0f);
        // Single throws unless exactly one arrow is within 0.5 of the start, so older arrows
        // already in flight are ignored.
        Transform theArrow = Engine.AllObjects.Select(o => o.transform)
            .Single(t => t.name.StartsWith("Arrow") && (t.position - theStart).magnitude < 0.5f);
        // An arrow still at x 0 has not moved yet, so one frame is waited before the move is
        // measured.
        if (theArrow.position.x == 0f) Play.Wait(1f / 60f);
        Vector3 theMove = theArrow.position - theStart;
        // The x part is negated because arrows fly toward negative x; a move of (-1, 1) gives 45
        // degrees, with positive angles pointing up.
        theAngle = MathF.Atan2(theMove.y, -theMove.x) * 180f / MathF.PI;
        // The frame move times 60 is the speed; dividing by 16 gives the power, so a 0.2 move
        // gives 0.2 x 60 / 16 = 0.75.
        return theMove.magnitude * 60f / 16f;
    }

    [Fact]
    public void ArcherShotsAreExactUpToOneSecondThenSpreadWeakenAndWaitLonger()
    {
        Opened();
        Play.Aim(20f);
        // hold, power low..high, spread, guide still off after, guide back on after
        foreach ((float theHold, float theLow, float theHigh, float theSpread, float theOff, float theOn) in new[]
        {
            (0.5f, 0.52f, 0.55f, 0.001f, 0.3f, 0.5f), (1.25f, 0.99f, 1.01f, 2.9f, 0.65f, 0.85f),
            (1.75f, 0.70f, 0.73f, 13.6f, 2.05f, 2.25f), (2.5f, 0.49f, 0.51f, 20.1f, 2.9f, 3.1f),
        })
        {
            Play.Do("press");
            Play.Wait(theHold);
            Play.Do("release");
            // Power rises to about 1 at a 1.25 s hold and then falls: about 0.53 at 0.5 s, 0.72 at
            // 1.75 s and 0.5 at 2.5 s.
            Assert.InRange(Shot(out float theAngle), theLow, theHigh);
            // The spread grows from almost none at 0.5 s to about 20 degrees at 2.5 s.
            Assert.InRange(theAngle, 20f - theSpread, 20f + theSpread);
            // One frame is subtracted for the frame Shot may have waited, so the check falls just
            // before the guide returns.
            Play.Wait(theOff - 1f / 60f);
            Assert.False(Play.Find("Guide").activeSelf);
            Play.Wait(theOn - theOff);
            Assert.True(Play.Find("Guide").activeSelf);
        }
    }

    [Fact]
    public void DroppingTheAimTooLowWhileChargingCancelsTheShot()
    {
        Opened();
        Play.Aim(20f);
        Play.Do("press");
        Play.Wait(0.3f);
        // This point is almost straight above the pivot, which is an invalid aim, so the charge is
        // cancelled.
        Play.Mouse(-0.2f, 5f);
        Assert.False(Play.Find("SubGuide").activeSelf);
        Assert.False(Play.Find("Guide").activeSelf);
        // A cancelled charge puts the power pointer back at 60 degrees.
        Assert.Equal(60f, Play.Find("PowerPointer").transform.localEulerAngles.z, 2);
        Play.Do("release");
        Play.Aim(20f);
        Play.Wait(0.6f);
        Assert.True(Play.Find("Guide").activeSelf);
        // No archer sound and no Arrow00 object show that the release after a cancel fires
        // nothing.
        Assert.Equal(0, Play.Count("sound Archer"));
        Assert.Null(Play.Find("Arrow00"));
    }

    [Fact]
    public void TheQuiverHoldsTenArrowsAndAReleaseWithNoneLeftStillWaits()
    {
        Opened();
        Play.Aim(60f);
        for (int i = 0; i < 11; i++)
        {
            Play.Do("press");
            Play.Wait(0.1f);
            Play.Do("release");
            // Each wait of 0.6 s is longer than the 0.5 s a short hold needs before the guide is
            // back.
            Play.Wait(0.6f);
        }
        Assert.Equal(11, Play.Count("sound Archer"));
        // Eleven releases each play the archer sound, but only ten arrows exist, and no beep is
        // played for the empty quiver.
        Assert.Equal(10, Engine.AllObjects.Count(o => o.name.StartsWith("Arrow")));
        Assert.Equal(0, Play.Count("sound Beep"));
    }

    [Fact]
    public void TheAimRangeIsMinus30To60ClampedWithin5DegreesAndInvalidOutside()
    {
        Opened();
        Transform thePivot = Play.Find("AimPivot").transform;
        // Each row places the mouse at a distance and angle from the pivot, measured to the left;
        // 63 and -33 degrees clamp to 60 and -30, and rows expecting -100 are followed by a row
        // that resets the aim to 0.
        foreach ((float theX, float theY, float theAim) in new[]
        {
            (-8f * MathF.Cos(1.0995574f), 3.25f + 8f * MathF.Sin(1.0995574f), 60f),  // 63 degrees
            (-4f * MathF.Cos(0.5759587f), 3.25f - 4f * MathF.Sin(0.5759587f), -30f), // -33 degrees
            (-8f * MathF.Cos(1.2217305f), 3.25f + 8f * MathF.Sin(1.2217305f), -100f), // 70 degrees
            (-8f, 3.25f, 0f),
            (-3f * MathF.Cos(0.6981317f), 3.25f - 3f * MathF.Sin(0.6981317f), -100f), // -40 degrees
            (-8f, 3.25f, 0f),
            (-0.3f, 5f, -100f),
            (-8f, 3.25f, 0f),
            (-8f, 3.25f - 2.7f, -100f),
        })
        {
            Play.Mouse(theX, theY);
            // The pivot holds 360 minus the aim, modulo 360: 60 gives 300, -30 gives 30, and -100
            // gives 100.
            Assert.Equal((360f - theAim) % 360f, thePivot.localEulerAngles.z, 2);
        }
    }

    [Fact]
    public void ThePenaltyComesOffAtTheEndAndTheScoreNeverGoesBelowZero()
    {
        string theFolder = Play.Begin();
        Play.Wait(6f);
        ScoreManager theScore = Play.Get<ScoreManager>("GameMaster");
        theScore.GameStarted();
        theScore.AddScore(0);
        Assert.Equal(0, Play.Shown("PenaltyDisplay"));
        theScore.AddScore(100);
        // A negative amount goes to the penalty, and the score display stays at 100.
        theScore.AddScore(-300);
        Assert.Equal(100, Play.Shown("ScoreDisplay"));
        Assert.Equal(300, Play.Shown("PenaltyDisplay"));
        // Ending takes the penalty off the score, so 100 - 300 stops at 0 and the penalty display
        // reads -1.
        theScore.GameEnded();
        Assert.Equal(0, theScore.RefScore());
        Assert.Equal(0, Play.Shown("ScoreDisplay"));
        Assert.Equal(-1, Play.Shown("PenaltyDisplay"));
        // A final score of 0 leaves no UserData.bin in the folder that Begin returned.
        Assert.False(File.Exists(Path.Combine(theFolder, "UserData.bin")));
    }

    [Fact]
    public void ASecondBarbarianJoinsOnlyAboveAScoreOf2000()
    {
        // 2000 is the last score that keeps the second barbarian away.
        foreach ((int theScore, bool theSecond) in new[] { (2000, false), (2001, true) })
        {
            GameScenario theScenario = Opened().GetComponent<GameScenario>();
            Play.Get<ScoreManager>("GameMaster").AddScore(theScore);
            // The stage is a private coroutine, so it is found by reflection and started on the
            // scenario.
            MethodInfo theStage = typeof(GameScenario).GetMethod("BarbarianStage2", BindingFlags.Instance | BindingFlags.NonPublic);
            theScenario.StartCoroutine((IEnumerator)theStage.Invoke(theScenario, null));
            Play.Wait(2.5f);
            Assert.True(Motor("Barbarian1").RefActive());
            Assert.Equal(theSecond, Motor("Barbarian2").RefActive());
        }
    }

    [Fact]
    public void EachTargetScoresOrCostsAndReactsToAHit()
    {
        ScoreManager theScore = Opened();
        theScore.GameStarted();

        // Barbarian: the second hit while it comes scores 64 x distance and sends it back; a hit
        // while it retreats costs 100.
        GameTargetMotor theBarbarian = Motor("Barbarian1");
        theBarbarian.StartTurn();
        Play.Wait(0.5f);
        // The first hit scores nothing; only the second scores, and the third adds nothing more.
        theBarbarian.ArrowHit(5f);
        Assert.Equal(0, theScore.RefScore());
        theBarbarian.ArrowHit(5f);
        theBarbarian.ArrowHit(5f);
        // The score is 64 x 5 = 320.
        Assert.Equal(320, theScore.RefScore());
        Play.Wait(1.5f);
        // After 1.5 s the barbarian is retreating, so this hit costs 100.
        theBarbarian.ArrowHit(5f);
        Assert.Equal(100, Play.Shown("PenaltyDisplay"));

        // Girl: -200, and once she is back the angry girl walks out.
        GameTargetMotor theGirl = Motor("Girl");
        theGirl.StartTurn();
        Play.Wait(0.5f);
        theGirl.ArrowHit(1f);
        theGirl.GoAway();
        Assert.Equal(300, Play.Shown("PenaltyDisplay"));
        Assert.True(Play.WaitUntil(() => Motor("AngryGirl").RefActive(), 5f));
        Assert.False(theGirl.RefActive());

        // Man: -150 and a pause; close to a barbarian he sends both away.
        GameTargetMotor theMan = Motor("Man"), theSecond = Motor("Barbarian2");
        theMan.StartTurn();
        Play.Wait(1f);
        theMan.ArrowHit(1f);
        Assert.Equal(450, Play.Shown("PenaltyDisplay"));
        Play.Wait(0.16f);
        float theX = theMan.transform.position.x;
        Play.Wait(0.04f);
        // The man stands still over these 0.04 s, which shows the pause after a hit.
        Assert.Equal(theX, theMan.transform.position.x);
        theSecond.StartTurn();
        // Sprite 2 of target 1 is the pose the barbarian takes when the man sends it away.
        Assert.True(Play.WaitUntil(() => Play.Get<SpriteRenderer>("Barbarian2").sprite == GameSpriteProvider.GetTarget(1)[2], 10f));

        // Aunt -200 and baby -300; the aunt picks the baby up.
        GameTargetMotor theBaby = Motor("Baby"), theAunt = Motor("Aunt");
        theBaby.StartTurn();
        Play.Wait(1f);
        theAunt.StartTurn();
        theAunt.ArrowHit(1f);
        theBaby.ArrowHit(1f);
        // The penalty is 450 + 200 + 300 = 950.
        Assert.Equal(950, Play.Shown("PenaltyDisplay"));
        Assert.True(Play.WaitUntil(() => !theBaby.RefActive(), 10f));
        Assert.True(theAunt.RefActive());

        // Bird +64 x distance, and it falls.
        GameTargetMotor theBird = Motor("Bird");
        theBird.StartTurn();
        Play.Wait(1f);
        theBird.ArrowHit(2f);
        // The score is 320 + 64 x 2 = 448.
        Assert.Equal(448, theScore.RefScore());
        Assert.True(Play.WaitUntil(() => !theBird.RefActive(), 5f));

        // Angel: -500 times the hits of this turn, knocked down.
        GameTargetMotor theAngel = Motor("Angel");
        theAngel.StartTurn();
        theAngel.ArrowHit(1f);
        theAngel.ArrowHit(1f);
        // The first hit costs 500 x 1 and the second 500 x 2, so 950 + 1500 = 2450.
        Assert.Equal(2450, Play.Shown("PenaltyDisplay"));
        Play.Wait(1f);
        Assert.True(theAngel.transform.position.y < 11f);

        // Gizmo +64 x distance, and it fades; ship -400.
        GameTargetMotor theGizmo = Motor("Gizmo");
        theGizmo.StartTurn();
        Play.Wait(0.2f);
        theGizmo.ArrowHit(3f);
        // The score is 448 + 64 x 3 = 640.
        Assert.Equal(640, theScore.RefScore());
        Play.Wait(0.3f);
        // Partway through the fade, the alpha lies between full and none.
        Assert.InRange(Play.Get<SpriteRenderer>("Gizmo").color.a, 0.01f, 0.9f);
        Assert.True(Play.WaitUntil(() => !theGizmo.RefActive(), 2f));
        Motor("Ship").ArrowHit(1f);
        // The ship takes 400 more: 2450 + 400 = 2850.
        Assert.Equal(2850, Play.Shown("PenaltyDisplay"));
    }
}
