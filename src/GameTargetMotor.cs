/*
 * Drives one target sprite: it places the target, walks it one stride in a direction with a
 * two-frame step, moves it briefly up or sideways and back, and reports through callbacks. Setup
 * supplies the sprite row and four delegates. StartTurn, GoAway and ArrowHit simply forward to
 * those delegates, and each motion coroutine calls the move-step delegate when it finishes, so the
 * controlling code decides what happens next. SetPosition marks the target active, and Reset
 * returns it to its Awake position and marks it inactive.
 */
using UnityEngine;
using System.Collections;

public class GameTargetMotor : MonoBehaviour {

    private Transform           itsTransform;
    private SpriteRenderer      itsRenderer;
    private ScoreManager        itsScoreManager;

    /// <summary>
    /// Eight sprites for this target's id, indexed by facing plus 4 for the mid-step frame. Facing
    /// must stay 0–3 so that facing + 4 stays inside the array.
    /// </summary>
    private Sprite[]            itsSprite;

    private Vector3             itsStandbyPosition;
    /// <summary>
    /// The working position that every motion changes and writes to the transform, so overlapping
    /// motions share it; z keeps the value recorded in Awake.
    /// </summary>
    private Vector3             itsCurrentPosition;

    private int                 itsFaceDirection;

    private int                 itsMoveDirection;

    private float               itsMoveSpeed;

    private float               itsMoveTime;

    private float               itsStepTime;
    
    private bool                itsBreakFlag;
    
    private bool                itsActiveFlag;

    private System.Action       itsStartTurnSignal;

    private System.Action       itsGoAwaySignal;

    private System.Action       itsMoveStepSignal;

    private System.Action<float>  itsArrowHitSignal;


    //==============================
    // GameObject method
    //==============================
    private void Awake() {

        //==============================
        // GetComponent
        //==============================
        itsTransform = transform;

        //==============================
        // Init
        //==============================
        itsStandbyPosition = itsTransform.localPosition;
        itsCurrentPosition = itsStandbyPosition;
        
        itsFaceDirection = 0;
    }

    /// <summary>
    /// The ScoreManager is taken from the hierarchy root, so it must sit on the root object.
    /// </summary>
    private void Start() {

        //==============================
        // GetComponent
        //==============================
        itsScoreManager = itsTransform.root.GetComponent<ScoreManager>();
    }

    //==============================
    // public method
    //==============================
    public void Setup( int theId, System.Action theStartTurnSignal, System.Action theGoAwaySignal, System.Action theMoveStepSignal, System.Action<float> theArrowHitSignal ) {

        //==============================
        // Init
        //==============================
        itsSprite = GameSpriteProvider.GetTarget( theId );
        
        // Setup must run before SetPosition, SetDirection or StartMove, which index itsSprite and
        // use itsRenderer; theId picks the sprite row, 0–9.
        itsStartTurnSignal = theStartTurnSignal;
        itsGoAwaySignal = theGoAwaySignal;
        itsMoveStepSignal = theMoveStepSignal;
        itsArrowHitSignal = theArrowHitSignal;

        //==============================
        // GetComponent
        //==============================
        itsRenderer = GetComponent<SpriteRenderer>();

        itsRenderer.sprite = itsSprite[ itsFaceDirection ];
    }

    public void SetPosition( Vector2 thePosition, int theDirection ) {

        //==============================
        // Init
        //==============================
        itsFaceDirection = theDirection;
        
        //==============================
        // Setup
        //==============================
        itsRenderer.sprite = itsSprite[ itsFaceDirection ];
        
        itsCurrentPosition.x = thePosition.x;
        itsCurrentPosition.y = thePosition.y;

        itsTransform.localPosition = itsCurrentPosition;

        itsActiveFlag = true;
    }

    public void SetDirection( int theDirection ) {

        //==============================
        // Init
        //==============================
        itsFaceDirection = theDirection;

        //==============================
        // Setup
        //==============================
        itsRenderer.sprite = itsSprite[ itsFaceDirection ];
    }

    public void Reset() {

        //==============================
        // Init
        //==============================
        itsCurrentPosition = itsStandbyPosition;
        
        itsTransform.localPosition = itsCurrentPosition;
        
        itsActiveFlag = false;
    }

    public void StartMove( int theDirection, float theSpeed, float theStride ) {

        //==============================
        // Setup
        //==============================
        itsMoveDirection = theDirection;
        
        itsMoveSpeed = theSpeed;
        // Each move covers theStride in two halves. For example, stride 1 at speed 2 gives 0.5 s,
        // or 0.25 s per half.
        itsMoveTime = theStride / theSpeed;
        
        itsBreakFlag = false;
        
        StartCoroutine( "MoveSequence" );
    }

