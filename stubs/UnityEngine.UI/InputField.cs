// Stands in for UnityEngine.UI.InputField: holds the text typed into it; there is no keyboard.
namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        public string text { get; set; } = "";
    }
}
