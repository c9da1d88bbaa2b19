/*
 * Gives this object's named children the sprites built by GameSpriteProvider, then removes itself.
 * It runs in Start, so for objects loaded with the scene the provider's Awake has already filled
 * its static sprites. Children of the same kind share one Sprite instance.
 */
using UnityEngine;

public class FieldSpriteSetup : MonoBehaviour {

    private void Start() {

        Transform       theObject;
        
        Sprite          theSprite;


        theObject = transform;

        //==============================
        // Field
        //==============================
        theObject.Find( "AimPlane" ).Find( "SubGuide" ).GetComponent<SpriteRenderer>().sprite = GameSpriteProvider.GetPowerSub();

        theSprite = GameSpriteProvider.GetTree();
        
        theObject.Find( "Tree1" ).GetComponent<SpriteRenderer>().sprite = theSprite;

        theObject.Find( "Tree2" ).GetComponent<SpriteRenderer>().sprite = theSprite;

        theSprite = GameSpriteProvider.GetBush();
        
        theObject.Find( "Bush1" ).GetComponent<SpriteRenderer>().sprite = theSprite;

        theObject.Find( "Bush2" ).GetComponent<SpriteRenderer>().sprite = theSprite;

        theObject.Find( "Bush3" ).GetComponent<SpriteRenderer>().sprite = theSprite;

        theObject.Find( "Bush4" ).GetComponent<SpriteRenderer>().sprite = theSprite;

        theObject.Find( "Bush5" ).GetComponent<SpriteRenderer>().sprite = theSprite;

        theObject.Find( "Bush6" ).GetComponent<SpriteRenderer>().sprite = theSprite;

        theSprite = GameSpriteProvider.GetFlower();
        
        theObject.Find( "Flower1" ).GetComponent<SpriteRenderer>().sprite = theSprite;
        
        theObject.Find( "Flower2" ).GetComponent<SpriteRenderer>().sprite = theSprite;
        
        theObject.Find( "Fort" ).GetComponent<SpriteRenderer>().sprite = GameSpriteProvider.GetFort();

        SpriteRenderer      theRenderer = theObject.Find( "Ground" ).GetComponent<SpriteRenderer>();
        theRenderer.sprite = GameSpriteProvider.GetGround();
        // Size only takes effect when the renderer's draw mode is sliced or tiled. The ground
        // sprite's 12-pixel border lets it stretch to 20 by 1 units without stretching its edges.
        theRenderer.size = new Vector2( 20f, 1f );

        // Only this component is destroyed; the children keep the sprites assigned above.
        Destroy( this );
    }
}
