// Stands in for UnityEngine.GUI (the immediate-mode debug GUI): nothing is drawn and nothing can be
// clicked, so a button is never pressed.
namespace UnityEngine
{
    public static class GUI
    {
        public static bool Button(Rect position, string text) { return false; }
    }
}
