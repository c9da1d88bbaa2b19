/*
 * Shows a target that appears at a random spot, holds for about five seconds and fades out if
 * shot. StartTurn places it and starts AppearSequence, which moves the phase from APPEAR to STAY
 * to GOOUT on a timer. MoveStep reads that phase to keep holding, start the fade or finish with
 * Reset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BehaviourGizmo : MonoBehaviour
{
    private enum enumGizmoPhase { INIT, STANDBY, APPEAR, STAY, HIT, GOOUT };
    private readonly Vector2 itsStartPosition = new Vector2(-8.125f, 0f);
    private Transform itsTransform;
    private SpriteRenderer itsRenderer;
    private GameTargetMotor itsMotor;

    private enumGizmoPhase itsPhase;

    void Start()
    {
        itsTransform = transform;
        itsRenderer = GetComponent<SpriteRenderer>();
        itsMotor = GetComponent<GameTargetMotor>();
        itsMotor.Setup(6, StartTurn, GoAway, MoveStep, ArrowHit);
        itsPhase = enumGizmoPhase.STANDBY;
    }

    private void StartTurn()
    {
        itsPhase = enumGizmoPhase.APPEAR;
        // The random offset puts x anywhere from -12.125 to -4.125.
        itsMotor.SetPosition(itsStartPosition + new Vector2(Random.Range(-4f, 4f), 0f), 0);
        // A small direction-0 move, which MoveStep repeats for as long as STAY lasts.
        itsMotor.StartMove(0, 0.04f, 0.01f);
        StartCoroutine("AppearSequence");
    }

    private IEnumerator AppearSequence()
    {
        yield return new WaitForSeconds(0.1f);
        itsPhase = enumGizmoPhase.STAY;
        yield return new WaitForSeconds(5);
        itsPhase = enumGizmoPhase.GOOUT;
    }

    private void GoAway()
    {
    }

    private void MoveStep()
    {
        if (itsPhase == enumGizmoPhase.STAY)
        {
            // keep on
            itsMotor.StartMove(0, 0.04f, 0.01f);
        }
        else if (itsPhase == enumGizmoPhase.HIT)
        {
            // disappear
            StartCoroutine("HitSequence");
        }
        else if (itsPhase == enumGizmoPhase.GOOUT)
        {
            // finish
            itsMotor.Reset();
        }
    }

    private IEnumerator HitSequence()
    {
        float theAlpha = 1f;
        Color theColor = new Color(1f, 1f, 1f, 1f);
        while (0f < theAlpha)
        {
            // Alpha falls by 2 per second, so the fade takes about half a second, and Max keeps
            // the colour's alpha from going negative.
            theAlpha -= 2f * Time.deltaTime;
            theColor.a = Mathf.Max(theAlpha, 0f);
            itsRenderer.color = theColor;
            yield return null;
        }
        itsMotor.Reset();
        yield return null;
        // Opacity is restored one frame after Reset so the next appearance starts fully visible.
        theColor.a = 1f;
        itsRenderer.color = theColor;
    }

    private void ArrowHit(float theDistance)
    {
        if (itsPhase == enumGizmoPhase.STAY)
        {
            // Stopping the timer keeps it from overwriting HIT with GOOUT later on.
            StopCoroutine("AppearSequence");
            AudioClipPlayer.PlayOuchGizmo();
            itsMotor.AddScore(Mathf.RoundToInt(64f * theDistance));
            itsPhase = enumGizmoPhase.HIT;
        }
    }
}
