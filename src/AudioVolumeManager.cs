/*
 * Keeps a volume position from 0 to 1000, persisted in PlayerPrefs under a configurable key, and
 * maps it to AudioListener.volume on an exponential curve. Awake loads and applies the position,
 * and SetVolumePosition applies later changes. SavePrefs writes the position only when it is
 * called.
 */
using UnityEngine;

public class AudioVolumeManager : MonoBehaviour {

    /// <summary>
    /// An empty key turns off both loading and saving, leaving the default position in use.
    /// </summary>
    [SerializeField] private string itsPrefsKey;

    [SerializeField] private int itsDefaultPosition;

    private int itsCurrentPosition;
    //============================================================
    //============================================================
    private void Awake() {

        if (0 < itsPrefsKey.Length) {

            itsCurrentPosition = Mathf.Clamp(PlayerPrefs.GetInt(itsPrefsKey, itsDefaultPosition), 0, 1000);
        }
        else {

            itsCurrentPosition = Mathf.Clamp(itsDefaultPosition, 0, 1000);
        }

        SetAudioVolume(itsCurrentPosition);
    }
    //============================================================
    //============================================================
    public void SetVolumePosition(int thePosition) {

        itsCurrentPosition = Mathf.Clamp(thePosition, 0, 1000);
        SetAudioVolume(itsCurrentPosition);
    }

    //============================================================
    //============================================================
    public int LinearToPosition(float theLinearPosition) {

        // Inverse of the curve in SetAudioVolume: a linear 1 gives log base 101 of 101, position
        // 1000; 0.09 gives log base 101 of 10, about 0.499, position 499. The result is not
        // clamped.
        return Mathf.RoundToInt(Mathf.Log(theLinearPosition * 100.0f + 1.0f, 101.0f) * 1000.0f);
    }
    //============================================================
    //============================================================
    public int RefVolumePosition() {

        return itsCurrentPosition;
    }
    //============================================================
    //============================================================
    public void SavePrefs() {

        if (0 < itsPrefsKey.Length) {

            PlayerPrefs.SetInt(itsPrefsKey, itsCurrentPosition);
        }
    }
    //============================================================
    //============================================================
    private void SetAudioVolume(int thePosition) {

        // Position p maps to (101^(p/1000) - 1) / 100: 0 gives 0, 1000 gives 1, and 500 gives
        // about (10.05 - 1) / 100 ≈ 0.09.
        AudioListener.volume = Mathf.Clamp01((Mathf.Pow(101.0f, thePosition * 0.001f) - 1.0f) / 100.0f);
    }
}
