/*
 * Runs one scripted round. After StartGame, a single coroutine shows the opening display, enables
 * the flower object and plays a fixed list of stages separated by waits. It then cleans up, shows
 * the closing display and calls the delegate given to SetDelegate. Each stage starts targets from
 * itsTarget through StartTurn, and most stages then wait until those targets report inactive
 * through RefActive. Slots 7, 8 and 9 are started without a wait and are only waited on in
 * CleanUp.
 */
using UnityEngine;
using System.Collections;

public class GameScenario : MonoBehaviour {

    [SerializeField]
    private StartEndAction  itsStartEnd;
    [SerializeField]
    private GameObject      itsFlower;

    /// <summary>
    /// Every stage indexes fixed slots 0 to 9, so all ten slots must be filled in the inspector.
    /// </summary>
    [SerializeField]
    private GameTargetMotor[]   itsTarget = new GameTargetMotor[ 10 ];

    /// <summary>
    /// Default pause between stages; a few gaps use their own times instead.
    /// </summary>
    private readonly float      itsStageInterval = 2f;

    private ScoreManager        itsScoreManager;
    /// <summary>
    /// Invoked without a null check at the very end of GameSequence, so SetDelegate must be called
    /// before a round finishes.
    /// </summary>
    private System.Action       itsReturnSignal;


    //==============================
    // GameObject method
    //==============================
    private void Awake() {

        //==============================
        // GetComponent
        //==============================
        itsScoreManager = GetComponent<ScoreManager>();
    }

    //==============================
    // public method
    //==============================
    public void SetDelegate( System.Action theDelegate ) {

        itsReturnSignal = theDelegate;
    }

    public void StartGame() {

        StartCoroutine( GameSequence() );
    }

    //==============================
    // private method
    //==============================
    private IEnumerator GameSequence() {
        
        yield return new WaitForSeconds( 0.5f );
        
        itsStartEnd.OpenDisplay( true );
        
        itsFlower.SetActive( true );

        yield return new WaitForSeconds( 2f );

        // AngelStage, BirdStage and ShipStage only start their target and return after a frame, so
        // the sequence moves on while those targets carry on.
        yield return AngelStage();

        yield return null;
        yield return BarbarianStage1();
        
        yield return new WaitForSeconds( itsStageInterval );
        yield return BarbarianStage1();
        
        yield return new WaitForSeconds( itsStageInterval );
        yield return BarbarianStage2();

        yield return new WaitForSeconds( itsStageInterval );
        yield return GirlStage();
        
        yield return new WaitForSeconds( itsStageInterval );
        yield return BarbarianStage2();
        
        yield return new WaitForSeconds( itsStageInterval );
        yield return BabyStage();
        
        yield return new WaitForSeconds( 0.1f );
        yield return BarbarianStage2();
        
        yield return new WaitForSeconds( itsStageInterval );
        yield return BirdStage();
        
        // Seven seconds here, and five after ShipStage, replace the usual interval; BirdStage
        // itself returns right after starting slot 7.
        yield return new WaitForSeconds( 7f );
        yield return BarbarianStage2();
        
        yield return new WaitForSeconds( itsStageInterval );
        yield return BarbarianStage2();
        
        yield return new WaitForSeconds( itsStageInterval );
        yield return ShipStage();
        
        yield return new WaitForSeconds( 5f );
        yield return BarbarianStage2();

        yield return new WaitForSeconds( itsStageInterval );
        yield return ManStage();
        
        yield return new WaitForSeconds( itsStageInterval );
        yield return BarbarianStage2();

        yield return new WaitForSeconds( itsStageInterval );
        yield return GizmoStage();
        
        yield return new WaitForSeconds( itsStageInterval );
        yield return BarbarianStage2();

        yield return null;
        yield return CleanUp();


        yield return new WaitForSeconds( 0.5f );

        itsStartEnd.OpenDisplay( false );
        
        yield return new WaitForSeconds( 2.5f );
        
        // Hands control back to whoever set the delegate; the coroutine ends after this call.
        itsReturnSignal();
    }

    private IEnumerator BarbarianStage1() {
        
        yield return null;
        
        itsTarget[ 0 ].StartTurn();
        
        // The one-second delay comes before the WaitWhile check, so the target has a second to
        // become active. A target that is still inactive at that point is not waited on at all.
        yield return new WaitForSeconds( 1f );

        yield return new WaitWhile( itsTarget[ 0 ].RefActive );
    }

