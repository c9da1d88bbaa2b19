/*
 * Runs a scripted walk-on. The girl enters at x 5.1 and walks until x drops below 0.8, then
 * squeals twice and kicks. On her next step she turns and walks back until x reaches 2, then hands
 * control back with Reset. GoAway and ArrowHit are empty, so hits and go-away requests have no
 * effect on her.
 */
using System.Collections;
using UnityEngine;

public class BehaviourAngryGirl : MonoBehaviour
{
	private readonly Vector2 itsStartPosition = new Vector2(5.1f, 2.25f);

	private Transform itsTransform;

	private GameTargetMotor itsMotor;

	private enum enumAngryGirlPhase
	{
		INIT = 0,
		STANDBY = 1,
		GOOUT = 2,
		ANGRY = 3,
		RETURN = 4
	}

	private enumAngryGirlPhase itsPhase;

	private void Start()
	{
		itsTransform = transform;
		itsMotor = GetComponent<GameTargetMotor>();
		itsMotor.Setup(2, StartTurn, GoAway, MoveStep, ArrowHit);
		itsPhase = enumAngryGirlPhase.STANDBY;
	}

	private void StartTurn()
	{
		itsPhase = enumAngryGirlPhase.GOOUT;
		itsMotor.SetPosition(itsStartPosition, 2);
		itsMotor.StartMove(2, 1f, 0.3f);
	}

	private void GoAway()
	{
	}

	private void MoveStep()
	{
		AudioClipPlayer.PlayFootGirl();
		if (itsPhase == enumAngryGirlPhase.GOOUT)
		{
			if (itsTransform.localPosition.x < 0.8f)
			{
				itsPhase = enumAngryGirlPhase.ANGRY;
				// Angry1Sequence plays two squeals 0.1 seconds apart and starts the kick 0.4
				// seconds after the second one.
				StartCoroutine("Angry1Sequence");
			}
			else
			{
				itsMotor.StartMove(2, 1f, 0.3f);
			}
		}
		else if (itsPhase == enumAngryGirlPhase.ANGRY)
		{
			AudioClipPlayer.PlayOuchMan();
			StartCoroutine("Angry2Sequence");
		}
		else if (itsTransform.localPosition.x < 2f)
		{
			itsMotor.StartMove(3, 1f, 0.3f);
		}
		else
		{
			itsPhase = enumAngryGirlPhase.STANDBY;
			itsMotor.Reset();
		}
	}

	private IEnumerator Angry1Sequence()
	{
		AudioClipPlayer.PlayOuchGirl();
		yield return new WaitForSeconds(0.1f);
		AudioClipPlayer.PlayOuchGirl();
		yield return new WaitForSeconds(0.4f);
		itsMotor.StartKick();
	}

	private IEnumerator Angry2Sequence()
	{
		yield return new WaitForSeconds(0.3f);
		itsMotor.SetDirection(3);
		yield return new WaitForSeconds(0.3f);
		itsPhase = enumAngryGirlPhase.RETURN;
		itsMotor.StartMove(3, 1f, 0.3f);
	}

	private void ArrowHit(float theDistance)
	{
	}
}
