/*
 * Cuts one texture into the dialog's sprites when the component wakes and shares them through
 * static getters. Awake fills static arrays and fields, so until it runs the getters return arrays
 * of nulls or null, and any later Awake replaces the stored sprites. Every sprite uses a centred
 * pivot, 200 pixels per unit and a full-rect mesh, and the stretchable ones also get a 12-pixel
 * border.
 */
using UnityEngine;

public class DialogSpriteProvider : MonoBehaviour
{
    [SerializeField]
    private Texture2D itsBaseTexture = null;
    private static Sprite[] itsHelpTabSprite = new Sprite[16];
    private static Sprite[] itsToggleSprite = new Sprite[2];
    private static Sprite[] itsSliderSprite = new Sprite[3];
    private static Sprite[] itsCloseBtnSprite = new Sprite[4];
    private static Sprite[] itsPrefsLabelSprite = new Sprite[2];
    private static Sprite itsTabLineSprite = null;
    private static Sprite itsFrameSprite = null;

    private void Awake()
    {
        Vector2 thePivot = new Vector2(0.5f, 0.5f);
        Vector4 theBorder = new Vector4(12f, 12f, 12f, 12f);
        float thePixelsPerUnit = 200f;
        SpriteMeshType theMeshType = SpriteMeshType.FullRect;

        int i, j;
        for (i=0; i < 4; ++i)
        {
            for (j=0; j < 4; ++j)
            {
                // i is the column and j the row, counted top down because texture rects measure y
                // from the bottom. For example, i = 1 and j = 2 give index 6 with a 96 by 48 rect
                // at (102, 51).
                int index = i * 4 + j;
                Rect theRect = new Rect(2 + i * 100, 151 - j * 50, 96, 48); // 1 + 1 + 96 + 2 + ... + 1 + 1 + 96 + 1
                itsHelpTabSprite[index] = Sprite.Create(itsBaseTexture, theRect, thePivot, thePixelsPerUnit, 0, theMeshType);
            }
        }

        itsToggleSprite[0] = Sprite.Create(itsBaseTexture, new Rect(455, 55, 40, 40), thePivot, thePixelsPerUnit, 0, theMeshType);
        itsToggleSprite[1] = Sprite.Create(itsBaseTexture, new Rect(455, 5, 40, 40), thePivot, thePixelsPerUnit, 0, theMeshType);

        // The border keeps 12-pixel edges fixed when these sprites are stretched as sliced images.
        itsSliderSprite[0] = Sprite.Create(itsBaseTexture, new Rect(401, 201, 48, 48), thePivot, thePixelsPerUnit, 0, theMeshType, theBorder);
        itsSliderSprite[1] = Sprite.Create(itsBaseTexture, new Rect(451, 201, 48, 48), thePivot, thePixelsPerUnit, 0, theMeshType, theBorder);
        itsSliderSprite[2] = Sprite.Create(itsBaseTexture, new Rect(306, 205, 88, 40), thePivot, thePixelsPerUnit, 0, theMeshType);

        for (j=0; j < 4; ++j)
        {
            // The four close-button sprites sit down one column at x 401, with the same 50-pixel
            // row spacing as the tabs.
            Rect theRect = new Rect(401, 151 - j * 50, 48, 48);
            itsCloseBtnSprite[j] = Sprite.Create(itsBaseTexture, theRect, thePivot, thePixelsPerUnit, 0, theMeshType);
        }

        itsPrefsLabelSprite[0] = Sprite.Create(itsBaseTexture, new Rect(  0, 200, 100, 50), thePivot, thePixelsPerUnit, 0, theMeshType);
        itsPrefsLabelSprite[1] = Sprite.Create(itsBaseTexture, new Rect(100, 200, 200, 50), thePivot, thePixelsPerUnit, 0, theMeshType);

        itsTabLineSprite = Sprite.Create(itsBaseTexture, new Rect(451, 151, 48, 48), thePivot, thePixelsPerUnit, 0, theMeshType, theBorder);
        itsFrameSprite = Sprite.Create(itsBaseTexture, new Rect(451, 101, 48, 48), thePivot, thePixelsPerUnit, 0, theMeshType, theBorder);
    }

    public static Sprite[] GetHelpTab()
    {
        // This and the other array getters return the static arrays themselves, so every caller
        // sees the same sprites.
        return itsHelpTabSprite;
    }

    public static Sprite[] GetToggle()
    {
        return itsToggleSprite;
    }

    public static Sprite[] GetSlider()
    {
        return itsSliderSprite;
    }

    public static Sprite[] GetCloseBtn()
    {
        return itsCloseBtnSprite;
    }

    public static Sprite[] GetPrefsLabel()
    {
        return itsPrefsLabelSprite;
    }

    public static Sprite GetTabLine()
    {
        return itsTabLineSprite;
    }

    public static Sprite GetFrame()
    {
        return itsFrameSprite;
    }
}
