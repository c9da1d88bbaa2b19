/*
 * Builds RGBA32 textures whose alpha channel comes from the inverted red channel of a separate
 * mask texture. MakeWhiteTexture pairs the mask with pure white, while ApplyAlpha keeps the base
 * texture's colours. Both read pixels with GetPixels32, so the source textures must be readable.
 * Each call returns a new texture that the caller is left to destroy.
 */
using UnityEngine;

//============================================================
//============================================================
public class AlphaTextureUtil {

    //------------------------------
    //  アルファ用テクスチャから白のテクスチャを生成する
    //------------------------------
    public static Texture2D MakeWhiteTexture(Texture2D theAlphaTexture) {

        Texture2D theWhiteTexture = new Texture2D(theAlphaTexture.width, theAlphaTexture.height, TextureFormat.RGBA32, false);
        Color32[] thePixels = theAlphaTexture.GetPixels32();
        int theLength = thePixels.Length;
        Color32 theColor = new Color32(255, 255, 255, 255);

        for (int i = 0; i < theLength; i++) {

            // Inverted red becomes alpha: red 0 gives an opaque white pixel, red 255 a transparent
            // one, and red 55 gives alpha 200.
            theColor.a = (byte)(255 - thePixels[i].r);
            thePixels[i] = theColor;
        }

        theWhiteTexture.SetPixels32(thePixels);
        theWhiteTexture.Apply();

        return theWhiteTexture;
    }
    //------------------------------
    //  テクスチャをアルファ情報付きで描画する
    //------------------------------
    public static Texture2D ApplyAlpha(Texture2D theBaseTexture, Texture2D theAlphaTexture) {

        Texture2D theReturnTexture = new Texture2D(theBaseTexture.width, theBaseTexture.height, TextureFormat.RGBA32, false);
        Color32[] theDrawPixels = theBaseTexture.GetPixels32();
        Color32[] theAlphaPixels = theAlphaTexture.GetPixels32();
        int theLength = theDrawPixels.Length;

        // Mask and base are matched by array index, so their pixel arrays must be the same length;
        // otherwise the new texture is destroyed and null is returned.
        if (theAlphaPixels.Length == theLength) {

            for (int i = 0; i < theLength; i++) {

                // Only alpha is replaced; the base pixel's RGB stays as read.
                theDrawPixels[i].a = (byte)(255 - theAlphaPixels[i].r);
            }

            theReturnTexture.SetPixels32(theDrawPixels);
            theReturnTexture.Apply();
        }
        else {

            Object.Destroy(theReturnTexture);
            theReturnTexture = null;
        }

        return theReturnTexture;
    }
}
