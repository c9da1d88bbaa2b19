using System.IO;
using UnityEngine;

/// <summary>
/// Reads and writes the bytes of the user data file in Application.persistentDataPath.
/// </summary>
public class UserDataManager : MonoBehaviour {

    [SerializeField]
    private string          itsFileName = "UserData.bin";


    //==============================
    // public method
    //==============================
    /// <summary>
    /// Returns null when there is no file yet.
    /// </summary>
    public byte[] ReadBytes() {

        string      thePath = Path.Combine( Application.persistentDataPath, itsFileName );

        return File.Exists( thePath ) ? File.ReadAllBytes( thePath ) : null;
    }

    public void WriteBytes( byte[] theData ) {

        File.WriteAllBytes( Path.Combine( Application.persistentDataPath, itsFileName ), theData );
    }
}
