using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Places in code the objects that the game's Unity scene would hold, with the names the scripts
/// look up and the serialized fields they read. The art is blank placeholder textures of the sizes
/// that the scripts cut sprites from.
/// </summary>
public static class SceneBuilder
{
    /// <summary>Targets walk on this layer; arrows fly on theirs and meet targets only.</summary>
    public const int itsTargetLayer = 8;
    public const int itsArrowLayer = 9;

    /// <summary>Where the archer starts; it rises 0.75 to the AimPlane's origin.</summary>
    private static readonly Vector3 itsArcherPosition = new Vector3(0f, 2.5f, 0f);
    private static readonly Vector3 itsStandbyPosition = new Vector3(-30f, 0f, 0f);

    //==============================
    // The scene
    //==============================
    public static void Build()
    {
        Screen.width = 960;
        Screen.height = 520;
        Physics2D.IgnoreLayerCollision(itsArrowLayer, 0);
        Physics2D.IgnoreLayerCollision(itsArrowLayer, itsArrowLayer);

        // The camera frames x -19..5 and y -1..12: 40 screen pixels a unit.
        Camera theCamera = Make("Main Camera", null, -7f, 5.5f, -10f).AddComponent<Camera>();
        theCamera.orthographicSize = 6.5f;

        Set(Make("GameSpriteProvider", null, 0f, 0f).AddComponent<GameSpriteProvider>(), "itsBaseTexture", new Texture2D(1024, 512));
        Set(Make("DialogSpriteProvider", null, 0f, 0f).AddComponent<DialogSpriteProvider>(), "itsBaseTexture", new Texture2D(512, 256));
        MakeAudioClipPlayer();

        GameObject theMaster = Make("GameMaster", null, 0f, 0f);
        GameMasterController theController = theMaster.AddComponent<GameMasterController>();
        ScoreManager theScore = theMaster.AddComponent<ScoreManager>();
        GameScenario theScenario = theMaster.AddComponent<GameScenario>();
        Set(theMaster.AddComponent<MouseClickDispatcher>(), "itsCamera", theCamera);
        Set(theMaster.AddComponent<UserDataManager>(), "itsFileName", "UserData.bin");
        Box(Make("ButtonGuard", theMaster.transform, 3f, -0.5f, -1f), 4f, 1f);
        Box(Make("FieldGuard", theMaster.transform, -7f, 5.5f, -1f), 24f, 13f).gameObject.SetActive(false);
        GameTargetMotor[] theTarget = MakeTargets(theMaster.transform);

        ArcherController theArcher = MakeArcher();
        GameObject theField = MakeField(theCamera, theArcher);
        GameObject theFlower = theField.transform.Find("Flower1").gameObject;

        GameObject theCanvas = Make("Canvas", null, 0f, 0f);
        theCanvas.AddComponent<UiSpriteSetup>();
        MakeButton("QuitButton", theCanvas.transform, 1.5f, -0.5f, theController.CommandQuit);
        MakeButton("PrefsButton", theCanvas.transform, 2.5f, -0.5f, theController.CommandPrefs);
        MakeButton("HelpButton", theCanvas.transform, 3.5f, -0.5f, theController.CommandHelp);
        MakeButton("StartButton", theCanvas.transform, 4.5f, -0.5f, theController.CommandStart);
        // The console buttons turn on at the end of the opening.
        foreach (Button theButton in theCanvas.GetComponentsInChildren<Button>()) theButton.interactable = false;
        Set(theScore, "itsScoreLabel", MakeImage("ScoreLabel", theCanvas.transform, -17.5f, 11.5f, false));
        Set(theScore, "itsPenaltyLabel", MakeImage("PenaltyLabel", theCanvas.transform, -11.75f, 11.5f, false));
        Set(theScore, "itsRecordLabel", MakeImage("RecordLabel", theCanvas.transform, -5.5f, 11.5f, false));
        Set(theScore, "itsScoreDisplay", MakeDisplay("ScoreDisplay", theCanvas.transform, -15.75f));
        Set(theScore, "itsPenaltyDisplay", MakeDisplay("PenaltyDisplay", theCanvas.transform, -9.75f));
        Set(theScore, "itsRecordDisplay", MakeDisplay("RecordDisplay", theCanvas.transform, -3.75f));

        GameObject theFader = Make("Fader", null, -7f, 5.5f, -5f);
        Set(theFader.AddComponent<GlobalFader>(), "itsDelayTime", 0f);
        theFader.AddComponent<Image>().color = Color.black;
        Box(theFader, 24f, 13f);

        GameObject theTitle = Make("Title", null, -7f, 7f);
        theTitle.AddComponent<SpriteRenderer>().sprite = Blank(512, 128, 64f);
        GameObject theStory = Make("Story", null, -7f, 5f);
        SpriteRenderer theStoryRenderer = theStory.AddComponent<SpriteRenderer>();
        theStoryRenderer.enabled = false;
        theStoryRenderer.color = new Color(1f, 1f, 1f, 0f);
        theStory.AddComponent<StoryAction>().itsAlphaTexture = new Texture2D(1024, 256);
        GameObject theStartEnd = Make("StartEnd", null, -7f, 6f);
        theStartEnd.AddComponent<SpriteRenderer>().enabled = false;

        Set(theScenario, "itsStartEnd", theStartEnd.AddComponent<StartEndAction>());
        Set(theScenario, "itsFlower", theFlower);
        Set(theScenario, "itsTarget", theTarget);
        Set(theController, "itsArcher", theArcher);
        Set(theController, "itsTitle", theTitle.AddComponent<TitleAction>());
        Set(theController, "itsStory", theStory.GetComponent<StoryAction>());
        Set(theController, "itsConsolePanel", theCanvas);
        Set(theController, "itsPrefsManager", MakePrefs());
        Set(theController, "itsHelpManager", MakeHelp());
        Set(theController, "itsEndingPrefab", MakeEndingPrefab());
    }

