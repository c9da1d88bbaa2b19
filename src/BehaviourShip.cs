/*
 * Flies a target from (3, 10) using repeated direction-2 moves until x reaches -19, then returns
 * it to STANDBY. A hit costs 400 points without stopping the flight.
 */
using UnityEngine;
using UnityEngine.UI;

public class BehaviourShip : MonoBehaviour
{
    private enum enumShipPhase { INIT, STANDBY, FLYING };
    private readonly Vector2 itsStartPosition = new Vector2(3f, 10f);
    private Transform itsTransform;
    private GameTargetMotor itsMotor;

    private enumShipPhase itsPhase;

    void Start()
    {
        itsTransform = transform;
        itsMotor = GetComponent<GameTargetMotor>();
        itsMotor.Setup(9, StartTurn, GoAway, MoveStep, ArrowHit);
        itsPhase = enumShipPhase.STANDBY;
    }

    private void StartTurn()
    {
        itsPhase = enumShipPhase.FLYING;
        itsMotor.SetPosition(itsStartPosition, 2);
        itsMotor.StartMove(2, 1.5f, 1f);
    }

    private void GoAway()
    {
    }

    private void MoveStep()
    {
        if (itsPhase == enumShipPhase.FLYING)
        {
            // Each step issues another move until x drops to -19 or below, and Reset then ends the
            // turn.
            if (-19 < itsTransform.localPosition.x)
            {
                // continue
                itsMotor.StartMove(2, 1.5f, 1f);
            }
            else
            {
                // finish
                itsPhase = enumShipPhase.STANDBY;
                itsMotor.Reset();
            }
        }
    }

    private void ArrowHit(float theDistance)
    {
        AudioClipPlayer.PlayOuchShip();
        // There is no BreakMove here, so the ship keeps flying after a hit.
        itsMotor.AddScore(-400);
    }
}
