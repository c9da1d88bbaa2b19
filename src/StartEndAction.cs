/*
 * Shows a start or end banner with its sound, holds it fully opaque for a second, then fades it
 * out and hides the renderer. Start must have run before OpenDisplay, because it fetches the
 * renderer and both sprites.
 */
using UnityEngine;
using System.Collections;

public class StartEndAction : MonoBehaviour
{
    private SpriteRenderer itsRenderer;
    private Color itsColor = Color.white;

    private Sprite[] itsSprite;

    private float itsAlpha = 0.0f;

    //============================================================
    // Start is called before the first frame update
    //============================================================
    private void Start()
    {
        itsRenderer = GetComponent<SpriteRenderer>();
        itsSprite = GameSpriteProvider.GetStartEnd();
    }
    //============================================================
    //============================================================
    public void OpenDisplay(bool theStartFlag) {

        if (theStartFlag) {

            AudioClipPlayer.PlayStart();
            // Index 0 is the start image and index 1 the end image.
            itsRenderer.sprite = itsSprite[0];
        }
        else {

            AudioClipPlayer.PlayEnd();
            itsRenderer.sprite = itsSprite[1];
        }

        itsAlpha = 1.0f;
        itsColor.a = itsAlpha;
        itsRenderer.color = itsColor;
        itsRenderer.enabled = true;

        StartCoroutine(DisplaySequence());
    }
    //============================================================
    //============================================================
    private IEnumerator DisplaySequence() {

        yield return new WaitForSeconds(1.0f);

        while (0.0f < itsAlpha) {

            // Fades at 2 per second, so from alpha 1 the banner is gone about 0.5 s after the
            // one-second hold.
            itsAlpha -= 2.0f * Time.deltaTime;
            itsColor.a = (0.0f < itsAlpha) ? itsAlpha : 0.0f;
            itsRenderer.color = itsColor;

            yield return null;
        }

        // One more frame at alpha 0 before the renderer is turned off.
        yield return null;

        itsRenderer.enabled = false;
    }
}