    //==============================
    // Parts of the scene
    //==============================
    private static void MakeAudioClipPlayer()
    {
        GameObject thePlayer = Make("AudioClipPlayer", null, 0f, 0f);
        thePlayer.AddComponent<AudioSource>();
        AudioClipPlayer theClips = thePlayer.AddComponent<AudioClipPlayer>();
        foreach (FieldInfo theField in typeof(AudioClipPlayer).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
        {
            string theName = theField.Name.Substring(3);
            if (theField.FieldType == typeof(AudioClip)) theField.SetValue(theClips, new AudioClip(theName.Substring(0, theName.Length - 4)));
            else if (theField.FieldType == typeof(float)) theField.SetValue(theClips, 0.8f);
        }
    }

    /// <summary>
    /// GameScenario's order: barbarian, barbarian, girl, man, aunt, baby, gizmo, bird, angel, ship.
    /// All wait off the field far to the left, out of the arrows' reach.
    /// </summary>
    private static GameTargetMotor[] MakeTargets(Transform theMaster)
    {
        string[] theNames = { "Barbarian1", "Barbarian2", "Girl", "Man", "Aunt", "Baby", "Gizmo", "Bird", "Angel", "Ship", "AngryGirl" };
        GameTargetMotor[] theMotor = new GameTargetMotor[theNames.Length];
        for (int i = 0; i < theNames.Length; i++)
        {
            GameObject theTarget = Make(theNames[i], theMaster, itsStandbyPosition.x, itsStandbyPosition.y);
            theTarget.layer = itsTargetLayer;
            theMotor[i] = theTarget.AddComponent<GameTargetMotor>();
            theTarget.AddComponent<SpriteRenderer>();
            Box(theTarget, 0.75f, 0.75f);
        }
        Transform[] theBarbarian = { theMotor[0].transform, theMotor[1].transform };
        theMotor[0].gameObject.AddComponent<BehaviourBarbarian>().itsType = 0;
        theMotor[1].gameObject.AddComponent<BehaviourBarbarian>().itsType = 1;
        BehaviourGirl theGirl = theMotor[2].gameObject.AddComponent<BehaviourGirl>();
        theGirl.itsBarbarian = theBarbarian;
        theGirl.itsAngry = theMotor[10];
        theMotor[3].gameObject.AddComponent<BehaviourMan>().itsBarbarian = theBarbarian;
        theMotor[4].gameObject.AddComponent<BehaviourAunt>().itsBaby = theMotor[5].transform;
        theMotor[5].gameObject.AddComponent<BehaviourBaby>().itsAunt = theMotor[4].transform;
        theMotor[6].gameObject.AddComponent<BehaviourGizmo>();
        theMotor[7].gameObject.AddComponent<BehaviourBird>();
        theMotor[8].gameObject.AddComponent<BehaviourAngel>();
        theMotor[9].gameObject.AddComponent<BehaviourShip>();
        theMotor[10].gameObject.AddComponent<BehaviourAngryGirl>();
        return theMotor.Take(10).ToArray();
    }

    private static ArcherController MakeArcher()
    {
        GameObject theArcher = Make("Archer", null, itsArcherPosition.x, itsArcherPosition.y);
        ArcherController theController = theArcher.AddComponent<ArcherController>();
        theArcher.AddComponent<GameQuiverManager>().itsArrowPrefab = MakeArrowPrefab();
        theArcher.AddComponent<SpriteRenderer>();
        float x = itsArcherPosition.x, y = itsArcherPosition.y;
        GameObject theGuide = Make("Guide", theArcher.transform, x, y);
        theGuide.AddComponent<SpriteRenderer>();
        theGuide.SetActive(false);
        Make("Aim", Make("AimPivot", theGuide.transform, x, y).transform, x - 1f, y).AddComponent<SpriteRenderer>();
        Make("PowerPointer", Make("PowerMeter", theGuide.transform, x + 1.5f, y + 1f).AddComponent<SpriteRenderer>().transform, x + 1.5f, y + 1f).AddComponent<SpriteRenderer>();
        return theController;
    }

    /// <summary>
    /// Speed, gravity and drag let a full-power shot reach the far left of the field, and every
    /// miss pass x -19 in the end, so that it goes back to the quiver.
    /// </summary>
    private static GameObject MakeArrowPrefab()
    {
        GameObject theArrow = Make("Arrow", null, 0f, 0f);
        Engine.MakePrefab(theArrow);
        theArrow.layer = itsArrowLayer;
        GameArrowController theController = theArrow.AddComponent<GameArrowController>();
        theController.itsUnitSpeed = 16f;
        theController.itsGravity = 9.8f;
        theController.itsAirDrag = 0.02f;
        theArrow.AddComponent<SpriteRenderer>();
        Box(theArrow, 0.375f, 0.08f);
        return theArrow;
    }

    private static GameObject MakeEndingPrefab()
    {
        GameObject theEnding = Make("Ending", null, -7f, 6f);
        Engine.MakePrefab(theEnding);
        theEnding.AddComponent<EndingAction>();
        theEnding.AddComponent<SpriteRenderer>().sprite = Blank(512, 128, 64f);
        return theEnding;
    }

    private static GameObject MakeField(Camera theCamera, ArcherController theArcher)
    {
        GameObject theField = Make("Field", null, 0f, 0f);
        theField.AddComponent<FieldSpriteSetup>();
        // The AimPlane's origin is where the arrows leave the archer after it has risen; its box
        // covers the field.
        GameObject theAimPlane = Make("AimPlane", theField.transform, itsArcherPosition.x, itsArcherPosition.y + 0.75f);
        Set(theAimPlane.AddComponent<MouseTracker>(), "itsCamera", theCamera);
        theAimPlane.AddComponent<MouseClickReceiver>();
        Box(theAimPlane, 24f, 13f).offset = new Vector2(-7f - theAimPlane.transform.position.x, 5.5f - theAimPlane.transform.position.y);
        GameObject theSubGuide = Make("SubGuide", theAimPlane.transform, theAimPlane.transform.position.x, theAimPlane.transform.position.y);
        theSubGuide.AddComponent<SpriteRenderer>();
        theSubGuide.SetActive(false);
        theArcher.itsMouseTracker = theAimPlane.GetComponent<MouseTracker>();
        theArcher.itsSubGuide = theSubGuide.transform;
        float[][] theDecor = { new[] { -16f, 1f }, new[] { -10.5f, 1f }, new[] { -17.5f, 0.1f }, new[] { -14f, 0.1f }, new[] { -12f, 0.1f },
            new[] { -8.5f, 0.1f }, new[] { -5f, 0.1f }, new[] { -2.5f, 0.1f }, new[] { -15f, -0.1f }, new[] { -6.5f, -0.1f } };
        string[] theNames = { "Tree1", "Tree2", "Bush1", "Bush2", "Bush3", "Bush4", "Bush5", "Bush6", "Flower1", "Flower2" };
        for (int i = 0; i < theNames.Length; i++) Make(theNames[i], theField.transform, theDecor[i][0], theDecor[i][1]).AddComponent<SpriteRenderer>();
        Make("Fort", theField.transform, 1.25f, 1.125f).AddComponent<SpriteRenderer>();
        Make("Ground", theField.transform, -9f, -0.5f).AddComponent<SpriteRenderer>();
        return theField;
    }

    private static PrefsManager MakePrefs()
    {
        GameObject thePrefs = Make("Prefs", null, 0f, 0f);
        PrefsManager theManager = thePrefs.AddComponent<PrefsManager>();
        AudioVolumeManager theVolume = thePrefs.AddComponent<AudioVolumeManager>();
        Set(theVolume, "itsPrefsKey", "AudioVolume");
        Set(theVolume, "itsDefaultPosition", 800);
        AudioVolumeSettingSd theSetting = thePrefs.AddComponent<AudioVolumeSettingSd>();
        thePrefs.AddComponent<LoopAudio>();
        AudioSource theSource = thePrefs.AddComponent<AudioSource>();
        theSource.clip = new AudioClip("VolumeTest");
        theSource.loop = true;

        GameObject thePanel = Make("PrefsPanel", thePrefs.transform, -7f, 5.5f, -0.5f);
        thePanel.AddComponent<Image>();
        MakeImage("AudioVolumeTitle", thePanel.transform, -9f, 7f, true);
        MakeImage("WindowSizeTitle", thePanel.transform, -9f, 4.5f, true);
        GameObject theSlider = Make("AudioVolumeSlider", thePanel.transform, -5f, 7f);
        Slider theControl = theSlider.AddComponent<Slider>();
        theControl.minValue = 0f;
        theControl.maxValue = 1000f;
        theControl.wholeNumbers = true;
        theControl.onValueChanged.AddListener(theSetting.ChangeAudioVolume);
        MakeImage("Background", theSlider.transform, -5f, 7f, true);
        MakeImage("Fill", Make("Fill Area", theSlider.transform, -5f, 7f).transform, -5f, 7f, true);
        MakeImage("Handle", Make("Handle Slide Area", theSlider.transform, -5f, 7f).transform, -5f, 7f, true);
        GameObject theText = Make("AudioVolumeText", thePanel.transform, -2.5f, 7f);
        theText.AddComponent<Text>();
        MakeButton("CloseButton", thePanel.transform, -1f, 10f, theManager.ClosePrefs);
        Set(theSetting, "itsAudioVolumeSlider", theControl);
        Set(theSetting, "isSelfAvail", true);
        Set(theSetting, "itsAudioVolumeDisplay", theText.AddComponent<TextProxy>());
        thePanel.SetActive(false);
        return theManager;
    }

    private static HelpManager MakeHelp()
    {
        GameObject theHelp = Make("Help", null, 0f, 0f);
        HelpManager theManager = theHelp.AddComponent<HelpManager>();
        GameObject thePanel = Make("HelpPanel", theHelp.transform, -7f, 5.5f, -0.5f);
        MakeImage("PageLineL", thePanel.transform, -12f, 10.5f, true);
        MakeImage("PageLineR", thePanel.transform, -2f, 10.5f, true);
        UiButtonSwitcher[] theTabs = new UiButtonSwitcher[4];
        for (int i = 0; i < 4; i++)
        {
            int thePage = i;
            theTabs[i] = MakeButton("Page" + (i + 1) + "Button", thePanel.transform, -9.5f + i * 1.5f, 10.5f, () => theManager.MovePage(thePage))
                .gameObject.AddComponent<UiButtonSwitcher>();
        }
        MakeButton("CloseButton", thePanel.transform, -1f, 10.5f, theManager.CloseHelp);
        Image theImageH = MakeImage("HelpImageH", thePanel.transform, -7f, 5f, true);
        Image theImageV = MakeImage("HelpImageV", thePanel.transform, -7f, 5f, true);
        theImageH.gameObject.SetActive(false);
        theImageV.gameObject.SetActive(false);
        Set(theManager, "itsPageButton", theTabs);
        Set(theManager, "itsBaseTexture", new Texture2D(1024, 1024));
        Set(theManager, "itsHelpImageH", theImageH);
        Set(theManager, "itsHelpImageV", theImageV);
        thePanel.SetActive(false);
        return theManager;
    }

    //==============================
    // Helpers
    //==============================
    /// <summary>x, y and z are world coordinates.</summary>
    private static GameObject Make(string theName, Transform theParent, float x, float y, float z = 0f)
    {
        GameObject theObject = new GameObject(theName);
        theObject.transform.SetParent(theParent, false);
        theObject.transform.position = new Vector3(x, y, z);
        return theObject;
    }

    private static BoxCollider2D Box(GameObject theObject, float theWidth, float theHeight)
    {
        BoxCollider2D theBox = theObject.AddComponent<BoxCollider2D>();
        theBox.size = new Vector2(theWidth, theHeight);
        return theBox;
    }

    private static Image MakeImage(string theName, Transform theParent, float x, float y, bool theEnabled)
    {
        Image theImage = Make(theName, theParent, x, y).AddComponent<Image>();
        theImage.enabled = theEnabled;
        return theImage;
    }

    private static Button MakeButton(string theName, Transform theParent, float x, float y, System.Action theHandler)
    {
        Button theButton = MakeImage(theName, theParent, x, y, true).gameObject.AddComponent<Button>();
        theButton.onClick.AddListener(theHandler);
        return theButton;
    }

    /// <summary>Six digit Images, the rightmost last, hidden until a value is shown.</summary>
    private static NumberDisplay MakeDisplay(string theName, Transform theParent, float x)
    {
        GameObject theDisplay = Make(theName, theParent, x, 11.5f);
        for (int i = 0; i < 6; i++) MakeImage("Digit" + i, theDisplay.transform, x + (i - 2.5f) * 0.375f, 11.5f, false);
        return theDisplay.AddComponent<NumberDisplay>();
    }

    private static Sprite Blank(int theWidth, int theHeight, float thePixelsPerUnit)
    {
        return Sprite.Create(new Texture2D(theWidth, theHeight), new Rect(0, 0, theWidth, theHeight), new Vector2(0.5f, 0.5f), thePixelsPerUnit, 0, SpriteMeshType.FullRect);
    }

    /// <summary>Sets a serialized field, private ones too, as Unity's scene loading would.</summary>
    private static void Set(object theTarget, string theField, object theValue)
    {
        theTarget.GetType().GetField(theField, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(theTarget, theValue);
    }
}
