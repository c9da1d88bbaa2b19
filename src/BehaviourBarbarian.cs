/*
 * Runs a barbarian that marches in from x -18.5 and slows after each hit. It retreats on its
 * second hit, on a go-away request, or once x reaches 1, then walks off until x is -19 or less and
 * resets. itsType, set in the inspector, is the id handed to the motor.
 */
using System.Collections;
using UnityEngine;

public class BehaviourBarbarian : MonoBehaviour
{
	public int itsType;

	private readonly Vector2 itsStartPosition = new Vector2(-18.5f, 0f);

	private Transform itsTransform;

	private GameTargetMotor itsMotor;

	private enum enumBarbarianPhase
	{
		INIT = 0,
		STANDBY = 1,
		INCOMING = 2,
		OUTGOING = 3
	}

	private enumBarbarianPhase itsPhase;

	private int itsDamage;

	private float itsSlowdownTime;

	private bool itsGoawayFlag;

	private void Start()
	{
		itsTransform = transform;
		itsMotor = GetComponent<GameTargetMotor>();
		itsMotor.Setup(itsType, StartTurn, GoAway, MoveStep, ArrowHit);
		itsPhase = enumBarbarianPhase.STANDBY;
	}

	private void StartTurn()
	{
		itsPhase = enumBarbarianPhase.INCOMING;
		itsDamage = 0;
		itsSlowdownTime = 0f;
		itsGoawayFlag = false;
		itsMotor.SetPosition(itsStartPosition, 3);
		itsMotor.StartMove(3, 1f, 0.5f);
	}

	private void GoAway()
	{
		// Ignored in STANDBY, between turns.
		if (enumBarbarianPhase.STANDBY < itsPhase)
		{
			itsGoawayFlag = true;
		}
	}

	private void MoveStep()
	{
		AudioClipPlayer.PlayFootBarbarian();
		if (itsPhase == enumBarbarianPhase.INCOMING)
		{
			if (!itsGoawayFlag && itsTransform.localPosition.x < 1f)
			{
				// For 10 seconds after a hit, steps use the slower setting.
				if (itsSlowdownTime < Time.time)
				{
					itsMotor.StartMove(3, 1f, 0.5f);
				}
				else
				{
					itsMotor.StartMove(3, 0.5f, 0.3f);
				}
			}
			else
			{
				// Retreat starts when the go-away flag is set or x has reached 1.
				itsPhase = enumBarbarianPhase.OUTGOING;
				StartCoroutine("GoAwaySequence");
			}
		}
		else if (-19f < itsTransform.localPosition.x)
		{
			itsMotor.StartMove(2, 1.5f, 0.5f);
		}
		else
		{
			itsPhase = enumBarbarianPhase.STANDBY;
			itsMotor.Reset();
		}
	}

	private IEnumerator GoAwaySequence()
	{
		yield return new WaitForSeconds(0.2f);
		itsMotor.SetDirection(2);
		yield return new WaitForSeconds(0.2f);
		itsMotor.StartMove(2, 1.5f, 0.5f);
	}

	private void ArrowHit(float theDistance)
	{
		AudioClipPlayer.PlayOuchBarbarian();
		if (itsPhase == enumBarbarianPhase.INCOMING)
		{
			itsSlowdownTime = Time.time + 10f;
			// The second hit while INCOMING scores 64 times the hit distance, rounded (1.5 gives
			// 96), and forces a retreat; later hits before the turn flips score nothing.
			if (++itsDamage == 2)
			{
				itsMotor.AddScore(Mathf.RoundToInt(64f * theDistance));
				itsGoawayFlag = true;
			}
		}
		else if (itsPhase == enumBarbarianPhase.OUTGOING)
		{
			// Hitting a retreating barbarian costs 100.
			itsMotor.AddScore(-100);
		}
	}
}
