/*
 * Flies one arrow under gravity and air drag, turning it along its path, and reports a hit to the
 * target's GameTargetMotor. The quiver uses RefStandby to find idle arrows for reuse. ShootArrow
 * launches an arrow, and Update steps its flight each frame. A hit, or passing x -19, puts the
 * arrow back in the pose cached in Awake.
 */
using UnityEngine;

public class GameArrowController : MonoBehaviour
{
    private enum enumArrowPhase { INIT, STANDBY, FLYING, HIT };
    public float itsUnitSpeed;
    public float itsGravity;
    public float itsAirDrag;
    private Transform itsTransform;
    private SpriteRenderer itsRenderer;
    private Vector3 itsBasePosition;
    private Quaternion itsBaseRotation;
    private Vector3 itsVelocity;
    private enumArrowPhase itsPhase;

    void Awake()
    {
        itsTransform = transform;
        itsRenderer = GetComponent<SpriteRenderer>();
        itsRenderer.sprite = GameSpriteProvider.GetArrow();
        itsBasePosition = itsTransform.position;
        itsBaseRotation = itsTransform.rotation;
        itsPhase = enumArrowPhase.STANDBY;
    }

    void Update()
    {
        if (itsPhase == enumArrowPhase.FLYING)
        {
            itsTransform.Translate(itsVelocity * Time.deltaTime, Space.Self); // FLYING corresponds to StandUp World.
            if (itsTransform.localPosition.x < -19f)
            {
                ResetArrow();
            }
            else
            {
                // Velocity is stored along the arrow's local axis, and converting it to world
                // space lets gravity pull straight down.
                Vector3 theVelocity = itsTransform.TransformVector(itsVelocity);
                Vector3 theDrag = theVelocity - Vector3.up * itsGravity * Time.deltaTime;
                // The new speed is the length after gravity, multiplied by 1 - drag*dt; for
                // example, 10 units/s with drag 0.1 and dt 0.02 becomes about 10 * 0.998. The
                // direction stays local, and the rotation below turns the arrow.
                itsVelocity = itsVelocity.normalized * theDrag.magnitude * (1f - itsAirDrag * Time.deltaTime);
                // Vector3.Angle is unsigned, so the arrow always turns by a positive z angle.
                itsTransform.Rotate(0f, 0f, Vector3.Angle(theVelocity, theDrag));
            }
        }
    }

    void OnTriggerEnter2D(Collider2D theTarget)
    {
        if (itsPhase == enumArrowPhase.FLYING)
        {
            itsPhase = enumArrowPhase.HIT;
            AudioClipPlayer.PlayHit();
            // The distance is the arrow's negated local x, so the further left the hit, the larger
            // the value passed to the target.
            theTarget.GetComponent<GameTargetMotor>()?.ArrowHit(-itsTransform.localPosition.x);
            ResetArrow();
        }
    }

    public void ShootArrow(Vector3 theStartPosition, float theStartAngle, float theStartPower)
    {
        itsTransform.position = theStartPosition;
        itsTransform.eulerAngles = new Vector3(0f, 0f, -theStartAngle); // Note: theta is negative, since (x,z) is StandUp-World and z is not around y.
        // Launch speed is itsUnitSpeed times the power, along the arrow's local left.
        itsVelocity = itsUnitSpeed * theStartPower * Vector3.left; // theta is counter clockwise.
        itsPhase = enumArrowPhase.FLYING;
    }

    public void ResetArrow()
    {
        itsTransform.position = itsBasePosition;
        itsTransform.rotation = itsBaseRotation;
        itsPhase = enumArrowPhase.STANDBY;
    }

    public bool RefStandby()
    {
        return itsPhase == enumArrowPhase.STANDBY;
    }
}
