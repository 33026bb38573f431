// Stand-in for TextMesh Pro (namespace TMPro): only the members that the scripts in src/ use.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text { get; set; }
    }

    /// <summary>The selected entry; -1 while a dropdown with a placeholder has none.</summary>
    public class TMP_Dropdown : Behaviour
    {
        public int value { get; set; }
    }
}
