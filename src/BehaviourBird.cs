/*
 * Drives a flying target through a repeating loop: a rightward run, a vertical staircase segment,
 * a leftward run, then another staircase segment. The loop ends when the bird is shot or sent
 * away. Start registers the bird's callbacks with GameTargetMotor. StartTurn places the bird and
 * issues the first move, and MoveStep then picks every later move from the phase fields.
 * itsFlyingPhase cycles through 0 (GO), 1 (steps), 2 (RETURN) and 3 (steps). A GoAway request
 * takes effect only at the left end of a return run, and ArrowHit switches the bird to a fall.
 */
using UnityEngine;
using UnityEngine.UI;

public class BehaviourBird : MonoBehaviour
{
    private enum enumBirdPhase { INIT, STANDBY, FLYING, DOWN, GOAWAY };
    private readonly Vector2 itsStartPosition = new Vector2(-18.5f, 3f);
    private Transform itsTransform;
    private GameTargetMotor itsMotor;

    private enumBirdPhase itsPhase;
    /// <summary>
    /// Sub-step inside FLYING: 0 and 2 are horizontal runs, and 1 and 3 are vertical segments that
    /// share the default case.
    /// </summary>
    private int itsFlyingPhase;
    /// <summary>
    /// Selects vertical direction 1 when set and 0 when clear; it flips when y passes the edges of
    /// the 3.1 to 6.9 band.
    /// </summary>
    private bool itsUpFlag;
    /// <summary>
    /// Vertical moves still to issue in the current segment.
    /// </summary>
    private int itsUpStep;
    /// <summary>
    /// Latched by GoAway and read only when a return run reaches its left end.
    /// </summary>
    private bool itsGoawayFlag;

    void Start()
    {
        itsTransform = transform;
        itsMotor = GetComponent<GameTargetMotor>();
        itsMotor.Setup(7, StartTurn, GoAway, MoveStep, ArrowHit);
        itsPhase = enumBirdPhase.STANDBY;
    }

    private void StartTurn()
    {
        itsPhase = enumBirdPhase.FLYING;
        // Each turn starts at sub-phase 0 with the vertical flag set and no pending go-away, so
        // nothing carries over from the previous turn.
        itsFlyingPhase = 0;
        itsUpFlag = true;
        itsGoawayFlag = false;
        itsMotor.SetPosition(itsStartPosition, 3);
        itsMotor.StartMove(3, 0.5f, 0.25f);
    }

    private void GoAway()
    {
        // Outside FLYING the request is dropped, so a falling or leaving bird ignores it.
        if (itsPhase == enumBirdPhase.FLYING) itsGoawayFlag = true;
    }

    private void MoveStep()
    {
        if (itsPhase == enumBirdPhase.FLYING)
        {
            switch (itsFlyingPhase)
            {
                case 0: // GO
                    {
                        // Direction-3 runs repeat until x reaches -15.6, and then the first
                        // vertical segment begins.
                        if (itsTransform.localPosition.x < -15.6f)
                        {
                            // continue
                            itsMotor.StartMove(3, 0.5f, 0.25f);
                        }
                        else
                        {
                            // UP
                            itsFlyingPhase = 1;
                            // The segment has three vertical moves in total: this one, then one
                            // each as itsUpStep drops to 1 and to 0 in the default case. It
                            // switches once itsUpStep drops to -1.
                            itsUpStep = 2;
                            itsMotor.SetDirection(1); // UP
                            itsMotor.StartMove(itsUpFlag ? 1 : 0, 0.25f, 0.125f);
                        }
                    }
                    break;

                case 2: // RETURN
                    {
                        // Return runs continue while x is above -17.4, and a pending go-away is
                        // honoured only once that edge is reached.
                        if (-17.4 < itsTransform.localPosition.x)
                        {
                            // continue
                            itsMotor.StartMove(2, 0.5f, 0.25f);
                        }
                        else
                        {
                            if (itsGoawayFlag)
                            {
                                // GOAWAY keeps the same direction-2 run, and the GOAWAY branch
                                // below carries it on until x reaches -19.
                                itsPhase = enumBirdPhase.GOAWAY;
                                itsMotor.StartMove(2, 0.5f, 0.25f);
                            }
                            else
                            {
                                // UP
                                itsFlyingPhase = 3;
                                itsUpStep = 2;
                                itsMotor.SetDirection(0); // UP
                                itsMotor.StartMove(itsUpFlag ? 1 : 0, 0.25f, 0.125f);
                            }
                        }
                    }
                    break;

                default:
                    {
                        //------------------------------
                        // UpDown
                        //------------------------------
                        if (--itsUpStep < 0)
                        {
                            if (itsFlyingPhase == 1)
                            {
                                itsFlyingPhase = 2;
                                itsMotor.SetDirection(2); // RETURN
                                itsMotor.StartMove(2, 0.5f, 0.25f);
                            }
                            else
                            {
                                itsFlyingPhase = 0;
                                itsMotor.SetDirection(3); // GO
                                itsMotor.StartMove(3, 0.5f, 0.25f);
                            }

                            // The flag is updated after the next run has already started, so a new
                            // vertical direction applies to the following segment. The bird
                            // therefore climbs in steps until it is above 6.9, then descends until
                            // it is below 3.1.
                            if (itsUpFlag)
                            {
                                if (6.9f < itsTransform.localPosition.y) itsUpFlag = false;
                            }
                            else
                            {
                                if (itsTransform.localPosition.y < 3.1f) itsUpFlag = true;
                            }
                        }
                        else
                        {
                            itsMotor.StartMove(itsUpFlag ? 1 : 0, 0.25f, 0.125f);
                        }
                    }
                    break;
            }
        }
        else if (itsPhase == enumBirdPhase.DOWN)
        {
            // A shot bird falls with direction-0 moves until y reaches -1, then returns to STANDBY
            // through Reset.
            if (-1f < itsTransform.localPosition.y)
            {
                itsMotor.StartMove(0, 4f, 0.8f);
            }
            else
            {
                itsPhase = enumBirdPhase.STANDBY;
                itsMotor.Reset();
            }
        }
        else if (itsPhase == enumBirdPhase.GOAWAY)
        {
            if (-19 < itsTransform.localPosition.x)
            {
                itsMotor.StartMove(2, 0.5f, 0.25f);
            }
            else
            {
                itsPhase = enumBirdPhase.STANDBY;
                itsMotor.Reset();
            }
        }
    }

    private void ArrowHit(float theDistance)
    {
        AudioClipPlayer.PlayOuchBird();
        // The score grows with the distance passed in by the arrow; for example, a distance of 10
        // gives RoundToInt(640) = 640 points.
        itsMotor.AddScore(Mathf.RoundToInt(64f * theDistance));
        // The run in progress is broken before the phase switch, so later MoveStep calls take the
        // DOWN branch and start the fall.
        itsMotor.BreakMove();
        itsPhase = enumBirdPhase.DOWN;
    }
}
