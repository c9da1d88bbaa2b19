/*
 * Fades the title sprite from opaque white to transparent in about 0.5 s, calls the given
 * callback, waits one frame and then destroys the title object.
 */
using UnityEngine;
using System.Collections;

public class TitleAction : MonoBehaviour {

    private System.Action itsCloseSignal;

    //============================================================
    //============================================================
    public void CloseTitle(System.Action theCloseSignal) {

        itsCloseSignal = theCloseSignal;

        StartCoroutine(CloseSequence());
    }
    //============================================================
    //============================================================
    private IEnumerator CloseSequence() {

        SpriteRenderer theRenderer = GetComponent<SpriteRenderer>();
        float theAlpha = 1.0f;
        // White is forced each frame, so any tint on the renderer is replaced.
        Color theColor = Color.white;

        while (0.0f < theAlpha) {

            theAlpha -= 2.0f * Time.deltaTime;

            if (0.0f < theAlpha) {
                theColor.a = theAlpha;
            }
            else {
                theColor.a = 0.0f;
            }

            theRenderer.color = theColor;

            yield return null;
        }

        // The callback runs while the object still exists; destruction follows a frame later.
        itsCloseSignal.Invoke();

        yield return null;

        Destroy(gameObject);
    }
}
