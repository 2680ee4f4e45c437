// Stand-in for Unity's uGUI (UnityEngine.UI) Text and Toggle, as the GDPR popup uses them.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
        public Font font;
    }

    public class Toggle : MonoBehaviour
    {
        public bool isOn;
    }
}
