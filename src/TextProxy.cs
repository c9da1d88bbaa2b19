using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gets and sets the text of the UI Text beside it.
/// </summary>
public class TextProxy : MonoBehaviour {

    public string text {

        get { return GetComponent<Text>().text; }

        set { GetComponent<Text>().text = value; }
    }
}
