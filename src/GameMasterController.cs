/*
 * Runs the game's screens in order: an opening after the fade-in, a home state with the console
 * buttons, and the start, prefs, help and quit commands. Awake hooks the fade-in so that FaderDone
 * chains OpeningSequence1 into OpeningSequence2. Start sets ReturnToHome as the callback for the
 * scenario, prefs and help screens. itsGameFlag records whether a game is running, so ScoreManager
 * is told GameEnded once per game. SetUiEnable switches the console buttons and both guard objects
 * together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameMasterController : MonoBehaviour
{
    [SerializeField]
    private ArcherController itsArcher = null;
    [SerializeField]
    private TitleAction itsTitle = null;
    [SerializeField]
    private StoryAction itsStory = null;
    [SerializeField]
    private GameObject itsConsolePanel = null;
    [SerializeField]
    private PrefsManager itsPrefsManager = null;
    [SerializeField]
    private HelpManager itsHelpManager = null;
    [SerializeField]
    private GameObject itsEndingPrefab = null;
    private ScoreManager itsScoreManager;
    private GameScenario itsScenario;
    private GameObject itsButtonGuard;
    private GameObject itsFieldGuard;

    private bool itsGameFlag = false;
    private bool itsOpeningFlag = true;
    private Button[] itsUiButton;

    private void Awake()
    {
        // The fade-in lasts 0.5 seconds and then calls FaderDone.
        GlobalFader.SetStartDelegate(() => { GlobalFader.FadeIn(0.5f, FaderDone); });
    }

    void Start()
    {
        itsScoreManager = GetComponent<ScoreManager>();
        itsScenario = GetComponent<GameScenario>();
        itsButtonGuard = transform.Find("ButtonGuard").gameObject;
        itsFieldGuard = transform.Find("FieldGuard").gameObject;
        itsUiButton = itsConsolePanel.GetComponentsInChildren<Button>();
        itsScenario.SetDelegate(ReturnToHome);
        itsPrefsManager.SetDelegate(ReturnToHome);
        itsHelpManager.SetDelegate(ReturnToHome);
    }

    private void FaderDone()
    {
        StartCoroutine(OpeningSequence1());
    }

    private IEnumerator OpeningSequence1()
    {
        yield return new WaitForSeconds(0.25f);
        itsArcher.Post();
        // The title is closed only after the archer has stopped moving and one more frame has
        // passed.
        yield return new WaitWhile(itsArcher.RefMoving);
        yield return null;
        // The title closes through a callback, and the second half of the opening runs from it.
        itsTitle.CloseTitle(() => { StartCoroutine(OpeningSequence2()); });
    }

    private IEnumerator OpeningSequence2()
    {
        yield return new WaitForSeconds(0.1f);
        itsStory.OpenStory();
        yield return null;
        itsScoreManager.GameReady();
        SetUiEnable(true, false);
        GetComponent<MouseClickDispatcher>().SetActive(true);
    }

    private void SetUiEnable(bool theValue, bool theBlockMode = false)
    {
        // ButtonGuard is on whenever the buttons are enabled, and FieldGuard is on only when they
        // are disabled in block mode, as for prefs, help and quit.
        foreach (Button button in itsUiButton) button.interactable = theValue;
        if (theValue)
        {
            itsButtonGuard.SetActive(true);
            itsFieldGuard.SetActive(false);
        }
        else
        {
            itsButtonGuard.SetActive(false);
            itsFieldGuard.SetActive(theBlockMode);
        }
    }

    private void ReturnToHome()
    {
        if (itsGameFlag)
        {
            // The score is told the game ended only if a game was started, and the flag is cleared
            // so this happens once.
            itsScoreManager.GameEnded();
            itsGameFlag = false;
        }
        SetUiEnable(true, false);
    }

    public void CommandStart()
    {
        SetUiEnable(false, false);
        // The story is closed only on the first start.
        if (itsOpeningFlag)
        {
            itsOpeningFlag = false;
            itsStory.CloseStory();
        }
        itsScoreManager.GameStarted();
        itsScenario.StartGame();
        itsGameFlag = true;
    }

    public void CommandPrefs()
    {
        SetUiEnable(false, true);
        itsPrefsManager.OpenPrefs();
    }

    public void CommandHelp()
    {
        SetUiEnable(false, true);
        itsHelpManager.OpenHelp();
    }

    public void CommandQuit()
    {
        SetUiEnable(false, true);
        StartCoroutine(QuitSequence());
    }

    private IEnumerator QuitSequence()
    {
        yield return new WaitForSeconds(0.2f);
        GetComponent<MouseClickDispatcher>().SetActive(false);
        GameObject theEnding = Instantiate(itsEndingPrefab);
        itsArcher.Rest();
        itsScoreManager.GameQuit();
        yield return new WaitWhile(itsArcher.RefMoving);
        // A destroyed Unity object converts to false, so this waits until the ending object has
        // been destroyed.
        yield return new WaitWhile(() => theEnding);
        yield return new WaitForSeconds(0.2f);
        // In the editor, quitting is replaced by a log line.
        if (Application.isEditor)
        {
            print("QUIT");
        }
        else
        {
            Application.Quit();
        }
    }
}
