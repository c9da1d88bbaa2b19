using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the looping clip of the AudioSource beside it, fading its volume in and out.
/// </summary>
public class LoopAudio : MonoBehaviour {

    private AudioSource     itsAudio;


    //==============================
    // GameObject method
    //==============================
    private void Awake() {

        itsAudio = GetComponent<AudioSource>();
    }

    //==============================
    // public method
    //==============================
    /// <summary>
    /// Starts the clip and raises its volume from 0 to full over theFadeTime seconds.
    /// </summary>
    public void PlayAudio( float theFadeTime ) {

        StopAllCoroutines();

        itsAudio.volume = 0f;
        itsAudio.Play();

        StartCoroutine( FadeSequence( 1f, theFadeTime, false ) );
    }

    /// <summary>
    /// Lowers the volume to 0 over theFadeTime seconds, then stops the clip.
    /// </summary>
    public void StopAudio( float theFadeTime ) {

        StopAllCoroutines();

        StartCoroutine( FadeSequence( 0f, theFadeTime, true ) );
    }

    //==============================
    // private method
    //==============================
    private IEnumerator FadeSequence( float theTarget, float theFadeTime, bool theStopFlag ) {

        float       theStart = itsAudio.volume;
        float       theRate = 0f;

        while ( theRate < 1f ) {

            yield return null;

            theRate += Time.deltaTime / Mathf.Max( theFadeTime, Time.deltaTime );

            itsAudio.volume = theStart + ( theTarget - theStart ) * Mathf.Min( theRate, 1f );
        }

        if ( theStopFlag ) {

            itsAudio.Stop();
        }
    }
}
