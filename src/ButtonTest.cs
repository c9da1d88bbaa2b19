/*
 * Shows the application version on the button's child Text and, when ButtonAction is called,
 * blinks that text off and on for about two seconds. A flag set in ButtonAction and cleared when
 * the blink ends stops a second call from starting an overlapping blink.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ButtonTest : MonoBehaviour {
    
    public Button       itsTestButton;

    private string      itsVersionString;

    private bool        itsActiveFlag;

        
    //==============================
    // GameObject method
    //==============================
    private void Awake() {

        itsVersionString = Application.version;
        
        itsTestButton.transform.Find( "Text" ).GetComponent<Text>().text = itsVersionString;
    }


    //==============================
    // public method
    //==============================
    public void ButtonAction() {

        // Calls made while a blink is running are ignored, so two coroutines never fight over the
        // label.
        if ( !itsActiveFlag ) {

            itsActiveFlag = true;

            StartCoroutine( BlinkSequence() );
        }
    }

    private IEnumerator BlinkSequence()    {
        
        // Eight cycles of 0.125 s blank plus 0.125 s shown take about 2 s and leave the version
        // visible at the end.
        for ( int theIndex = 0; theIndex < 8; theIndex++ ) {

            yield return new WaitForSeconds( 0.125f );

            itsTestButton.transform.Find( "Text" ).GetComponent<Text>().text = "";

            yield return new WaitForSeconds( 0.125f );

            itsTestButton.transform.Find( "Text" ).GetComponent<Text>().text = itsVersionString;
        }

        itsActiveFlag = false;
    }
}
