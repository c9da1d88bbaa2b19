using UnityEngine;

/// <summary>
/// While active, sends the left button's events to the MouseClickReceiver on the collider under the
/// pointer; the collider nearest the camera wins, so a point that the fader or a guard covers sends
/// nothing.
/// </summary>
public class MouseClickDispatcher : MonoBehaviour {

    [SerializeField]
    private Camera              itsCamera;

    private bool                itsActiveFlag;

    /// <summary>
    /// The receiver that took the press, until the button comes up.
    /// </summary>
    private MouseClickReceiver  itsPressedReceiver;


    //==============================
    // GameObject method
    //==============================
    private void Update() {

        if ( !itsActiveFlag ) {

            return;
        }

        Collider2D          theCollider = Physics2D.OverlapPoint( itsCamera.ScreenToWorldPoint( Input.mousePosition ) );
        MouseClickReceiver  theReceiver = ( theCollider != null ) ? theCollider.GetComponent<MouseClickReceiver>() : null;

        if ( Input.GetMouseButtonDown( 0 ) ) {

            itsPressedReceiver = theReceiver;

            if ( itsPressedReceiver != null ) {

                itsPressedReceiver.SendClick( 0 );
            }
        }

        if ( itsPressedReceiver == null ) {

            return;
        }

        if ( Input.GetMouseButton( 0 ) ) {

            if ( theReceiver == itsPressedReceiver ) {

                itsPressedReceiver.SendHold( 0 );
            }
        }
        else {

            if ( theReceiver == itsPressedReceiver ) {

                itsPressedReceiver.SendRelease( 0 );
            }
            else {

                itsPressedReceiver.SendCancel( 0 );
            }

            itsPressedReceiver = null;
        }
    }

    //==============================
    // public method
    //==============================
    /// <summary>
    /// Turning it off drops a press being held.
    /// </summary>
    public void SetActive( bool theValue ) {

        itsActiveFlag = theValue;

        itsPressedReceiver = null;
    }
}
