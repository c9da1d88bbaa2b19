/*
 * Runs the player's archer as a phase machine. Post raises the sprite; after a cooldown, the mouse
 * tracker steers the aim through SetAngle and charges and releases shots through ButtonAction.
 * Rest lowers the sprite and turns input off. Update adds up charge time during SHOOT, and when a
 * WAIT cooldown ends it picks POST or AIM from the current sprite. These methods share
 * itsArcherPhase, itsSpriteIndex and itsShootPower. A release or a cancelled charge returns to
 * WAIT with the guide and tracker disabled. RefMoving reports whether a raise or lower coroutine
 * is still running.
 */
using System.Collections;
using UnityEngine;

public class ArcherController : MonoBehaviour
{
	public MouseTracker itsMouseTracker;
	public Transform itsSubGuide;
	private Transform itsTransform;
	private SpriteRenderer itsRenderer;
	private GameQuiverManager itsQuiver;
	private GameObject itsGuide;
	private Transform itsGuideAim;
	private Transform itsPowerPointer;
	private Sprite[] itsSprite;
	private int itsSpriteIndex;
	private float itsPostPosition;
	private float itsWaitTime;
	/// <summary>
	/// Starts below -50 so the first angle bucket is sprite 0, which matches the sprite Start
	/// shows.
	/// </summary>
	private float itsAngle = -100f;
	private float itsShootPower;
	private bool itsMovingFlag;
	/// <summary>
	/// Phases are compared by order (WAIT &lt;= phase, POST &lt;= phase), so WAIT, POST, AIM and
	/// SHOOT must stay last and in this order.
	/// </summary>
	private enum enumArcherPhase
	{
		INIT = 0,
		REST,
		WAIT,
		POST,
		AIM,
		SHOOT
	}
	private enumArcherPhase itsArcherPhase;
	private Vector3 itsPowerEuler = new Vector3(0f, 0f, 0f);
	private void Start()
	{
		itsTransform = transform;
		itsRenderer = GetComponent<SpriteRenderer>();
		itsQuiver = GetComponent<GameQuiverManager>();
		itsGuide = itsTransform.Find("Guide").gameObject;
		itsGuideAim = itsGuide.transform.Find("AimPivot");
		itsPowerPointer = itsGuide.transform.Find("PowerMeter").Find("PowerPointer");
		itsSprite = GameSpriteProvider.GetArcher();
		itsRenderer.sprite = itsSprite[0];
		itsGuide.GetComponent<SpriteRenderer>().sprite = GameSpriteProvider.GetArchGuide();
		itsGuideAim.Find("Aim").GetComponent<SpriteRenderer>().sprite = GameSpriteProvider.GetArchAim();
		itsGuide.transform.Find("PowerMeter").GetComponent<SpriteRenderer>().sprite = GameSpriteProvider.GetPowerMeter();
		itsPowerPointer.GetComponent<SpriteRenderer>().sprite = GameSpriteProvider.GetPowerPointer();
		// Target height for Post, 0.75 above the starting height; Rest goes down to 0.8 below it.
		itsPostPosition = itsTransform.localPosition.y + 0.75f;
		// SetAngle ignores every call until Post has run, because REST sorts before WAIT.
		itsMouseTracker.SetDelegate(SetAngle, ButtonAction);
		itsArcherPhase = enumArcherPhase.REST;
	}
	private void Update()
	{
		if (itsArcherPhase == enumArcherPhase.SHOOT)
		{
			itsShootPower += Time.deltaTime;
			// The pointer sweeps 150 degrees per second held, capped at 2 seconds: 0s gives 60, 1s
			// gives -90, and 2s or more stays at -240.
			itsPowerEuler.z = 60f - Mathf.Min(itsShootPower, 2f) * 150f;
			itsPowerPointer.localEulerAngles = itsPowerEuler;
			itsSubGuide.localEulerAngles = itsPowerEuler;
		}
		else if (itsArcherPhase == enumArcherPhase.WAIT && itsWaitTime < Time.time)
		{
			// Sprite 0 (angle below -50) means the bow is lowered, so the archer stays in POST
			// until SetAngle raises the aim.
			itsArcherPhase = ((itsSpriteIndex == 0) ? enumArcherPhase.POST : enumArcherPhase.AIM);
			itsGuide.SetActive(true);
			itsMouseTracker.SetActive(true);
		}
	}
	public void Post()
	{
		itsMovingFlag = true;
		AudioClipPlayer.PlayPost();
		StartCoroutine("PostSequence");
	}
	private IEnumerator PostSequence()
	{
		Vector3 thePosition = itsTransform.localPosition;
		float thePositionY = thePosition.y;
		while (thePositionY < itsPostPosition)
		{
			// Rises at 0.75 units per second, so the full 0.75 climb takes about one second; the
			// last frame is clamped to the target.
			thePositionY += 0.75f * Time.deltaTime;
			if (thePositionY < itsPostPosition)
			{
				thePosition.y = thePositionY;
			}
			else
			{
				thePosition.y = itsPostPosition;
			}
			itsTransform.localPosition = thePosition;
			yield return null;
		}
		yield return new WaitForSeconds(0.5f);
		// Update reads this cooldown, then shows the guide and enables the tracker.
		itsWaitTime = Time.time + 0.5f;
		itsArcherPhase = enumArcherPhase.WAIT;
		itsMovingFlag = false;
	}
	public void Rest()
	{
		itsMovingFlag = true;
		itsArcherPhase = enumArcherPhase.REST;
		itsGuide.SetActive(false);
		itsMouseTracker.SetActive(false);
		// Resetting the sprite index here means the next cooldown after Post resolves to POST.
		itsSpriteIndex = 0;
		itsRenderer.sprite = itsSprite[0];
		StartCoroutine("RestSequence");
	}
	private IEnumerator RestSequence()
	{
		Vector3 thePosition = itsTransform.localPosition;
		float thePositionY = thePosition.y;
		// Rest height is 0.8 below the post height, which is 0.05 below the height Start saw.
		float theRestPosition = itsPostPosition - 0.8f;
		yield return new WaitForSeconds(0.2f);
		while (theRestPosition < thePositionY)
		{
			thePositionY -= 0.75f * Time.deltaTime;
			if (theRestPosition < thePositionY)
			{
				thePosition.y = thePositionY;
			}
			else
			{
				thePosition.y = theRestPosition;
			}
			itsTransform.localPosition = thePosition;
			yield return null;
		}
		itsMovingFlag = false;
	}
	private void SetAngle(float theAngle)
	{
		if (enumArcherPhase.WAIT <= itsArcherPhase)
		{
			itsAngle = theAngle;
			itsGuideAim.localEulerAngles = new Vector3(0f, 0f, -itsAngle);
			int theSpriteIndex;
			// Buckets: below -50 gives sprite 0, -50 up to 7.5 gives 1, 7.5 up to 27.5 gives 2,
			// and 27.5 or more gives 3; for example, 10 picks 2.
			if (itsAngle < 7.5f)
			{
				theSpriteIndex = (itsAngle < -50f) ? 0 : 1;
			}
			else
			{
				theSpriteIndex = (itsAngle < 27.5f) ? 2 : 3;
			}
			if (theSpriteIndex != itsSpriteIndex)
			{
				itsSpriteIndex = theSpriteIndex;
				itsRenderer.sprite = itsSprite[itsSpriteIndex];
				// In WAIT the sprite follows the aim, but the phase is left for Update to choose.
				if (enumArcherPhase.POST <= itsArcherPhase)
				{
					if (itsArcherPhase == enumArcherPhase.SHOOT)
					{
						// Dropping the aim below -50 while charging cancels the shot: no arrow
						// flies, the same reset as a release runs, and the cooldown is 0.5
						// seconds.
						if (itsSpriteIndex == 0)
						{
							itsArcherPhase = enumArcherPhase.POST;
							itsShootPower = 0f;
							itsPowerEuler.z = 60f;
							itsPowerPointer.localEulerAngles = itsPowerEuler;
							itsSubGuide.localEulerAngles = itsPowerEuler;
							itsSubGuide.gameObject.SetActive(false);
							itsWaitTime = Time.time + 0.5f;
							itsArcherPhase = enumArcherPhase.WAIT;
							itsGuide.SetActive(false);
							itsMouseTracker.SetActive(false);
						}
					}
					else
					{
						itsArcherPhase = ((itsSpriteIndex == 0) ? enumArcherPhase.POST : enumArcherPhase.AIM);
					}
				}
			}
		}
	}
	private void ButtonAction(bool theAction)
	{
		if (theAction)
		{
			// A press only starts a charge in AIM; in any other phase it just beeps.
			if (itsArcherPhase == enumArcherPhase.AIM)
			{
				itsShootPower = 0f;
				itsSubGuide.gameObject.SetActive(true);
				itsArcherPhase = enumArcherPhase.SHOOT;
			}
			else
			{
				AudioClipPlayer.PlayBeep();
			}
		}
		else
		{
			// A release outside SHOOT, including one after a cancel, does nothing.
			if (itsArcherPhase != enumArcherPhase.SHOOT)
			{
				return;
			}
			float theShootAngle;
			float theShootPower;
			float theWaitTime = 0.4f;
			AudioClipPlayer.PlayArcher();
			// Up to 1 second held, power equals the held time and there is no spread. From 1 to
			// 1.5, power stays 1, spread grows to ±5 degrees and cooldown grows by up to 0.6
			// seconds. From 1.5 to 2, power fades from 1 to 0.5, spread reaches ±20 and cooldown
			// goes from 1.0 to 3.0. At 2 or more, these stay at 0.5, ±20 and 3.0. Example at 1.75:
			// spread ±12.5, power 0.75, cooldown 2.0.
			if (itsShootPower <= 1f)
			{
				theShootAngle = itsAngle;
				theShootPower = itsShootPower;
			}
			else if (itsShootPower <= 1.5f)
			{
				theShootAngle = itsAngle + Random.Range(-10f, 10f) * (itsShootPower - 1f);
				theShootPower = 1f;
				theWaitTime += (itsShootPower - 1f) * 1.2f;
			}
			else if (itsShootPower < 2f)
			{
				theShootAngle = itsAngle + Random.Range(-30f, 30f) * (itsShootPower - 1.333333f);
				theShootPower = 1f - (itsShootPower - 1.5f);
				theWaitTime += 0.6f + (itsShootPower - 1.5f) * 4f;
			}
			else
			{
				theShootAngle = itsAngle + Random.Range(-30f, 30f) * 0.666667f;
				theShootPower = 0.5f;
				theWaitTime += 2.6f;
			}
			// If the quiver returns null no arrow flies, but the power reset and cooldown below
			// still apply.
			itsQuiver.GetArrow()?.ShootArrow(itsTransform.position, theShootAngle, theShootPower);
			itsShootPower = 0f;
			itsPowerEuler.z = 60f;
			itsPowerPointer.localEulerAngles = itsPowerEuler;
			itsSubGuide.localEulerAngles = itsPowerEuler;
			itsSubGuide.gameObject.SetActive(false);
			itsWaitTime = Time.time + theWaitTime;
			itsArcherPhase = enumArcherPhase.WAIT;
			itsGuide.SetActive(false);
			itsMouseTracker.SetActive(false);
		}
	}
	/// <summary>
	/// True while PostSequence or RestSequence is running.
	/// </summary>
	public bool RefMoving()
	{
		return itsMovingFlag;
	}
}
