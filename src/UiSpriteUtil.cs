using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Puts sprites cut by the sprite providers on buttons, sliders and toggles.
/// </summary>
public static class UiSpriteUtil {

    //==============================
    // public method
    //==============================
    /// <summary>
    /// The button's Image takes sprite theOffset; the Button swaps to theOffset + 1 when
    /// highlighted, + 2 when pressed and + 3 when disabled.
    /// </summary>
    public static void SetupButtonS( Transform theButton, Sprite[] theSprite, int theOffset ) {

        Button          theControl = theButton.GetComponent<Button>();
        SpriteState     theState = new SpriteState();

        theButton.GetComponent<Image>().sprite = theSprite[ theOffset ];

        theState.highlightedSprite = theSprite[ theOffset + 1 ];
        theState.pressedSprite = theSprite[ theOffset + 2 ];
        theState.disabledSprite = theSprite[ theOffset + 3 ];

        theControl.transition = Selectable.Transition.SpriteSwap;
        theControl.spriteState = theState;
    }

    /// <summary>
    /// The slider's background, fill and handle take sprites 0, 1 and 2.
    /// </summary>
    public static void SetupSliderT( Transform theSlider, Sprite[] theSprite ) {

        theSlider.Find( "Background" ).GetComponent<Image>().sprite = theSprite[ 0 ];
        theSlider.Find( "Fill Area/Fill" ).GetComponent<Image>().sprite = theSprite[ 1 ];
        theSlider.Find( "Handle Slide Area/Handle" ).GetComponent<Image>().sprite = theSprite[ 2 ];
    }

    /// <summary>
    /// Every Toggle under theContents takes sprite 0 on its background and sprite 1 on its
    /// checkmark.
    /// </summary>
    public static void SetupTogglesT( Transform theContents, Sprite[] theSprite ) {

        foreach ( Toggle theToggle in theContents.GetComponentsInChildren<Toggle>( true ) ) {

            theToggle.transform.Find( "Background" ).GetComponent<Image>().sprite = theSprite[ 0 ];
            theToggle.transform.Find( "Background/Checkmark" ).GetComponent<Image>().sprite = theSprite[ 1 ];
        }
    }
}
