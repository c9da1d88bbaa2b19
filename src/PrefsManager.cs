/*
 * Dresses a settings panel with sprites from DialogSpriteProvider in Start, then only shows or
 * hides it. OpenPrefs activates the panel. ClosePrefs deactivates it and calls the delegate given
 * to SetDelegate, so SetDelegate must run before the first close. Unlike the help panel, no screen
 * fade is used.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrefsManager : MonoBehaviour
{
    private GameObject itsContents;

    private System.Action itsReturnSignal;

    //============================================================
    // Start is called before the first frame update
    //============================================================
    private void Start() {

        Transform theContents = transform.Find("PrefsPanel");

        Sprite theFrameSprite = DialogSpriteProvider.GetFrame();
        // Index 0 labels the volume section and index 1 the window-size section.
        Sprite[] theLabelSprite = DialogSpriteProvider.GetPrefsLabel();

        Sprite[] theToggleSprite = DialogSpriteProvider.GetToggle();

        Sprite[] theSliderSprite = DialogSpriteProvider.GetSlider();
        Sprite[] theCloseSprite = DialogSpriteProvider.GetCloseBtn();

        itsContents = theContents.gameObject;

        theContents.GetComponent<Image>().sprite = theFrameSprite;

        theContents.Find("AudioVolumeTitle").GetComponent<Image>().sprite = theLabelSprite[0];

        theContents.Find("WindowSizeTitle").GetComponent<Image>().sprite = theLabelSprite[1];

        UiSpriteUtil.SetupSliderT(theContents.Find("AudioVolumeSlider"), theSliderSprite);

        // Gets the whole panel rather than one named child.
        UiSpriteUtil.SetupTogglesT(theContents, theToggleSprite);

        UiSpriteUtil.SetupButtonS(theContents.Find("CloseButton"), theCloseSprite, 0);
    }
    //============================================================
    //============================================================
    public void SetDelegate(System.Action theDelegate) {

        itsReturnSignal = theDelegate;
    }
    //============================================================
    //============================================================
    public void OpenPrefs() {

        // Needs Start to have run, since itsContents is set there.
        itsContents.SetActive(true);
    }

    //============================================================
    //============================================================
    public void ClosePrefs() {

        itsContents.SetActive(false);

        itsReturnSignal.Invoke();
    }
}
