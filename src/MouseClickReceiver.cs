using UnityEngine;

/// <summary>
/// Takes the mouse events that MouseClickDispatcher sends to this object's collider and hands them
/// to the delegates; each delegate is given the mouse button and may be null.
/// </summary>
public class MouseClickReceiver : MonoBehaviour {

    private System.Action<int>  itsClickSignal;
    private System.Action<int>  itsReleaseSignal;
    private System.Action<int>  itsCancelSignal;
    private System.Action<int>  itsHoldSignal;

    /// <summary>
    /// 1 while the tracker is active and aiming, 2 otherwise.
    /// </summary>
    private int                 itsTargetType;


    //==============================
    // public method
    //==============================
    /// <summary>
    /// Click: the button went down over the receiver. Release: it came up over it. Cancel: it came
    /// up elsewhere. Hold: every frame that it stays down over it.
    /// </summary>
    public void SetDelegate( System.Action<int> theClickSignal, System.Action<int> theReleaseSignal, System.Action<int> theCancelSignal, System.Action<int> theHoldSignal ) {

        itsClickSignal = theClickSignal;
        itsReleaseSignal = theReleaseSignal;
        itsCancelSignal = theCancelSignal;
        itsHoldSignal = theHoldSignal;
    }

    public void SetTargetType( int theType ) {

        itsTargetType = theType;
    }

    public void SendClick( int theButton ) {

        itsClickSignal?.Invoke( theButton );
    }

    public void SendRelease( int theButton ) {

        itsReleaseSignal?.Invoke( theButton );
    }

    public void SendCancel( int theButton ) {

        itsCancelSignal?.Invoke( theButton );
    }

    public void SendHold( int theButton ) {

        itsHoldSignal?.Invoke( theButton );
    }
}
