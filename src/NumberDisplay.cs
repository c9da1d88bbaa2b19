using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a number right-aligned on its child digit Images, one a place; the places left of the
/// number are hidden.
/// </summary>
public class NumberDisplay : MonoBehaviour {

    private Sprite[]        itsDigitSprite;


    //==============================
    // public method
    //==============================
    /// <summary>
    /// Keeps the twelve sprites, of which 0 to 9 are the digits.
    /// </summary>
    public void SetDigitSprites( Sprite[] theSprite ) {

        itsDigitSprite = theSprite;
    }

    public void SetValue( int theValue ) {

        Image[]     theDigit = GetComponentsInChildren<Image>( true );
        int         theRest = theValue;

        // The rightmost child takes the ones; 0 shows as a single 0.
        for ( int i = theDigit.Length - 1; 0 <= i; i-- ) {

            bool    theShown = ( 0 < theRest ) || ( i == theDigit.Length - 1 );

            if ( theShown ) {

                theDigit[ i ].sprite = itsDigitSprite[ theRest % 10 ];
            }
            theDigit[ i ].enabled = theShown;

            theRest /= 10;
        }
    }

    public void ResetValue() {

        foreach ( Image theDigit in GetComponentsInChildren<Image>( true ) ) {

            theDigit.enabled = false;
        }
    }
}
