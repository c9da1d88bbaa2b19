/*
 * Fades this object's sprite in and then out once, then destroys the whole object.
 */
using UnityEngine;
using System.Collections;

public class EndingAction : MonoBehaviour {

    private IEnumerator Start() {

        SpriteRenderer      theRenderer = GetComponent<SpriteRenderer>();

        float       theStartTime = Time.time;

        float       theValue = 0f;
        Color       theColor = Color.white;

        theColor.a = theValue;

        while ( 0f <= theValue ) {

            yield return null;
            
            // Alpha follows sin(t·π/2): 0 at the start, 1 after 1 s, back to 0 at 2 s. Past 2 s
            // the value turns negative, alpha is held at 0 and the loop ends.
            theValue = Mathf.Sin( ( Time.time - theStartTime ) * 0.5f * Mathf.PI );

            if ( 0f <= theValue ) {

                theColor.a = theValue;
            }
            else {

                theColor.a = 0f;
            }

            theRenderer.color = theColor;
        }

        Destroy( gameObject );
    }
}
