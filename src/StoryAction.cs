/*
 * Fades in a white image whose shape comes from itsAlphaTexture, and on close fades it out and
 * destroys the object. OpenStory builds a new texture and sprite each time and keeps references,
 * so ReleaseSprite can destroy them on the next open or when the object goes away. CloseStory
 * stops any running open sequence first, so the two fades do not compete over the colour.
 */
using UnityEngine;
using System.Collections;

public class StoryAction : MonoBehaviour
{
    public Texture2D itsAlphaTexture;
    private SpriteRenderer itsRenderer;
    private Texture2D itsTexture;
    private Sprite itsSprite;

    private void Awake() {

        itsRenderer = GetComponent<SpriteRenderer>();
    }
    //============================================================
    //============================================================
    public void OpenStory() {

        StartCoroutine(OpenSequence());
    }
    //============================================================
    //============================================================
    private IEnumerator OpenSequence() {

        // Built before the release call, so the fresh texture is not the one destroyed;
        // itsAlphaTexture must be readable.
        Texture2D theTexture = AlphaTextureUtil.MakeWhiteTexture(itsAlphaTexture);
        // The texture and sprite of an earlier open are released; the last ones go with the object.
        ReleaseSprite();
        itsTexture = theTexture;
        Vector2 thePivot = new Vector2(0.5f, 0.5f);
        float theScale = 64.0f;
        SpriteMeshType theType = SpriteMeshType.FullRect;
        Color theColor = itsRenderer.color;
        // The fade starts from the renderer's existing alpha, so a renderer already at 1 shows the
        // image at once.
        float theAlpha = theColor.a;

        yield return new WaitForSeconds(0.5f);

        // Takes a 1024×256 region from the bottom-left, so the mask must be at least that size; 64
        // pixels per unit.
        itsRenderer.sprite = itsSprite = Sprite.Create(theTexture, new Rect(0, 0, 1024, 256), thePivot, theScale, 0, theType);

        theColor.a = theAlpha;
        itsRenderer.color = theColor;
        itsRenderer.enabled = true;

        while (theAlpha < 1.0f) {

            // 0.5 per second, so from 0 the image reaches full opacity in 2 s.
            theAlpha += 0.5f * Time.deltaTime;

            if (theAlpha < 1.0f) {
                theColor.a = theAlpha;
            }
            else {
                theColor.a = 1.0f;
            }

            itsRenderer.color = theColor;
            
            yield return null;
        }
    }
    //============================================================
    //============================================================
    public void CloseStory() {

        StopAllCoroutines();

        StartCoroutine(CloseSequence());
    }
    //============================================================
    //============================================================
    private IEnumerator CloseSequence() {

        Color theColor = itsRenderer.color;
        float theAlpha = theColor.a;

        // Fades from whatever alpha the open sequence reached, at the same 0.5 per second.
        while (0.0f < theAlpha) {

            theAlpha -= 0.5f * Time.deltaTime;

            if (0.0f < theAlpha) {
                theColor.a = theAlpha;
            }
            else {
                theColor.a = 0.0f;
            }

            itsRenderer.color = theColor;

            yield return null;
        }

        // Destroying the object triggers OnDestroy, which frees the last sprite and texture.
        Destroy(gameObject);
    }
    //============================================================
    //============================================================
    private void OnDestroy() {

        ReleaseSprite();
    }

    private void ReleaseSprite() {

        if (itsSprite) { Destroy(itsSprite); }
        if (itsTexture) { Destroy(itsTexture); }
    }
}
