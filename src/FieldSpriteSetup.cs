using UnityEngine;

/// <summary>
/// Assigns the shared sprites to named children in Start, after the provider's Awake has built
/// them, then removes itself.
/// </summary>
public class FieldSpriteSetup : MonoBehaviour {

    private void Start() {

        Transform       itsObject;
        
        Sprite          itsSprite;


        itsObject = transform;

        //==============================
        // Field
        //==============================
        itsObject.Find( "AimPlane" ).Find( "SubGuide" ).GetComponent<SpriteRenderer>().sprite = GameSpriteProvider.GetPowerSub();

        itsSprite = GameSpriteProvider.GetTree();
        
        itsObject.Find( "Tree1" ).GetComponent<SpriteRenderer>().sprite = itsSprite;

        itsObject.Find( "Tree2" ).GetComponent<SpriteRenderer>().sprite = itsSprite;

        itsSprite = GameSpriteProvider.GetBush();
        
        itsObject.Find( "Bush1" ).GetComponent<SpriteRenderer>().sprite = itsSprite;

        itsObject.Find( "Bush2" ).GetComponent<SpriteRenderer>().sprite = itsSprite;

        itsObject.Find( "Bush3" ).GetComponent<SpriteRenderer>().sprite = itsSprite;

        itsObject.Find( "Bush4" ).GetComponent<SpriteRenderer>().sprite = itsSprite;

        itsObject.Find( "Bush5" ).GetComponent<SpriteRenderer>().sprite = itsSprite;

        itsObject.Find( "Bush6" ).GetComponent<SpriteRenderer>().sprite = itsSprite;

        itsSprite = GameSpriteProvider.GetFlower();
        
        itsObject.Find( "Flower1" ).GetComponent<SpriteRenderer>().sprite = itsSprite;
        
        itsObject.Find( "Flower2" ).GetComponent<SpriteRenderer>().sprite = itsSprite;
        
        itsObject.Find( "Fort" ).GetComponent<SpriteRenderer>().sprite = GameSpriteProvider.GetFort();

        SpriteRenderer      itsRenderer = itsObject.Find( "Ground" ).GetComponent<SpriteRenderer>();
        itsRenderer.sprite = GameSpriteProvider.GetGround();
        // The ground is drawn 20 units wide using the sprite's border; this needs the renderer to
        // be in sliced or tiled mode.
        itsRenderer.size = new Vector2( 20f, 1f );

        Destroy( this );
    }
}
