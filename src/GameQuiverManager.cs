using UnityEngine;

/// <summary>
/// Keeps up to 10 arrows, created lazily and reused once they are back in STANDBY.
/// </summary>
public class GameQuiverManager : MonoBehaviour
{
    public GameObject itsArrowPrefab;
    private Transform itsTransform;
    private int itsArrowCount = 0;
    private GameArrowController[] itsArrows = new GameArrowController[10];
    private Vector3 itsBasePosition;
    private Quaternion itsBaseRotation;

    void Start()
    {
        itsTransform = transform;
        itsBasePosition = itsTransform.position + new Vector3(2f, 0f, 0f); // HACK: the quiver is settled on Archer's left shoulder.
        itsBaseRotation = Quaternion.Euler(0f, 0f, -90f); // HACK: Note: the quiver looks standing up (Right) from Archer's shoulder.
    }

    public GameArrowController GetArrow()
    {
        int theIndex = -1;
        // Try find any loaded arrows in quiver.
        for (int i=0; i < itsArrowCount; ++i)
        {
            // Takes the last free arrow, not the first.
            if (itsArrows[i].RefStandby()) theIndex = i;
        }
        // Otherwise, anytime get a new arrow in quiver until 10.
        if (theIndex < 0 && itsArrowCount < 10)
        {
            // Each new arrow is offset 0.1 to the right, so the tenth sits at +0.9.
            Vector3 theOffset = Vector3.right * itsArrowCount * 0.1f;
            GameObject theArrowSet = Instantiate(itsArrowPrefab, itsBasePosition + theOffset, itsBaseRotation, itsTransform);
            theArrowSet.name = "Arrow" + itsArrowCount.ToString("D2");
            itsArrows[itsArrowCount] = theArrowSet.GetComponent<GameArrowController>();
            theIndex = itsArrowCount;
            itsArrowCount++;
        }
        // Find upper arrow. If nothing exist, return null.
        if (0 <= theIndex) return itsArrows[theIndex];
        else return null;
    }
}