    private IEnumerator BarbarianStage2() {
        
        yield return null;
        
        itsTarget[ 0 ].StartTurn();
        
        yield return new WaitForSeconds( 1f );

        // The score is compared before any penalty is deducted, because ScoreManager subtracts
        // penalties only at game end. For example, a score of 2000 starts slot 0 alone, while 2001
        // also starts slot 1 one second later.
        if ( 2000 < itsScoreManager.RefScore() ) {
            
            itsTarget[ 1 ].StartTurn();

            yield return new WaitForSeconds( 1f );
        }

        yield return new WaitWhile( itsTarget[ 0 ].RefActive );
        // When slot 1 is not active this wait passes at once, so the same pair of waits covers
        // both cases.
        yield return new WaitWhile( itsTarget[ 1 ].RefActive );
    }

    private IEnumerator GirlStage() {
        
        yield return null;
        
        itsTarget[ 2 ].StartTurn();
        
        // Slot 2 gets a five-second head start before the slot 0 part (and possibly slot 1) runs,
        // and all three must go inactive before the stage ends.
        yield return new WaitForSeconds( 5f );
        
        itsTarget[ 0 ].StartTurn();
        
        yield return new WaitForSeconds( 1f );

        if ( 2000 < itsScoreManager.RefScore() ) {
            
            itsTarget[ 1 ].StartTurn();

            yield return new WaitForSeconds( 1f );
        }

        yield return new WaitWhile( itsTarget[ 0 ].RefActive );
        yield return new WaitWhile( itsTarget[ 1 ].RefActive );
        yield return new WaitWhile( itsTarget[ 2 ].RefActive );
    }

    private IEnumerator ManStage() {

        yield return null;

        itsTarget[ 3 ].StartTurn();

        yield return new WaitForSeconds( 4.5f );

        itsTarget[ 0 ].StartTurn();

        yield return new WaitForSeconds( 1f );

        if ( 2000 < itsScoreManager.RefScore() ) {
            
            itsTarget[ 1 ].StartTurn();

            yield return new WaitForSeconds( 1f );
        }

        yield return new WaitWhile( itsTarget[ 0 ].RefActive );
        yield return new WaitWhile( itsTarget[ 1 ].RefActive );
        
        yield return new WaitWhile( itsTarget[ 3 ].RefActive );
    }

    private IEnumerator BabyStage() {

        yield return null;

        // Slot 5 starts first and slot 4 follows 4.5 s later; the stage ends only when both are
        // inactive.
        itsTarget[ 5 ].StartTurn();

        yield return new WaitForSeconds( 4.5f );

        itsTarget[ 4 ].StartTurn();

        yield return new WaitForSeconds( 1f );

        yield return new WaitWhile( itsTarget[ 4 ].RefActive );
        
        yield return new WaitWhile( itsTarget[ 5 ].RefActive );
    }
    
    private IEnumerator GizmoStage() {

        yield return null;

        itsTarget[ 6 ].StartTurn();

        yield return new WaitForSeconds( 1f );

        yield return new WaitWhile( itsTarget[ 6 ].RefActive );
    }

    private IEnumerator BirdStage() {

        yield return null;
        
        itsTarget[ 7 ].StartTurn();

        yield return null;
    }

    private IEnumerator AngelStage() {

        yield return null;
        
        itsTarget[ 8 ].StartTurn();

        yield return null;
    }

    private IEnumerator ShipStage() {

        yield return null;
        
        itsTarget[ 9 ].StartTurn();

        yield return null;
    }

    private IEnumerator CleanUp() {

        yield return null;

        // Only slots 7 and 8 are told to leave. Slot 9 gets no GoAway call, so its wait holds
        // until its own flag drops.
        itsTarget[ 7 ].GoAway();
        itsTarget[ 8 ].GoAway();

        // One frame passes between the GoAway calls and the first flag check, so the targets get
        // an update before their flags are read.
        yield return null;

        yield return new WaitWhile( itsTarget[ 7 ].RefActive );
        yield return new WaitWhile( itsTarget[ 8 ].RefActive );
        yield return new WaitWhile( itsTarget[ 9 ].RefActive );

        yield return new WaitForSeconds( 0.1f );
    }
}
