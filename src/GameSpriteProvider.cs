/*
 * Cuts one atlas texture into every sprite the game draws and keeps them in static fields, so
 * other scripts fetch them through static getters without a reference to this component. All
 * slicing happens in Awake; a getter called before that returns null or an array of nulls. Rects
 * are in texture pixels from the bottom-left corner, and every sprite uses a centred pivot, a
 * full-rect mesh and no extrusion. Array getters return the shared arrays themselves, so writing
 * into a returned array changes it for every caller.
 */
using UnityEngine;

public class GameSpriteProvider : MonoBehaviour {

    [SerializeField]
    private Texture2D           itsBaseTexture;
    
    private static Sprite[]     itsArcherSprite = new Sprite[ 4 ];

    /// <summary>
    /// Ten rows of eight frames, one row per target id passed to GetTarget. Each row array is
    /// created in Awake, so rows are null before it runs.
    /// </summary>
    private static Sprite[][]   itsTargetSprite = new Sprite[ 10 ][];

    private static Sprite[]     itsStartEndSprite = new Sprite[ 2 ];

    private static Sprite[]     itsScoreLabelSprite = new Sprite[ 2 ];

    private static Sprite[]     itsScoreDigitSprite = new Sprite[ 12 ];
    
    private static Sprite[]     itsButtonSprite = new Sprite[ 16 ];

    private static Sprite       itsTreeSprite;

    private static Sprite       itsBushSprite;

    private static Sprite       itsFlowerSprite;

    private static Sprite       itsFortSprite;

    private static Sprite       itsGroundSprite;

    private static Sprite       itsArchGuideSprite;

    private static Sprite       itsArchAimSprite;

    private static Sprite       itsPowerMeterSprite;

    private static Sprite       itsPowerPointerSprite;

    private static Sprite       itsPowerSubSprite;

    private static Sprite       itsArrowSprite;
    

