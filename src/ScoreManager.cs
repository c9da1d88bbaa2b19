/*
 * Keeps the score, a penalty tally and the best score, shows them on three number displays with
 * labels, and stores the best score through the UserDataManager on this object. GameReady loads
 * the record, and GameStarted zeroes the round. AddScore accumulates score or penalty. GameEnded
 * settles the penalty and saves a new record, and GameQuit hides everything. Because the penalty
 * is only subtracted in GameEnded, RefScore reports the score without penalties during play.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour {

    [SerializeField]
    private NumberDisplay   itsScoreDisplay;
    [SerializeField]
    private NumberDisplay   itsPenaltyDisplay;
    [SerializeField]
    private NumberDisplay   itsRecordDisplay;

    [SerializeField]
    private Image           itsScoreLabel;
    [SerializeField]
    private Image           itsPenaltyLabel;
    [SerializeField]
    private Image           itsRecordLabel;

    private UserDataManager   itsUserDataManager;

    private int             itsScore;
    private int             itsPenalty;
    private int             itsRecord;


    //==============================
    // GameObject method
    //==============================
    private void Awake() {

        //==============================
        // GetComponent
        //==============================
        itsUserDataManager = GetComponent<UserDataManager>();
    }

    //==============================
    // public method
    //==============================
    public void GameReady() {

        //==============================
        // LoadUserData
        //==============================
        byte[]      theData = itsUserDataManager.ReadBytes();
        
        // Read
        if ( theData != null ) {

            // The read passes offset 0 and width 16, the same arguments GameEnded uses to write
            // its two-byte buffer, so the two must change together.
            itsRecord = BitArrayUtil.GetInt( theData, 0, 16 );
        }
        else {

            // No stored data means no record yet.
            itsRecord = 0;
        }

        //==============================
        // Setup
        //==============================
        itsScoreLabel.enabled = true;
        itsRecordLabel.enabled = true;

        itsScoreDisplay.SetValue( itsScore );
        itsRecordDisplay.SetValue( itsRecord );
    }

    public void GameQuit() {

        //==============================
        // Setup
        //==============================
        itsScoreLabel.enabled = false;
        itsPenaltyLabel.enabled = false;
        itsRecordLabel.enabled = false;

        itsScoreDisplay.ResetValue();
        itsPenaltyDisplay.ResetValue();
        itsRecordDisplay.ResetValue();
    }

    public void GameStarted() {

        itsScore = 0;
        itsPenalty = 0;

        itsScoreDisplay.SetValue( itsScore );
        itsPenaltyDisplay.ResetValue();
        itsPenaltyLabel.enabled = false;
    }

    public void GameEnded() {

        if ( 0 < itsPenalty ) {

            // The penalty is deducted with a floor of zero: 3000 minus 500 gives 2500, and 1500
            // minus 2000 gives 0.
            itsScore = Mathf.Max( itsScore - itsPenalty, 0 );

            itsPenalty = 0;

            itsScoreDisplay.SetValue( itsScore );
            itsPenaltyDisplay.ResetValue();
            itsPenaltyLabel.enabled = false;
        }

        // Only a strictly higher score is saved, so a tie leaves the stored record as it is.
        if ( itsRecord < itsScore ) {

            byte[]      theData = new byte[ 2 ];

            itsRecord = itsScore;

            itsRecordDisplay.SetValue( itsRecord );
            
            // Write
            BitArrayUtil.SetInt( theData, 0, 16, itsRecord );

            itsUserDataManager.WriteBytes( theData );
        }
    }

    public void AddScore( int theScore ) {
        
        if ( 0 < theScore ) {

            itsScore += theScore;

            //==============================
            // Display score
            //==============================
            itsScoreDisplay.SetValue( itsScore );
        }
        else {
            
            // theScore is zero or negative here, so subtracting it grows the penalty: -100 adds
            // 100. A value of 0 leaves the penalty unchanged but still shows the penalty label.
            itsPenalty -= theScore;

            //==============================
            // Display penalty
            //==============================
            itsPenaltyDisplay.SetValue( itsPenalty );

            itsPenaltyLabel.enabled = true;
        }
    }

    public int RefScore() {

        return itsScore;
    }
}
