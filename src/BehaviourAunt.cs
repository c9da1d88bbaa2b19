/*
 * Scripts the aunt's trip to fetch the baby. She walks from x 0.5 until she is close to the baby,
 * picks it up, and walks back until local x reaches -0.7. She then looks round and returns to x
 * 0.5 before Reset. Each hit costs 200.
 */
using System.Collections;
using UnityEngine;

public class BehaviourAunt : MonoBehaviour
{
	public Transform itsBaby;

	private readonly Vector2 itsStartPosition = new Vector2(0.5f, 0f);

	private Transform itsTransform;

	private GameTargetMotor itsMotor;

	private enum enumAuntPhase
	{
		INIT = 0,
		STANDBY = 1,
		GOOUT = 2,
		RETURN1 = 3,
		RETURN2 = 4
	}

	private enumAuntPhase itsPhase;

	private void Start()
	{
		itsTransform = transform;
		itsMotor = GetComponent<GameTargetMotor>();
		itsMotor.Setup(4, StartTurn, GoAway, MoveStep, ArrowHit);
		itsPhase = enumAuntPhase.STANDBY;
	}

	private void StartTurn()
	{
		itsPhase = enumAuntPhase.GOOUT;
		itsMotor.SetPosition(itsStartPosition, 2);
		itsMotor.StartMove(2, 1f, 0.4f);
	}

	private void GoAway()
	{
	}

	private void MoveStep()
	{
		AudioClipPlayer.PlayFootAunt();
		if (itsPhase == enumAuntPhase.GOOUT)
		{
			// The gap is measured in world space because the baby is another transform; a gap
			// under 0.2 ends the walk out.
			if (itsTransform.position.x - itsBaby.position.x < 0.2f)
			{
				itsPhase = enumAuntPhase.RETURN1;
				StartCoroutine("ReturnSequence");
			}
			else
			{
				itsMotor.StartMove(2, 1f, 0.4f);
			}
		}
		else if (itsPhase == enumAuntPhase.RETURN1)
		{
			// Keeps walking in direction 3 while local x is below -0.7, then pauses in RETURN2 for
			// LookBackSequence: face 2, face 3, then walk, 1.3 seconds in all.
			if (itsTransform.localPosition.x < -0.7f)
			{
				itsMotor.StartMove(3, 1f, 0.4f);
				return;
			}
			itsPhase = enumAuntPhase.RETURN2;
			StartCoroutine("LookBackSequence");
		}
		else if (itsTransform.localPosition.x < 0.5f)
		{
			itsMotor.StartMove(3, 1f, 0.4f);
		}
		else
		{
			itsPhase = enumAuntPhase.STANDBY;
			itsMotor.Reset();
		}
	}

	private IEnumerator ReturnSequence()
	{
		yield return new WaitForSeconds(0.3f);
		// Makes the baby switch to STANDBY and Reset; the itsBaby object must carry a
		// BehaviourBaby.
		itsBaby.GetComponent<BehaviourBaby>().PickUp();
		yield return new WaitForSeconds(0.3f);
		itsMotor.SetDirection(3);
		yield return new WaitForSeconds(0.2f);
		itsMotor.StartMove(3, 1f, 0.4f);
	}

	private IEnumerator LookBackSequence()
	{
		yield return new WaitForSeconds(0.5f);
		itsMotor.SetDirection(2);
		yield return new WaitForSeconds(0.5f);
		itsMotor.SetDirection(3);
		yield return new WaitForSeconds(0.3f);
		itsMotor.StartMove(3, 1f, 0.4f);
	}

	private void ArrowHit(float theDistance)
	{
		AudioClipPlayer.PlayOuchGirl();
		itsMotor.AddScore(-200);
	}
}