    //==============================
    // GameObject method
    //==============================
    private void Awake() {

        // Every Awake overwrites the static entries, so with more than one provider, the last one
        // to wake decides which texture all sprites come from.
        int         theSpriteIndex;
        
        Vector2     thePivot = new Vector2( 0.5f, 0.5f );
        Vector4     theBorder;

        // At 64 pixels per unit, a 48-pixel cell spans 0.75 world units. The arrow alone uses 128,
        // so its 48-pixel width spans 0.375.
        float       thePixelsPerUnit;

        SpriteMeshType       theSpriteMeshType;

        // A twelve-pixel border on each side; only the ground sprite uses it, so it can be drawn
        // sliced at any size.
        theBorder = new Vector4( 12f, 12f, 12f, 12f );

        thePixelsPerUnit = 64f;

        theSpriteMeshType = SpriteMeshType.FullRect;

        //==============================
        // Create Sprite
        //==============================
        itsTreeSprite = Sprite.Create( itsBaseTexture, new Rect( 502f, 52f, 96f, 96f ), thePivot, thePixelsPerUnit, 0, theSpriteMeshType );

        itsBushSprite = Sprite.Create( itsBaseTexture, new Rect( 672f, 184f, 36f, 20f ), thePivot, thePixelsPerUnit, 0, theSpriteMeshType );

        itsFlowerSprite = Sprite.Create( itsBaseTexture, new Rect( 672f, 152f, 36f, 28f ), thePivot, thePixelsPerUnit, 0, theSpriteMeshType );

        itsFortSprite = Sprite.Create( itsBaseTexture, new Rect( 603f, 3f, 144f, 144f ), thePivot, thePixelsPerUnit, 0, theSpriteMeshType );

        itsGroundSprite = Sprite.Create( itsBaseTexture, new Rect( 751f, 1f, 48f, 48f ), thePivot, thePixelsPerUnit, 0, theSpriteMeshType, theBorder );

        // Four 48-pixel cells at a 50-pixel stride: x = 401, 451, 501 and 551, all at y = 1.
        for ( theSpriteIndex = 0; theSpriteIndex < 4; theSpriteIndex++ ) {

            itsArcherSprite[ theSpriteIndex ] = Sprite.Create( itsBaseTexture, new Rect( 401 + theSpriteIndex * 50, 1, 48, 48 ), thePivot, thePixelsPerUnit, 0, theSpriteMeshType );
        }

        itsArchGuideSprite = Sprite.Create( itsBaseTexture, new Rect( 401f, 51f, 98f, 248f ), thePivot, thePixelsPerUnit, 0, theSpriteMeshType );
        
        itsArchAimSprite = Sprite.Create( itsBaseTexture, new Rect( 51f, 501f, 98f, 10f ), thePivot, thePixelsPerUnit, 0, theSpriteMeshType );

        itsPowerMeterSprite = Sprite.Create( itsBaseTexture, new Rect( 502f, 152f, 96f, 96f ), thePivot, thePixelsPerUnit, 0, theSpriteMeshType );

        itsPowerPointerSprite = Sprite.Create( itsBaseTexture, new Rect( 502f, 252f, 96f, 46f ), thePivot, thePixelsPerUnit, 0, theSpriteMeshType );

        itsPowerSubSprite = Sprite.Create( itsBaseTexture, new Rect( 603f, 153f, 64f, 64f ), thePivot, thePixelsPerUnit, 0, theSpriteMeshType );

        itsArrowSprite = Sprite.Create( itsBaseTexture, new Rect( 1f, 501f, 48f, 10f ), thePivot, 128f, 0, theSpriteMeshType );

        // Target cells sit on a 50-pixel grid: target t, frame f starts at (1 + 50f, 1 + 50t), so
        // target 2, frame 5 is at (251, 101). GameTargetMotor shows frame d for facing d and d + 4
        // for the mid-step pose, so frames 0–3 pair with frames 4–7.
        for ( int theTargetIndex = 0; theTargetIndex < 10; theTargetIndex++ ) {

            itsTargetSprite[ theTargetIndex ] = new Sprite[ 8 ];

            for ( theSpriteIndex = 0; theSpriteIndex < 8; theSpriteIndex++ ) {

                itsTargetSprite[ theTargetIndex ][ theSpriteIndex ] = Sprite.Create( itsBaseTexture, new Rect( 1 + theSpriteIndex * 50, 1 + theTargetIndex * 50, 48, 48 ), thePivot, thePixelsPerUnit, 0, theSpriteMeshType );
            }
        }

        itsStartEndSprite[ 0 ] = Sprite.Create( itsBaseTexture, new Rect( 402f, 402f, 296f, 96f ), thePivot, thePixelsPerUnit, 0, theSpriteMeshType );

        itsStartEndSprite[ 1 ] = Sprite.Create( itsBaseTexture, new Rect( 402f, 302f, 296f, 96f ), thePivot, thePixelsPerUnit, 0, theSpriteMeshType );

        itsScoreLabelSprite[ 0 ] = Sprite.Create( itsBaseTexture, new Rect( 702f, 402f, 96f, 36f ), thePivot, thePixelsPerUnit, 0, theSpriteMeshType );

        itsScoreLabelSprite[ 1 ] = Sprite.Create( itsBaseTexture, new Rect( 802f, 402f, 96f, 36f ), thePivot, thePixelsPerUnit, 0, theSpriteMeshType );

        // Twelve 24-by-36 cells at a 25-pixel stride, from x = 701 to x = 976, on one row at y =
        // 452.
        for ( theSpriteIndex = 0; theSpriteIndex < 12; theSpriteIndex++ ) {

            itsScoreDigitSprite[ theSpriteIndex ] = Sprite.Create( itsBaseTexture, new Rect( 701 + theSpriteIndex * 25, 452, 24, 36 ), thePivot, thePixelsPerUnit, 0, theSpriteMeshType );
        }

        // Index = column * 4 + row, and rows move down the texture as row grows. For example,
        // index 6 is column 1, row 2 at (851, 51), and index 3 is column 0, row 3 at (801, 1).
        for ( theSpriteIndex = 0; theSpriteIndex < 4; theSpriteIndex++ ) {

            for ( int theRow = 0; theRow < 4; theRow++ ) {

                int     theIndex = theSpriteIndex * 4 + theRow;

                itsButtonSprite[ theIndex ] = Sprite.Create( itsBaseTexture, new Rect( 801 + theSpriteIndex * 50, 151 - theRow * 50, 48, 48 ), thePivot, thePixelsPerUnit, 0, theSpriteMeshType );
            }
        }

    }
    
    //==============================
    // public method
    //==============================
    public static Sprite GetTree() {

        return itsTreeSprite;
    }

    public static Sprite GetBush() {

        return itsBushSprite;
    }

    public static Sprite GetFlower() {

        return itsFlowerSprite;
    }

    public static Sprite GetFort() {

        return itsFortSprite;
    }

    public static Sprite GetGround() {

        return itsGroundSprite;
    }

    public static Sprite[] GetArcher() {

        return itsArcherSprite;
    }

    public static Sprite GetArchGuide() {

        return itsArchGuideSprite;
    }

    public static Sprite GetArchAim() {

        return itsArchAimSprite;
    }

    public static Sprite GetPowerMeter() {

        return itsPowerMeterSprite;
    }

    public static Sprite GetPowerPointer() {

        return itsPowerPointerSprite;
    }

    public static Sprite GetPowerSub() {

        return itsPowerSubSprite;
    }

    public static Sprite GetArrow() {

        return itsArrowSprite;
    }

    /// <summary>
    /// theIndex must be 0 to 9; other values throw IndexOutOfRangeException.
    /// </summary>
    public static Sprite[] GetTarget( int theIndex ) {

        return itsTargetSprite[ theIndex ];
    }

    public static Sprite[] GetStartEnd() {

        return itsStartEndSprite;
    }

    public static Sprite[] GetScoreLabel() {

        return itsScoreLabelSprite;
    }

    public static Sprite[] GetScoreDigit() {

        return itsScoreDigitSprite;
    }

    public static Sprite[] GetButton() {

        return itsButtonSprite;
    }
}
