// Stand-in for the Unity engine's UI: the members that src/ calls, and what a host needs to run them.
using System;

namespace UnityEngine.UI {
    public class Text : MonoBehaviour {
        public string text = "";
    }

    public class Button : MonoBehaviour {
        // The handlers that a scene wires to the button, called by the host on a click.
        public Action onClick;
    }

    public class InputField : MonoBehaviour {
        static InputField focused;
        public string text = "";

        public void Select() => focused = this;

        // Typed text goes to the field that has the focus.
        public static void Type(string typed) {
            if (focused != null) focused.text += typed;
        }

        internal static void ClearFocus() => focused = null;
    }
}
