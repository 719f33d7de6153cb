/*
 * Creates an empty style.uss file if absent, otherwise loads that name from Resources.
 */
using UnityEngine;

using System.IO;

public class StyleController : MonoBehaviour {
    void Start() {

        if (!File.Exists("style.uss")) {
            File.Create("style.uss").Dispose();
            return;
        }
        Resources.Load("style.uss");
    }

    void Update() {

    }
}
