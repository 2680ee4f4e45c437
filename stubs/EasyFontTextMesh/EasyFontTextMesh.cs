// Stand-in for the EasyFontTextMesh text component: keeps its text.
using UnityEngine;

public class EasyFontTextMesh : MonoBehaviour
{
    public string _text = "";

    public string Text { get { return _text; } set { _text = value; } }

    public void RefreshMeshEditor() { }
}
