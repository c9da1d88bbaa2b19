/*
 * Turns the mouse position into an aim angle and button events. Each Update moves the SubGuide
 * child under the mouse and derives an angle in this object's local space. It also tracks whether
 * aiming is valid and switches the MouseClickReceiver's target type whenever that changes. Clicks
 * are forwarded at once as true, while the held state is rebuilt from hold callbacks and reported
 * as false one Update after they stop.
 */
using UnityEngine;

public class MouseTracker : MonoBehaviour {

    private readonly float      itsRad2Deg = Mathf.Rad2Deg;

    [SerializeField]
    private Camera              itsCamera;

    private Transform           itsTransform;
    private Transform           itsSubGuide;

    private MouseClickReceiver  itsReceiver;

    private Vector3             itsSubGuidePosition;

    private bool                itsActiveFlag;
    private bool                itsAimFlag;

    private bool                itsMouseFlag;
    private bool                itsHoldFlag;

    private System.Action<float>    itsAngleSignal;
    private System.Action<bool>     itsButtonSignal;


    //==============================
    // GameObject method
    //==============================
    private void Start() {

        //==============================
        // GetComponent
        //==============================
        itsTransform = transform;
        
        itsSubGuide = itsTransform.Find( "SubGuide" );

        //==============================
        // Init
        //==============================
        itsSubGuidePosition = itsSubGuide.localPosition;


        //==============================
        // GetComponent
        //==============================
        itsReceiver = GetComponent<MouseClickReceiver>();
        
        //==============================
        // Init
        //==============================
        itsReceiver.SetDelegate( MouseClicked, null, null, MouseHold );
    }

    private void Update() {

        //==============================
        // GetLocalMousePosition
        //==============================
        Vector3     theMousePosition = itsTransform.InverseTransformPoint( itsCamera.ScreenToWorldPoint( Input.mousePosition ) );

        //==============================
        // Setup
        //==============================
        itsSubGuidePosition.x = theMousePosition.x - 0.0078125f;
        itsSubGuidePosition.y = theMousePosition.y - 0.0078125f;

        itsSubGuide.localPosition = itsSubGuidePosition;

        //==============================
        // calc angle
        //==============================
        float       theAngle;

        // Points to the right of x = -0.5 or below y = -2.6 get -100 as the invalid marker.
        if ( -0.5f < theMousePosition.x || theMousePosition.y < -2.6f ) {

            theAngle = -100f;
        }
        else {

            // Because x is negative here, -y/x has the sign of y, so points above the origin give
            // positive angles: (-2, 1) gives about 26.6° and (-1, 1) gives 45°.
            theAngle = Mathf.Atan( -1f * theMousePosition.y / theMousePosition.x ) * itsRad2Deg;

            // Angles just outside the usable range are clamped, so 62° becomes 60 and -33° becomes
            // -30; anything beyond (-35, 65) is invalid.
            if ( -35f < theAngle && theAngle < 65f ) {

                theAngle = Mathf.Clamp( theAngle, -30f, 60f );
            }
            else {

                theAngle = -100f;
            }
        }
        
        if ( itsAimFlag ) {

            //==============================
            // invalid check
            //==============================
            if ( theAngle < -50f ) {

                itsReceiver.SetTargetType( 2 );
                
                itsAimFlag = false;
            }

            // The angle is sent on every frame while aiming, including once with -100 on the frame
            // aiming stops. While not aiming, nothing is sent until a valid angle returns.
            itsAngleSignal( theAngle );
        }
        else {

            if ( -50f < theAngle ) {

                // Target type 1 needs both an active tracker and a valid aim; SetActive applies
                // the same rule.
                itsReceiver.SetTargetType( itsActiveFlag ? 1 : 2 );

                itsAimFlag = true;

                itsAngleSignal( theAngle );
            }
        }

        //==============================
        // check mouse state
        //==============================
        if ( itsHoldFlag ) {

            // A hold reported since the last Update marks the button as down and is then consumed,
            // so holds must keep arriving before every Update to keep it down.
            if ( !itsMouseFlag ) {

                itsMouseFlag = true;
            }
            
            itsHoldFlag = false;
        }
        else {

            //==============================
            // check mouse state
            //==============================
            if ( itsMouseFlag ) {

                // No hold arrived since the previous Update, so the press counts as released and
                // false is sent once.
                itsMouseFlag = false;

                //==============================
                // StartAction
                //==============================
                itsButtonSignal( false );
            }
        }
    }

    //==============================
    // public method
    //==============================
    public void SetActive( bool theValue ) {

        //==============================
        // Setup
        //==============================
        itsActiveFlag = theValue;

        itsReceiver.SetTargetType( ( itsActiveFlag && itsAimFlag ) ? 1 : 2 );
    }

    public void SetDelegate( System.Action<float> theAngleSignal, System.Action<bool> theButtonSignal ) {

        //==============================
        // Init
        //==============================
        itsAngleSignal = theAngleSignal;
        // Both delegates are called without null checks, so they must be set before the first
        // valid angle or click.
        itsButtonSignal = theButtonSignal;
    }
    
    //==============================
    // private method
    //==============================
    private void MouseClicked( int theButton ) {

        //==============================
        // StartAction
        //==============================
        itsButtonSignal( true );
    }

    private void MouseHold( int theButton ) {

        itsHoldFlag = true;
    }
}
