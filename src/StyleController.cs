using UnityEngine;

using System.IO;

/// <summary>
/// Makes sure a style file exists at a fixed path.
/// </summary>
public class StyleController : MonoBehaviour {
    void Start() {

        if (!File.Exists("C:\\Users\\Nutzer\\newJumpAndRun\\Breakout\\Assets\\style.uss")) {
            // File.Create returns an open stream that is never closed here, so the file stays held
            // open.
            File.Create("C:\\Users\\Nutzer\\newJumpAndRun\\Breakout\\Assets\\style.uss");
            return;
        }
        Resources.Load("C:\\Users\\Nutzer\\newJumpAndRun\\Breakout\\Assets\\style.uss");
    }

    void Update() {

    }
}
