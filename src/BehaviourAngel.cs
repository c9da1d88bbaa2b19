/*
 * Runs the angel target, which waits at height 12, falls when shot, holds for 2 seconds, then
 * climbs back. It is driven entirely by the callbacks it registers with GameTargetMotor. Each hit
 * in a turn costs more than the one before.
 */
using System.Collections;
using UnityEngine;

public class BehaviourAngel : MonoBehaviour
{
	private readonly Vector2 itsStartPosition = new Vector2(-8.125f, 12f);

	private Transform itsTransform;

	private GameTargetMotor itsMotor;

	private enum enumAngelPhase
	{
		INIT = 0,
		STANDBY = 1,
		STAY = 2,
		DOWN = 3,
		STOP = 4,
		UP = 5
	}

	private enumAngelPhase itsPhase;

	/// <summary>
	/// Counts hits this turn; StartTurn clears it, so the penalty only escalates within one turn.
	/// </summary>
	private int itsDamage;

	private bool itsGoawayFlag;

	private void Start()
	{
		itsTransform = transform;
		itsMotor = GetComponent<GameTargetMotor>();
		itsMotor.Setup(8, StartTurn, GoAway, MoveStep, ArrowHit);
		itsPhase = enumAngelPhase.STANDBY;
	}

	private void StartTurn()
	{
		itsPhase = enumAngelPhase.STAY;
		itsDamage = 0;
		itsGoawayFlag = false;
		itsMotor.SetPosition(itsStartPosition, 0);
	}

	private void GoAway()
	{
		// A go-away request in STAY ends the turn at once; in DOWN, STOP or UP it is only
		// remembered and acted on when the climb reaches 12.
		if (enumAngelPhase.STAY <= itsPhase)
		{
			itsGoawayFlag = true;
			if (itsPhase == enumAngelPhase.STAY)
			{
				itsPhase = enumAngelPhase.STANDBY;
				itsMotor.Reset();
			}
		}
	}

	private void MoveStep()
	{
		AudioClipPlayer.PlayFootAngel();
		if (itsPhase == enumAngelPhase.DOWN)
		{
			// Keeps falling in direction 0 while y is above 6, then holds in STOP with tiny moves
			// while StopSequence counts 2 seconds before switching to UP.
			if (6f < itsTransform.localPosition.y)
			{
				itsMotor.StartMove(0, 5f, 1.25f);
				return;
			}
			itsPhase = enumAngelPhase.STOP;
			itsMotor.StartMove(0, 0.01f, 0.0025f);
			StartCoroutine("StopSequence");
		}
		else if (itsPhase == enumAngelPhase.STOP)
		{
			itsMotor.StartMove(0, 0.01f, 0.0025f);
		}
		else if (itsPhase == enumAngelPhase.UP)
		{
			if (itsTransform.localPosition.y < 12f)
			{
				itsMotor.StartMove(1, 0.5f, 0.125f);
				return;
			}
			if (itsGoawayFlag)
			{
				itsPhase = enumAngelPhase.STANDBY;
				itsMotor.Reset();
			}
			else
			{
				itsPhase = enumAngelPhase.STAY;
			}
		}
	}

	private IEnumerator StopSequence()
	{
		yield return new WaitForSeconds(2f);
		itsPhase = enumAngelPhase.UP;
	}

	private void ArrowHit(float theDistance)
	{
		AudioClipPlayer.PlayOuchAngel();
		itsDamage++;
		// The penalty is 500 times the hit count: -500, then -1000, then -1500.
		itsMotor.AddScore(-500 * itsDamage);
		if (itsPhase == enumAngelPhase.STAY)
		{
			itsPhase = enumAngelPhase.DOWN;
			itsMotor.StartMove(0, 5f, 1.25f);
		}
		else if (itsPhase == enumAngelPhase.UP)
		{
			itsPhase = enumAngelPhase.DOWN;
		}
	}
}
