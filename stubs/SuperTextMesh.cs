// Stand-in for Super Text Mesh: a text component that shows its text on the console.
using UnityEngine;

public class SuperTextMesh : MonoBehaviour
{
    public Color color;
    private string shown;
    public string text
    {
        get { return shown; }
        set { shown = value; Engine.Log(gameObject.name + ": " + value); }
    }
}
