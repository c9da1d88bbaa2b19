/*
 * Shows a four-page help panel behind screen fades. OpenHelp builds the sprites and panel art on
 * first use, fades out to a fixed colour, activates the panel in the fade's callback and then
 * fades back in. CloseHelp mirrors this and hands the return callback to the final fade-in.
 * MovePage swaps the visible page by toggling tab buttons and one of two shared Image objects.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpManager : MonoBehaviour {

    [SerializeField] private UiButtonSwitcher[] itsPageButton = new UiButtonSwitcher[4];
    [SerializeField] private Texture2D itsBaseTexture;

    [SerializeField] private Image itsHelpImageH;
    [SerializeField] private Image itsHelpImageV;

    /// <summary>
    /// -1 means the sprites and panel are not built yet; OpenHelp builds them only then, so later
    /// opens keep the last page shown.
    /// </summary>
    private int itsCurrentPage = -1;

    private Sprite[] itsHelpSprite;
    private GameObject itsContents;
    private Image[] itsTargetImage;

    private System.Action itsReturnSignal;

    /// <summary>
    /// Colour the screen fades to while the panel is switched on or off.
    /// </summary>
    private readonly Color itsFadeColor = new Color(0.0f, 0.8f, 1.0f, 1.0f);
    private readonly float itsFadeTime = 0.1f;

    //============================================================
    //============================================================
    public void MovePage(int thePage) {

        if (thePage != itsCurrentPage) {

            // Restores the old tab and hides its image before showing the new one. Because pages
            // share two Image objects, going from page 0 to 3 hides the landscape image and then
            // shows it again with the new sprite; the reverse order would leave it hidden.
            if (0 <= itsCurrentPage) {

                itsPageButton[itsCurrentPage].SetInteractable(true);
                itsTargetImage[itsCurrentPage].gameObject.SetActive(false);
            }
        
            itsCurrentPage = thePage;
            itsPageButton[itsCurrentPage].SetInteractable(false);
            // thePage must be 0 to 3 to index the four-element arrays.
            itsTargetImage[itsCurrentPage].sprite = itsHelpSprite[itsCurrentPage];
            itsTargetImage[itsCurrentPage].gameObject.SetActive(true);
        }
    }

    //============================================================
    //============================================================
    public void SetDelegate(System.Action theDelegate) {

        itsReturnSignal = theDelegate;
    }
    //============================================================
    //============================================================
    public void OpenHelp() {

        if (itsCurrentPage < 0) {

            MakeSprites();

            SetupHelp();

            MovePage(0);
        }

        // If the fader is not OPEN the request is denied, but OpenHelpStep still runs at once, so
        // the panel opens without a fade.
        GlobalFader.FadeOut(itsFadeTime, itsFadeColor, OpenHelpStep);
    }
    //------------------------------
    //  Spriteを生成する
    //------------------------------
    private void MakeSprites() {

        Vector2 thePivot = new Vector2(0.5f, 0.5f);
        float theScale = 100.0f;
        uint theOffset = 0;
        SpriteMeshType theMeshType = SpriteMeshType.FullRect;

        itsHelpSprite = new Sprite[4];
        // Pages 0 and 3 are 630×360 regions and pages 1 and 2 are 360×630 regions of the same
        // texture, matching the landscape and portrait images they go to. Each uses 100 pixels per
        // unit and a centred pivot.
        itsHelpSprite[0] = Sprite.Create(itsBaseTexture, new Rect(8, 654, 630, 360), thePivot, theScale, theOffset, theMeshType);
        itsHelpSprite[1] = Sprite.Create(itsBaseTexture, new Rect(654, 384, 360, 630), thePivot, theScale, theOffset, theMeshType);
        itsHelpSprite[2] = Sprite.Create(itsBaseTexture, new Rect(8, 8, 360, 630), thePivot, theScale, theOffset, theMeshType);
        itsHelpSprite[3] = Sprite.Create(itsBaseTexture, new Rect(384, 8, 630, 360), thePivot, theScale, theOffset, theMeshType);
    }
    //------------------------------
    //------------------------------
    private void SetupHelp() {

        // Child names must match exactly, since Find returns null otherwise.
        Transform theContents = transform.Find("HelpPanel");

        Sprite[] theTabSprite = DialogSpriteProvider.GetHelpTab();
        Sprite[] theCloseSprite = DialogSpriteProvider.GetCloseBtn();
        Sprite theTabLineSprite = DialogSpriteProvider.GetTabLine();

        itsContents = theContents.gameObject;

        theContents.Find("PageLineL").GetComponent<Image>().sprite = theTabLineSprite;
        theContents.Find("PageLineR").GetComponent<Image>().sprite = theTabLineSprite;

        //--------------------------------------
        //  タブ系の設定
        //--------------------------------------
        UiSpriteUtil.SetupButtonS(theContents.Find("Page1Button"), theTabSprite, 0);
        // Each tab gets the same sprite array, with start indices four apart.
        UiSpriteUtil.SetupButtonS(theContents.Find("Page2Button"), theTabSprite, 4);
        UiSpriteUtil.SetupButtonS(theContents.Find("Page3Button"), theTabSprite, 8);
        UiSpriteUtil.SetupButtonS(theContents.Find("Page4Button"), theTabSprite, 12);

        UiSpriteUtil.SetupButtonS(theContents.Find("CloseButton"), theCloseSprite, 0);

        //--------------------------------------
        //  Image：ページスワップ時に情報を変更
        //--------------------------------------
        itsTargetImage = new Image[4];
        // Pages 0 and 3 share the landscape image, and pages 1 and 2 the portrait one.
        itsTargetImage[0] = itsHelpImageH;
        itsTargetImage[1] = itsHelpImageV;
        itsTargetImage[2] = itsHelpImageV;
        itsTargetImage[3] = itsHelpImageH;
    }
    //============================================================
    //============================================================
    private void OpenHelpStep() {

        itsContents.SetActive(true);

        GlobalFader.FadeIn(itsFadeTime, null);
    }

    //============================================================
    //============================================================
    public void CloseHelp() {

        GlobalFader.FadeOut(itsFadeTime, itsFadeColor, CloseHelpStep);
    }
    //============================================================
    //============================================================
    private void CloseHelpStep() {

        itsContents.SetActive(false);

        // The return callback fires only when the final fade-in finishes, or at once if the fade
        // is denied.
        GlobalFader.FadeIn(itsFadeTime, itsReturnSignal);
    }
}
