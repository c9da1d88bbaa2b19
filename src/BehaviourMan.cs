/*
 * Walks a target right from x -18.5 to 0.5, stopping to look back when a barbarian gets close and
 * pausing briefly when shot. MoveStep, registered with GameTargetMotor, plays a footstep and then
 * either issues the next direction-3 move or hands off to a coroutine. Each coroutine restarts the
 * walk itself and clears its flag afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BehaviourMan : MonoBehaviour
{
    private enum enumManPhase { INIT, STANDBY, WALKING };
    public Transform[] itsBarbarian = new Transform[2];
    private readonly Vector2 itsStartPosition = new Vector2(-18.5f, 0f);
    private Transform itsTransform;
    private GameTargetMotor itsMotor;

    private enumManPhase itsPhase;
    private bool itsLookbackFlag;
    private bool itsOuchFlag;

    void Start()
    {
        itsTransform = transform;
        itsMotor = GetComponent<GameTargetMotor>();
        itsMotor.Setup(3, StartTurn, GoAway, MoveStep, ArrowHit);
        itsPhase = enumManPhase.STANDBY;
    }

    private void StartTurn()
    {
        itsPhase = enumManPhase.WALKING;
        itsLookbackFlag = false;
        itsOuchFlag = false;
        itsMotor.SetPosition(itsStartPosition, 3);
        itsMotor.StartMove(3, 0.8f, 0.4f);
    }

    private void GoAway()
    {
    }

    private void MoveStep()
    {
        AudioClipPlayer.PlayFootMan();

        if (itsPhase == enumManPhase.WALKING)
        {
            // Closeness to the barbarians is checked only once x passes -15.
            if (-15f < itsTransform.localPosition.x)
            {
                // This is true when his world x is less than 1.6 past a barbarian, including any
                // position to its left.
                if (itsTransform.position.x - itsBarbarian[0].position.x < 1.6f) itsLookbackFlag = true;
                if (itsTransform.position.x - itsBarbarian[1].position.x < 1.6f) itsLookbackFlag = true;
            }

            // When both flags are set, the look-back wins, and the hit flag stays set for a later
            // step.
            if (itsLookbackFlag)
            {
                StartCoroutine("LookbackSequence");
            }
            else if (itsOuchFlag)
            {
                StartCoroutine("OuchSequence");
            }
            else if (itsTransform.localPosition.x < 0.5f)
            {
                // keep on
                itsMotor.StartMove(3, 0.8f, 0.4f);
            }
            else
            {
                // return
                itsPhase = enumManPhase.STANDBY;
                itsMotor.Reset();
            }
        }
    }

    private IEnumerator OuchSequence()
    {
        yield return new WaitForSeconds(0.2f);
        itsMotor.StartMove(3, 0.8f, 0.4f);
        itsOuchFlag = false;
    }

    private IEnumerator LookbackSequence()
    {
        yield return new WaitForSeconds(0.1f);
        itsMotor.SetDirection(2); // MAKE COMMAND
        // Both barbarians are told to go away as he turns, and he stares for 3 seconds before
        // walking on.
        itsBarbarian[0].GetComponent<GameTargetMotor>().GoAway();
        itsBarbarian[1].GetComponent<GameTargetMotor>().GoAway();
        yield return new WaitForSeconds(3);
        itsMotor.SetDirection(3); // GO COMMAND
        yield return new WaitForSeconds(0.2f);
        itsMotor.StartMove(3, 0.8f, 0.4f);
        // If a barbarian is still within 1.6 on the next step, the flag is set again and the
        // look-back repeats.
        itsLookbackFlag = false;
    }

    private void ArrowHit(float theDistance)
    {
        AudioClipPlayer.PlayOuchMan();
        itsMotor.AddScore(-150);
        // The current move is broken, and OuchSequence restarts the walk after 0.2 seconds.
        itsMotor.BreakMove();
        itsOuchFlag = true;
    }
}
