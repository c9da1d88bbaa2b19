/*
 * Walks the baby toward the aunt and stops it there; the aunt's ReturnSequence later calls PickUp
 * to end its turn. Each hit costs 300.
 */
using UnityEngine;

public class BehaviourBaby : MonoBehaviour
{
	public Transform itsAunt;

	private readonly Vector2 itsStartPosition = new Vector2(0.5f, 0f);

	private Transform itsTransform;

	private GameTargetMotor itsMotor;

	private enum enumBabyPhase
	{
		INIT = 0,
		STANDBY = 1,
		GOOUT = 2
	}

	private enumBabyPhase itsPhase;

	private void Start()
	{
		itsTransform = transform;
		itsMotor = GetComponent<GameTargetMotor>();
		itsMotor.Setup(5, StartTurn, GoAway, MoveStep, ArrowHit);
		itsPhase = enumBabyPhase.STANDBY;
	}

	private void StartTurn()
	{
		itsPhase = enumBabyPhase.GOOUT;
		itsMotor.SetPosition(itsStartPosition, 2);
		itsMotor.StartMove(2, 0.3f, 0.2f);
	}

	private void GoAway()
	{
	}

	private void MoveStep()
	{
		// New moves are issued only while the baby is more than 1 unit from the aunt horizontally;
		// once closer, no move is requested, and it waits for PickUp.
		if (itsPhase == enumBabyPhase.GOOUT && 1f < Mathf.Abs(itsAunt.position.x - itsTransform.position.x))
		{
			itsMotor.StartMove(2, 0.3f, 0.2f);
		}
	}

	public void PickUp()
	{
		itsPhase = enumBabyPhase.STANDBY;
		itsMotor.Reset();
	}

	private void ArrowHit(float theDistance)
	{
		AudioClipPlayer.PlayOuchGirl();
		itsMotor.AddScore(-300);
	}
}
