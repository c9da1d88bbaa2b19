/*
 * Assigns sprites from GameSpriteProvider to named buttons, labels and number displays under this
 * object in Start. It then removes only this component, leaving the configured UI in place.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiSpriteSetup : MonoBehaviour {
    private void Start() {

        Transform theCanvas = transform;

        Sprite[] theButtonSprite = GameSpriteProvider.GetButton();
        Sprite[] theScoreLabel = GameSpriteProvider.GetScoreLabel();
        Sprite[] theScoreDigit = GameSpriteProvider.GetScoreDigit();

        // The buttons take one sprite array, with start indices four apart.
        UiSpriteUtil.SetupButtonS(theCanvas.Find("QuitButton"), theButtonSprite, 0);
        UiSpriteUtil.SetupButtonS(theCanvas.Find("PrefsButton"), theButtonSprite, 4);
        UiSpriteUtil.SetupButtonS(theCanvas.Find("HelpButton"), theButtonSprite, 8);
        UiSpriteUtil.SetupButtonS(theCanvas.Find("StartButton"), theButtonSprite, 12);

        theCanvas.Find("ScoreLabel").GetComponent<Image>().sprite = theScoreLabel[0];
        // Uses entry 10 of the digit sprites, so that array needs at least 11 entries.
        theCanvas.Find("PenaltyLabel").GetComponent<Image>().sprite = theScoreDigit[10];
        theCanvas.Find("RecordLabel").GetComponent<Image>().sprite = theScoreLabel[1];

        theCanvas.Find("ScoreDisplay").GetComponent<NumberDisplay>().SetDigitSprites(theScoreDigit);
        theCanvas.Find("PenaltyDisplay").GetComponent<NumberDisplay>().SetDigitSprites(theScoreDigit);

        theCanvas.Find("RecordDisplay").GetComponent<NumberDisplay>().SetDigitSprites(theScoreDigit);

        Destroy(this);
    }
}
