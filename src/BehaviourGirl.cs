/*
 * Runs a walker who heads left from x 0.5, turns back either near a barbarian or at the far end,
 * and walks home to x 0.5. Start registers her callbacks with GameTargetMotor. MoveStep plays a
 * footstep and chooses each next move, handing the turnarounds to short coroutines that turn her,
 * pause, then restart the walk. A hit costs 200 points, and once she is home it starts the turn of
 * the itsAngry target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BehaviourGirl : MonoBehaviour
{
    private enum enumGirlPhase { INIT, STANDBY, GOOUT, RETURN };
    private readonly Vector2 itsStartPosition = new Vector2(0.5f, 0f);
    public Transform[] itsBarbarian = new Transform[2];
    public GameTargetMotor itsAngry;
    public GameObject itsFlower;
    private Transform itsTransform;
    private GameTargetMotor itsMotor;

    private enumGirlPhase itsPhase;
    private bool itsAngryFlag;
    private bool itsGoawayFlag;

    private void Start()
    {
        itsTransform = transform;
        itsMotor = GetComponent<GameTargetMotor>();
        itsMotor.Setup(2, StartTurn, GoAway, MoveStep, ArrowHit);
        itsPhase = enumGirlPhase.STANDBY;
    }

    private void StartTurn()
    {
        itsPhase = enumGirlPhase.GOOUT;
        itsAngryFlag = false;
        itsGoawayFlag = false;
        itsMotor.SetPosition(itsStartPosition, 2);
        itsMotor.StartMove(2, 0.9f, 0.3f);
    }

    private void GoAway()
    {
        // Only GOOUT and RETURN, the phases after STANDBY, accept GoAway.
        if (enumGirlPhase.STANDBY < itsPhase) itsGoawayFlag = true;
    }

    private void MoveStep()
    {
        AudioClipPlayer.PlayFootGirl();

        if (itsPhase == enumGirlPhase.GOOUT)
        {
            // The world-x difference is below 2.5 whenever she is less than 2.5 to the right of a
            // barbarian or anywhere to its left. Either barbarian in that range sends her back
            // early.
            if (itsTransform.position.x - itsBarbarian[0].position.x < 2.5f) itsGoawayFlag = true;
            if (itsTransform.position.x - itsBarbarian[1].position.x < 2.5f) itsGoawayFlag = true;

            if (itsGoawayFlag)
            {
                // The phase is set before the coroutine starts, so the move it issues is followed
                // by the homeward branch.
                itsPhase = enumGirlPhase.RETURN;
                StartCoroutine("GoAwaySequence");
            }
            else if (itsTransform.localPosition.x < -14.5f)
            {
                itsPhase = enumGirlPhase.RETURN;
                StartCoroutine("ReturnSequence");
            }
            else
            {
                itsMotor.StartMove(2, 0.9f, 0.3f);
            }
        }
        else
        {
            // Homeward moves use direction 3 until x reaches 0.5.
            if (itsTransform.localPosition.x < 0.5f)
            {
                itsMotor.StartMove(3, 1.2f, 0.4f);
            }
            else
            {
                itsPhase = enumGirlPhase.STANDBY;
                itsMotor.Reset();

                // itsAngryFlag is cleared in StartTurn, so only a hit during this turn starts the
                // angry target.
                if (itsAngryFlag) itsAngry.StartTurn();
            }
        }
    }

    private IEnumerator ReturnSequence()
    {
        yield return new WaitForSeconds(0.1f);
        itsMotor.SetDirection(0); // UP
        yield return new WaitForSeconds(0.3f);
        // The flower is hidden only on the full-length return, not when she turns back early.
        itsFlower.SetActive(false);
        yield return new WaitForSeconds(0.3f);
        itsMotor.SetDirection(3); // GO
        yield return new WaitForSeconds(0.2f);
        itsMotor.StartMove(3, 1.2f, 0.4f);
    }

    private IEnumerator GoAwaySequence()
    {
        yield return new WaitForSeconds(0.2f);
        itsMotor.SetDirection(3); // GO
        yield return new WaitForSeconds(0.2f);
        itsMotor.StartMove(3, 1.2f, 0.4f);
    }

    private void ArrowHit(float theDistance)
    {
        // Her walk is not broken; the hit only sets the flag and changes the score.
        itsAngryFlag = true;
        AudioClipPlayer.PlayOuchGirl();
        itsMotor.AddScore(-200);
    }
}