    private IEnumerator MoveSequence() {
        
        itsRenderer.sprite = itsSprite[ itsFaceDirection ];
        
        itsStepTime = Time.time + ( itsBreakFlag ? 0.1f : itsMoveTime * 0.5f );        
        
        yield return MoveStep();

        itsRenderer.sprite = itsSprite[ itsFaceDirection + 4 ];
        
        itsStepTime = Time.time + ( itsBreakFlag ? 0.1f : itsMoveTime * 0.5f );
        
        yield return MoveStep();

        itsRenderer.sprite = itsSprite[ itsFaceDirection ];

        itsMoveStepSignal();
    }

    private IEnumerator MoveStep() {

        // Each frame yields first, then moves speed × deltaTime along itsMoveDirection: 0 lowers
        // y, 1 raises y, 2 lowers x and 3 raises x. Any other value leaves the position unchanged.
        // The time test runs before the last move, so a half step may run one frame past
        // itsStepTime.
        while ( Time.time < itsStepTime ) {

            yield return null;

            switch ( itsMoveDirection ) {
            case 0:
                itsCurrentPosition.y -= itsMoveSpeed * Time.deltaTime;
                break;
            case 1:
                itsCurrentPosition.y += itsMoveSpeed * Time.deltaTime;
                break;
            case 2:
                itsCurrentPosition.x -= itsMoveSpeed * Time.deltaTime;
                break;
            case 3:
                itsCurrentPosition.x += itsMoveSpeed * Time.deltaTime;
                break;
            }

            itsTransform.localPosition = itsCurrentPosition;
        }
    }

    public void BreakMove() {

        //==============================
        // Setup
        //==============================
        itsBreakFlag = true;

        // Min keeps an end time that is already earlier; otherwise the current half step ends
        // within 0.05 s. The flag shortens the following half, if any, to 0.1 s.
        itsStepTime = Mathf.Min( itsStepTime, Time.time + 0.05f );
    }

    public void StartJump() {
        
        StartCoroutine( "JumpSequence" );
    }

    private IEnumerator JumpSequence() {

        // Upward speed 1 with a deceleration of 10 per second squared peaks after 0.1 s at about
        // 0.05 units, and drops below the start after about 0.2 s.
        float   theJumpPositionY = itsCurrentPosition.y;

        float   theJumpSpeedY = 1f;
        float   theJumpAccelY = 10f;

        yield return null;

        // On the first pass y is unchanged, so the loop always runs at least once; afterwards y is
        // snapped back to the start to remove the last frame's overshoot.
        while ( theJumpPositionY <= itsCurrentPosition.y ) {

            //==============================
            // Jump
            //==============================
            itsCurrentPosition.y += theJumpSpeedY * Time.deltaTime;

            itsTransform.localPosition = itsCurrentPosition;
            
            theJumpSpeedY -= theJumpAccelY * Time.deltaTime;

            yield return null;
        }

        itsCurrentPosition.y = theJumpPositionY;
        itsTransform.localPosition = itsCurrentPosition;
                
        yield return null;

        itsMoveStepSignal();
    }

    public void StartKick() {
        
        StartCoroutine( "KickSequence" );
    }

    private IEnumerator KickSequence() {

        float   theKickPositionX = itsCurrentPosition.x;

        // The same curve sideways: speed 3 and deceleration 30 go out about 0.15 units in 0.1 s
        // and return after about 0.2 s.
        float   theKickSpeedX = 3f;
        float   theKickAccelX = 30f;

        yield return null;

        while ( theKickPositionX <= itsCurrentPosition.x ) {

            //==============================
            // Kick
            //==============================
            itsCurrentPosition.x += theKickSpeedX * Time.deltaTime;

            itsTransform.localPosition = itsCurrentPosition;
            
            theKickSpeedX -= theKickAccelX * Time.deltaTime;

            yield return null;
        }

        itsCurrentPosition.x = theKickPositionX;
        itsTransform.localPosition = itsCurrentPosition;
        
        yield return null;

        itsMoveStepSignal();
    }

    public void StartTurn() {

        //==============================
        // ReturnAction
        //==============================
        itsStartTurnSignal();
    }

    public void GoAway() {

        //==============================
        // ReturnAction
        //==============================
        itsGoAwaySignal();
    }

    public void ArrowHit( float theDistance ) {

        //==============================
        // ReturnAction
        //==============================
        itsArrowHitSignal( theDistance );
    }

    public bool RefActive() {

        return itsActiveFlag;
    }

    /// <summary>
    /// Positive values raise the score, while zero or negative ones add to the penalty in
    /// ScoreManager.
    /// </summary>
    public void AddScore( int theScore ) {

        itsScoreManager.AddScore( theScore );
    }
}
