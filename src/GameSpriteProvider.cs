using UnityEngine;

/// <summary>
/// Cuts every sprite from one texture sheet in Awake and keeps them in static fields; the getters
/// return null until an instance has woken.
/// </summary>
public class GameSpriteProvider : MonoBehaviour {

    [SerializeField]
    private Texture2D           itsBaseTexture;
    
    /// <summary>
    /// The static arrays are shared, so a second instance's Awake replaces their contents.
    /// </summary>
    private static Sprite[]     itsArcherSprite = new Sprite[ 4 ];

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

        int         itsSpriteIndex;
        
        Vector2     itsPivot2 = new Vector2( 0.5f, 0.5f );
        Vector4     itsBorder;

        float       itsPixelsPerUnit;

        SpriteMeshType       itsSpriteMeshType;

        itsBorder = new Vector4( 12f, 12f, 12f, 12f );

        itsPixelsPerUnit = 64f;

        itsSpriteMeshType = SpriteMeshType.FullRect;

        //==============================
        // Create Sprite
        //==============================
        itsTreeSprite = Sprite.Create( itsBaseTexture, new Rect( 502f, 52f, 96f, 96f ), itsPivot2, itsPixelsPerUnit, 0, itsSpriteMeshType );

        itsBushSprite = Sprite.Create( itsBaseTexture, new Rect( 672f, 184f, 36f, 20f ), itsPivot2, itsPixelsPerUnit, 0, itsSpriteMeshType );

        itsFlowerSprite = Sprite.Create( itsBaseTexture, new Rect( 672f, 152f, 36f, 28f ), itsPivot2, itsPixelsPerUnit, 0, itsSpriteMeshType );

        itsFortSprite = Sprite.Create( itsBaseTexture, new Rect( 603f, 3f, 144f, 144f ), itsPivot2, itsPixelsPerUnit, 0, itsSpriteMeshType );

        // Only the ground gets a 12 pixel border on each side, so it can be drawn tiled or sliced
        // at any width (see FieldSpriteSetup).
        itsGroundSprite = Sprite.Create( itsBaseTexture, new Rect( 751f, 1f, 48f, 48f ), itsPivot2, itsPixelsPerUnit, 0, itsSpriteMeshType, itsBorder );

        for ( itsSpriteIndex = 0; itsSpriteIndex < 4; itsSpriteIndex++ ) {

            // Frames sit 50 pixels apart, 48 wide plus a 2 pixel gap: frame 2 starts at x = 401 +
            // 100 = 501.
            itsArcherSprite[ itsSpriteIndex ] = Sprite.Create( itsBaseTexture, new Rect( 401 + itsSpriteIndex * 50, 1, 48, 48 ), itsPivot2, itsPixelsPerUnit, 0, itsSpriteMeshType );
        }

        itsArchGuideSprite = Sprite.Create( itsBaseTexture, new Rect( 401f, 51f, 98f, 248f ), itsPivot2, itsPixelsPerUnit, 0, itsSpriteMeshType );
        
        itsArchAimSprite = Sprite.Create( itsBaseTexture, new Rect( 51f, 501f, 98f, 10f ), itsPivot2, itsPixelsPerUnit, 0, itsSpriteMeshType );

        itsPowerMeterSprite = Sprite.Create( itsBaseTexture, new Rect( 502f, 152f, 96f, 96f ), itsPivot2, itsPixelsPerUnit, 0, itsSpriteMeshType );

        itsPowerPointerSprite = Sprite.Create( itsBaseTexture, new Rect( 502f, 252f, 96f, 46f ), itsPivot2, itsPixelsPerUnit, 0, itsSpriteMeshType );

        itsPowerSubSprite = Sprite.Create( itsBaseTexture, new Rect( 603f, 153f, 64f, 64f ), itsPivot2, itsPixelsPerUnit, 0, itsSpriteMeshType );

        // 128 pixels per unit instead of 64, so the arrow is drawn at half the size of the other
        // sprites.
        itsArrowSprite = Sprite.Create( itsBaseTexture, new Rect( 1f, 501f, 48f, 10f ), itsPivot2, 128f, 0, itsSpriteMeshType );

        for ( int itsTargetIndex = 0; itsTargetIndex < 10; itsTargetIndex++ ) {

            // Each target has 8 frames in a row, with rows 50 pixels apart; target 3 frame 5 is at
            // (251, 151).
            itsTargetSprite[ itsTargetIndex ] = new Sprite[ 8 ];

            for ( itsSpriteIndex = 0; itsSpriteIndex < 8; itsSpriteIndex++ ) {

                itsTargetSprite[ itsTargetIndex ][ itsSpriteIndex ] = Sprite.Create( itsBaseTexture, new Rect( 1 + itsSpriteIndex * 50, 1 + itsTargetIndex * 50, 48, 48 ), itsPivot2, itsPixelsPerUnit, 0, itsSpriteMeshType );
            }
        }

        itsStartEndSprite[ 0 ] = Sprite.Create( itsBaseTexture, new Rect( 402f, 402f, 296f, 96f ), itsPivot2, itsPixelsPerUnit, 0, itsSpriteMeshType );

        itsStartEndSprite[ 1 ] = Sprite.Create( itsBaseTexture, new Rect( 402f, 302f, 296f, 96f ), itsPivot2, itsPixelsPerUnit, 0, itsSpriteMeshType );

        itsScoreLabelSprite[ 0 ] = Sprite.Create( itsBaseTexture, new Rect( 702f, 402f, 96f, 36f ), itsPivot2, itsPixelsPerUnit, 0, itsSpriteMeshType );

        itsScoreLabelSprite[ 1 ] = Sprite.Create( itsBaseTexture, new Rect( 802f, 402f, 96f, 36f ), itsPivot2, itsPixelsPerUnit, 0, itsSpriteMeshType );

        for ( itsSpriteIndex = 0; itsSpriteIndex < 12; itsSpriteIndex++ ) {

            // Twelve cells 25 pixels apart, 24 wide: cell 11 starts at x = 701 + 275 = 976.
            itsScoreDigitSprite[ itsSpriteIndex ] = Sprite.Create( itsBaseTexture, new Rect( 701 + itsSpriteIndex * 25, 452, 24, 36 ), itsPivot2, itsPixelsPerUnit, 0, itsSpriteMeshType );
        }

        for ( itsSpriteIndex = 0; itsSpriteIndex < 4; itsSpriteIndex++ ) {

            for ( int itsTargetIndex = 0; itsTargetIndex < 4; itsTargetIndex++ ) {

                int     itsIndex = itsSpriteIndex * 4 + itsTargetIndex;

                // The index is column * 4 + row, and rows run up the sheet from y = 151 down to 1.
                itsButtonSprite[ itsIndex ] = Sprite.Create( itsBaseTexture, new Rect( 801 + itsSpriteIndex * 50, 151 - itsTargetIndex * 50, 48, 48 ), itsPivot2, itsPixelsPerUnit, 0, itsSpriteMeshType );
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
    /// No range check: theIndex must be 0 to 9.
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
