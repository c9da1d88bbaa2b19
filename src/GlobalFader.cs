/*
 * Runs one full-screen Image cover whose state is held in statics, so callers reach it through
 * static methods without a reference. Awake shows the cover opaque, and Start runs the opening
 * sequence, which either fades in by itself or leaves the cover closed. After that the phase gates
 * each request: FadeIn and FadeColor are accepted only from CLOSE, and FadeOut only from OPEN. An
 * accepted fade ends by setting the next phase and then calling the pending done callback, and
 * OnDestroy resets the per-scene state.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

//============================================================
//  フェーダー
//============================================================
/// <summary>
/// Scene-wide full-screen fader held in static state; the phase decides which fade request is
/// accepted.
/// </summary>
public class GlobalFader : MonoBehaviour {
    /// <summary>
    /// Seconds the cover stays opaque before the opening step; below 0.02, or with quick start, it
    /// waits one frame instead.
    /// </summary>
    [SerializeField] private float itsDelayTime;

    private Image itsImage;
    /// <summary>
    /// Optional; when present it is enabled while the cover is shown and disabled once a fade-in
    /// completes.
    /// </summary>
    private BoxCollider2D itsCollider;

    private static GlobalFader itsInstance;
    /// <summary>
    /// Survives OnDestroy, so the colour captured by the first Awake or given to SetDefaultColor
    /// carries into later scenes.
    /// </summary>
    private static bool itsDefaultColorFlag = false;
    private static Color itsDefaultColor;
    private static Color itsFadeColor;
    private static float itsFadeSpeed;
    /// <summary>
    /// A negative value means no automatic fade-in after the opening delay; SetStartAction sets it
    /// and OnDestroy resets it to -1.
    /// </summary>
    private static float itsStartFadeInTime = -1.0f;
    private static bool itsQuickStartFlag = false;
    private static Action itsOpenSignal;
    /// <summary>
    /// A single pending callback shared by all fades; a new request replaces an earlier one that
    /// has not yet fired.
    /// </summary>
    private static Action itsDoneSignal;

    /// <summary>
    /// Member order matters: SetStartAction and SetDefaultColor compare phases with &lt; and &lt;=,
    /// so INIT and AWAKE mean before Start and DELAY covers the opening wait.
    /// </summary>
    private static enumFaderPhase itsPhase = enumFaderPhase.INIT;

    private enum enumFaderPhase {
        INIT = 0,
        AWAKE,
        DELAY,
        CLOSE,
        OPEN,
        FADEIN,
        FADEOUT,
        FADECOLOR,
    }

    //============================================================
    // 開始時処理
    //============================================================
    private void Awake() {

        itsInstance = this;

        itsImage = GetComponent<Image>();
        itsCollider = GetComponent<BoxCollider2D>();

        // Only the first Awake reads the colour from the Image; later instances reuse the stored
        // default.
        if (itsDefaultColorFlag == false) {

            itsDefaultColor = itsImage.color;
            itsDefaultColorFlag = true;
        }

        // 開始時は不透明の状態で表示する
        Color theColor = itsDefaultColor;

        theColor.a = 1.0f;

        itsImage.color = theColor;
        itsImage.enabled = true;

        if (itsCollider) { itsCollider.enabled = true; }

        itsPhase = enumFaderPhase.AWAKE;
    }

    //============================================================
    // 開始シーケンスの起動
    //============================================================
    private void Start() {

        itsPhase = enumFaderPhase.DELAY;
        StartCoroutine(OpeningSequence());
    }
    //============================================================
    //============================================================
    private IEnumerator OpeningSequence() {

        if (itsQuickStartFlag || itsDelayTime < 0.02f) {

            yield return null;
        }
        else {

            yield return new WaitForSeconds(itsDelayTime);
        }

        if (itsOpenSignal != null) {

            itsOpenSignal.Invoke();
            // Cleared after use so the open callback fires once per opening.
            itsOpenSignal = null;
        }

        if (0.0f <= itsStartFadeInTime) {

            // 一定の待機時間後にフェードインを自動で開始する設定だったなら

            //--------------------
            //  一定時間でフェードインするように設定する
            //--------------------
            itsFadeSpeed = 1.0f / Mathf.Clamp(itsStartFadeInTime, 0.1f, 10.0f);
            // Speed is alpha per second: a start time of 0.5 gives 2 per second, so the cover
            // clears in 0.5 s. Times are clamped to the range 0.1 to 10 s.
            itsPhase = enumFaderPhase.FADEIN;
            itsInstance.StartCoroutine(itsInstance.FadeInSequence());
        }
        else {

            // 一定の待機時間後にフェードインを自動で開始する設定で無ければ
            // 処理を終了するデリゲートだけ起動する

            itsPhase = enumFaderPhase.CLOSE;
            // With no automatic fade-in the cover stays opaque and the phase becomes CLOSE, so a
            // later FadeIn or FadeColor is accepted.
            SendDoneSignal();
        }
    }
    //============================================================
    //============================================================
    public static void FadeIn(float theFadeTime, Action theDoneSignal) {

        if (itsPhase == enumFaderPhase.CLOSE) {

            itsFadeSpeed = 1.0f / Mathf.Clamp(theFadeTime, 0.1f, 10.0f);
            itsDoneSignal = theDoneSignal;
            itsPhase = enumFaderPhase.FADEIN;
            itsInstance.StartCoroutine(itsInstance.FadeInSequence());
        }
        else {

            // A denied request still calls its callback at once, so a caller waiting on it carries
            // on.
            print("GlobalFader: FadeIn denied");

            if (theDoneSignal != null) {

                theDoneSignal.Invoke();
            }
        }
    }
    //============================================================
    //============================================================
    private IEnumerator FadeInSequence() {

        // Keeps the current RGB, such as a colour left by FadeOut or FadeColor, and fades only
        // alpha, always starting from fully opaque.
        Color theCurrentColor = itsImage.color;
        float theAlpha = 1.0f;

        // Alpha starts changing only after two frames.
        yield return null;
        yield return null;

        while (0.0f < theAlpha) {

            theAlpha -= itsFadeSpeed * Time.deltaTime;
            theCurrentColor.a = Mathf.Max(theAlpha, 0.0f);
            itsImage.color = theCurrentColor;

            yield return null;
        }

        // The image is disabled at the end, so in the OPEN phase nothing is drawn.
        itsImage.enabled = false;
        if (itsCollider) { itsCollider.enabled = false; }

        // The phase is set before the callback, so the callback may issue the next fade and have
        // it accepted.
        itsPhase = enumFaderPhase.OPEN;
        SendDoneSignal();
    }
    //============================================================
    //============================================================
    public static void FadeOut(float theFadeTime, Action theDoneSignal) {

        FadeOut(theFadeTime, itsDefaultColor, theDoneSignal);
    }

    //============================================================
    // 指定色へのフェードアウト
    //============================================================
    public static void FadeOut(float theFadeTime, Color theTargetColor, Action theDoneSignal) {

        if (itsPhase == enumFaderPhase.OPEN) {

            itsFadeColor = theTargetColor;
            itsFadeSpeed = 1.0f / Mathf.Clamp(theFadeTime, 0.1f, 10.0f);
            itsDoneSignal = theDoneSignal;
            itsPhase = enumFaderPhase.FADEOUT;
            itsInstance.StartCoroutine(itsInstance.FadeOutSequence());
        }
        else {

            print("GlobalFader: FadeOut denied");

            if (theDoneSignal != null) {

                theDoneSignal.Invoke();
            }
        }
    }
    //============================================================
    //============================================================
    private IEnumerator FadeOutSequence() {

        // Starts from the target colour at alpha 0 and ignores the image's current colour.
        Color theCurrentColor = itsFadeColor;
        float theAlpha = 0.0f;

        // The collider goes on at once, but the image only after the two-frame wait.
        if (itsCollider) { itsCollider.enabled = true; }

        yield return null;
        yield return null;

        itsImage.enabled = true;

        while (theAlpha < 1.0f) {

            theAlpha += itsFadeSpeed * Time.deltaTime;
            theCurrentColor.a = Mathf.Min(theAlpha, 1.0f);
            itsImage.color = theCurrentColor;

            yield return null;
        }

        itsPhase = enumFaderPhase.CLOSE;
        SendDoneSignal();
    }
    //============================================================
    // 色を補間して変更する
    //============================================================
    public static void FadeColor(float theFadeTime, Color theTargetColor, Action theDoneSignal) {

        if (itsPhase == enumFaderPhase.CLOSE) {

            itsFadeColor = theTargetColor;
            itsFadeSpeed = 1.0f / Mathf.Clamp(theFadeTime, 0.1f, 10.0f);
            itsDoneSignal = theDoneSignal;
            itsPhase = enumFaderPhase.FADECOLOR;
            itsInstance.StartCoroutine(itsInstance.FadeColorSequence());
        }
        else {

            print("GlobalFader: FadeColor denied");

            if (theDoneSignal != null) {

                theDoneSignal.Invoke();
            }
        }
    }
    //============================================================
    //============================================================
    private IEnumerator FadeColorSequence() {

        // Interpolates from the current colour, alpha included, to the target. Color.Lerp clamps
        // the rate, so the last step past 1 lands exactly on the target.
        Color theStartColor = itsImage.color;
        float theRate = 0.0f;

        yield return null;
        yield return null;

        while (theRate < 1.0f) {

            theRate += itsFadeSpeed * Time.deltaTime;

            Color theCurrentColor = Color.Lerp(theStartColor, itsFadeColor, theRate);
            itsImage.color = theCurrentColor;

            yield return null;
        }

        itsPhase = enumFaderPhase.CLOSE;
        SendDoneSignal();
    }
    //============================================================
    //============================================================
    private void SendDoneSignal() {

        if (itsDoneSignal != null) {

            // Cleared before invoking, so a callback that starts another fade can register its own
            // done callback without it being wiped afterwards. HelpManager's CloseHelpStep does
            // this by calling FadeIn with a callback from inside a FadeOut callback.
            Action theDoneSignal = itsDoneSignal;
            itsDoneSignal = null;
            theDoneSignal.Invoke();
        }
    }

    //============================================================
    // フェードの色を変更する
    //============================================================
    public static void SetDefaultColor(Color theColor) {

        itsDefaultColor = theColor;
        itsDefaultColorFlag = true;

        // Before the opening sequence runs, the covering image takes the new colour at once,
        // still opaque as in Awake.
        if ((itsPhase <= enumFaderPhase.DELAY) && itsInstance) {

            itsInstance.itsImage.color = new Color(theColor.r, theColor.g, theColor.b, 1.0f);
        }
    }

    //============================================================
    // 開始時のフェードインと開始・終了時の処理を登録する
    //============================================================
    public static void SetStartAction(float theFadeTime, Action theOpenSignal, Action theDoneSignal) {

        // Accepted only before this fader's Start has moved the phase to DELAY; later calls are
        // ignored.
        if (itsPhase < enumFaderPhase.DELAY) {

            itsStartFadeInTime = theFadeTime;
            itsOpenSignal = theOpenSignal;
            itsDoneSignal = theDoneSignal;
        }
    }

    // クイックスタートフラグありのバージョン
    public static void SetStartAction(float theFadeTime, Action theDoneSignal, bool theQuickStartFlag = false) {

        if (itsPhase < enumFaderPhase.DELAY) {

            SetStartAction(theFadeTime, null, theDoneSignal);

            // The quick-start flag is set only through this overload; the other overload leaves it
            // unchanged.
            itsQuickStartFlag = theQuickStartFlag;
        }
    }
    //============================================================
    // 演出の終了処理を登録する
    //============================================================
    public static void SetStartDelegate(Action theDoneSignal) {

        if (itsPhase < enumFaderPhase.DELAY) {

            itsDoneSignal = theDoneSignal;
        }
    }
    //============================================================
    //============================================================
    private void OnDestroy() {

        // Start settings, callbacks and phase are reset so the next fader begins at INIT; the
        // default colour is kept.
        itsStartFadeInTime = -1.0f;
        itsQuickStartFlag = false;
        itsPhase = enumFaderPhase.INIT;
        itsOpenSignal = null;
        itsDoneSignal = null;
    }
}
