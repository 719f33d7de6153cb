using UnityEngine;

using System.IO;

/// <summary>
/// Makes sure a style file exists at a fixed path.
/// </summary>
public class StyleController : MonoBehaviour {
    void Start() {

        if (!File.Exists("style.uss")) {
            // File.Create returns an open stream that is never closed here, so the file stays held
            // open.
            File.Create("style.uss");
            return;
        }
        Resources.Load("style.uss");
    }

    void Update() {

    }
}
