using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: builds the scene, then runs it from typed commands on standard input, doing the
/// engine's part. It ends at the end of input or when the game has called Application.Quit.
/// </summary>
public static class Program
{
    private const string itsUsage =
        "commands: wait S | mouse X Y | press | release | click NAME | slide NAME VALUE | show";

    /// <summary>An optional argument names the folder for the user data and prefs files.</summary>
    public static void Main(string[] theArgs)
    {
        if (0 < theArgs.Length) Application.persistentDataPath = theArgs[0];
        SceneBuilder.Build();
        Console.WriteLine(itsUsage);
        string theLine;
        while (!Application.quitRequested && (theLine = Console.ReadLine()) != null)
        {
            if (theLine.Trim().Length == 0 || theLine.TrimStart().StartsWith("#")) continue;
            Console.WriteLine("> " + theLine.Trim());
            Console.Write(Run(theLine.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries)));
        }
        if (Application.quitRequested) Console.WriteLine("the game called Application.Quit: the end");
    }

    /// <summary>Carries out one command and returns what it has to say beyond the log.</summary>
    public static string Run(string[] theCommand)
    {
        switch (theCommand[0])
        {
            case "wait":
                Frames(Mathf.RoundToInt(Number(theCommand, 1) * 60f));
                return "";
            case "mouse":
                Input.mousePosition = new Vector3(Number(theCommand, 1), Number(theCommand, 2), 0f);
                return Frames(1);
            case "press":
                Input.SetMouseButton(true);
                return Frames(1);
            case "release":
                Input.SetMouseButton(false);
                return Frames(1);
            case "click":
                return Use<Button>(theCommand, theButton => theButton.onClick.Invoke());
            case "slide":
                return Use<Slider>(theCommand, theSlider =>
                {
                    Input.SetMouseButton(true);
                    theSlider.value = Number(theCommand, 2);
                });
            case "show":
                return Engine.Show();
            default:
                return itsUsage + "\n";
        }
    }

    private static string Frames(int theCount)
    {
        for (int i = 0; i < theCount && !Application.quitRequested; i++) Engine.Step();
        return "";
    }

    private static float Number(string[] theCommand, int theIndex)
    {
        return theIndex < theCommand.Length && float.TryParse(theCommand[theIndex], NumberStyles.Float, CultureInfo.InvariantCulture, out float theValue) ? theValue : 0f;
    }

    /// <summary>Uses the control of that name that is active, if it is interactable; a frame follows.</summary>
    private static string Use<T>(string[] theCommand, Action<T> theAction) where T : Selectable
    {
        string theName = 1 < theCommand.Length ? theCommand[1] : "";
        T[] theControls = Engine.AllObjects.Where(o => o.name == theName).Select(o => o.GetComponent<T>()).Where(c => c != null).ToArray();
        T theControl = theControls.FirstOrDefault(c => c.gameObject.activeInHierarchy);
        if (theControls.Length == 0) return $"there is no {typeof(T).Name} called {theName}\n";
        if (theControl == null) return $"{theName} is not active\n";
        if (!theControl.interactable) return $"{theName} is not interactable\n";
        theAction(theControl);
        return Frames(1);
    }
}
