using UnityEngine;
using System.Collections;

public class EndingAction : MonoBehaviour {

    private IEnumerator Start() {

        SpriteRenderer      itsRenderer = GetComponent<SpriteRenderer>();

        float       itsStartTime = Time.time;

        float       itsValue = 0f;
        Color       itsColor = Color.white;

        itsColor.a = itsValue;

        // The alpha follows a sine over two seconds: it fades in for one second and out for one,
        // and the object is destroyed once the value turns negative.
        while ( 0f <= itsValue ) {

            yield return null;
            
            itsValue = Mathf.Sin( ( Time.time - itsStartTime ) * 0.5f * Mathf.PI );

            if ( 0f <= itsValue ) {

                itsColor.a = itsValue;
            }
            else {

                itsColor.a = 0f;
            }

            itsRenderer.color = itsColor;
        }

        Destroy( gameObject );
    }
}
