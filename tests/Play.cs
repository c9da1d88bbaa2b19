using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds the start program's scene and drives it the way the start program does: typed commands,
/// frames between them. The log (sounds and log lines) is caught.
/// </summary>
public static class Play
{
    public static StringWriter itsLog;

    /// <summary>A new scene over the data folder given, or over a new empty one.</summary>
    public static string Begin(string theFolder = null)
    {
        Engine.Reset();
        theFolder ??= Directory.CreateTempSubdirectory("archery").FullName;
        Application.persistentDataPath = theFolder;
        itsLog = new StringWriter();
        Console.SetOut(itsLog);
        SceneBuilder.Build();
        return theFolder;
    }

    public static string Do(string theCommand) => Program.Run(theCommand.Split(' '));

    public static void Wait(float theSeconds) => Do("wait " + theSeconds.ToString(CultureInfo.InvariantCulture));

    /// <summary>Runs frames until the condition holds; false if it did not within the time.</summary>
    public static bool WaitUntil(Func<bool> theCondition, float theSeconds)
    {
        for (int i = 0; i < theSeconds * 60f; i++)
        {
            if (theCondition()) return true;
            Do("wait 0.0167");
        }
        return theCondition();
    }

    /// <summary>Puts the pointer at the angle in degrees, up from the left, seen from where the arrows start.</summary>
    public static void Aim(float theDegrees)
    {
        double theRadians = theDegrees * Math.PI / 180.0;
        Mouse(-8.0 * Math.Cos(theRadians), 3.25 + 8.0 * Math.Sin(theRadians));
    }

    /// <summary>Puts the pointer at a world point.</summary>
    public static void Mouse(double x, double y)
    {
        Do(string.Format(CultureInfo.InvariantCulture, "mouse {0} {1}", (x + 19.0) * 40.0, (y + 1.0) * 40.0));
    }

    public static GameObject Find(string theName) => Engine.AllObjects.FirstOrDefault(o => o.name == theName);

    public static T Get<T>(string theName) => Find(theName).GetComponent<T>();

    /// <summary>The number that a display shows through its visible digits, or -1 when none is shown.</summary>
    public static int Shown(string theDisplay)
    {
        Sprite[] theDigits = GameSpriteProvider.GetScoreDigit();
        int[] theShown = Find(theDisplay).GetComponentsInChildren<Image>(true).Where(i => i.enabled)
            .Select(i => Array.IndexOf(theDigits, i.sprite)).ToArray();
        return theShown.Length == 0 ? -1 : theShown.Aggregate(0, (n, d) => n * 10 + d);
    }

    public static int Count(string theText) => itsLog.ToString().Split('\n').Count(l => l.StartsWith(theText));
}
