/*
 * Connects a slider to the sibling AudioVolumeManager. Slider events set a target position, and a
 * coroutine moves the applied position toward it while a looping test sound plays. The sequence
 * runs while the left mouse button is held or the target is not yet reached, then saves the
 * preference and stops the sound. Start relies on Awake having found both sibling components.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

//============================================================
//============================================================
/// <summary>
/// Volume slider that plays a looping test sound while dragging and eases the actual volume
/// toward the slider value.
/// </summary>
public class AudioVolumeSettingSd : MonoBehaviour
{
    [SerializeField] private Slider itsAudioVolumeSlider;
    [SerializeField] private bool isSelfAvail;

    /// <summary>
    /// Shows the position divided by ten, so 1000 reads as 100.
    /// </summary>
    [SerializeField] private TextProxy itsAudioVolumeDisplay;

    private AudioVolumeManager itsAudioVolumeManager;
    private LoopAudio itsLoopAudio;

    private float itsTargetPosition;
    private float itsCurrentPosition;

    /// <summary>
    /// Gates slider input and is mirrored into the slider's interactable state.
    /// </summary>
    private bool isOperationAvail;
    /// <summary>
    /// Set while a sequence is active, so further slider events only move the target instead of
    /// starting another coroutine and sound.
    /// </summary>
    private bool isAudioTestOn;

    private void Awake() {

        itsAudioVolumeManager = GetComponent<AudioVolumeManager>();

        itsLoopAudio = GetComponent<LoopAudio>();
    }

    //============================================================
    // 初期化
    //============================================================
    private void Start() {

        itsTargetPosition = itsAudioVolumeManager.RefVolumePosition();
        itsCurrentPosition = itsTargetPosition;

        // Without notify, so setting the initial value does not fire the slider's value-changed
        // event or start the test sound.
        itsAudioVolumeSlider.SetValueWithoutNotify(itsCurrentPosition);
        itsAudioVolumeDisplay.text = (itsCurrentPosition / 10.0f).ToString("N0");

        SetOperationAvail(isSelfAvail);
    }
    //============================================================
    //============================================================
    public void SetOperationAvail(bool theValue) {

        isOperationAvail = theValue;
        itsAudioVolumeSlider.interactable = theValue;
    }

    //============================================================
    // 音量の変更
    //============================================================
    public void ChangeAudioVolume(float theValue) {

        if (isOperationAvail) {

            if (!isAudioTestOn) {

                itsLoopAudio.PlayAudio(0.25f);
                isAudioTestOn = true;
                // Started by name, the same form the settle step below uses to restart it.
                StartCoroutine("AudioTestSequence");
            }

            itsTargetPosition = theValue;
            itsAudioVolumeDisplay.text = Mathf.RoundToInt(theValue / 10.0f).ToString();
        }
    }
    //============================================================
    // 連続再生
    //============================================================
    private IEnumerator AudioTestSequence() {

        while (Input.GetMouseButton(0) || (itsTargetPosition != itsCurrentPosition)) {

            if (itsTargetPosition != itsCurrentPosition) {

                if (itsTargetPosition < itsCurrentPosition) {

                    // Moves 4000 position units per second, so a full 1000-unit swing takes about
                    // 0.25 s; the following clamp stops any overshoot past the target.
                    itsCurrentPosition -= 4000.0f * Time.deltaTime;

                    if (itsCurrentPosition < itsTargetPosition) { itsCurrentPosition = itsTargetPosition; }
                }
                else {

                    itsCurrentPosition += 4000.0f * Time.deltaTime;

                    if (itsTargetPosition < itsCurrentPosition) { itsCurrentPosition = itsTargetPosition; }
                }

                // The applied volume follows the eased value, rounded to a whole position.
                itsAudioVolumeManager.SetVolumePosition(Mathf.RoundToInt(itsCurrentPosition));
            }

            yield return null;
        }

        yield return new WaitForSeconds(0.1f);

        // A slider move during the settle wait found this sequence still on, so it goes on easing.
        if (itsTargetPosition != itsCurrentPosition) {

            StartCoroutine("AudioTestSequence");
            yield break;
        }

        // Prefs are written once per sequence, after easing and the 0.1 s settle, rather than on
        // every slider event.
        itsAudioVolumeManager.SavePrefs();
        isAudioTestOn = false;
        itsLoopAudio.StopAudio(0.5f);
    }
}
