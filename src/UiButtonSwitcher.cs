using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Turns the Button beside it on and off, as a help tab does for the page shown.
/// </summary>
public class UiButtonSwitcher : MonoBehaviour {

    public void SetInteractable( bool theValue ) {

        GetComponent<Button>().interactable = theValue;
    }
}
