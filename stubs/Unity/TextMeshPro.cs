// Stands in for TextMeshPro's API for this project: a UI label with its text and face colour.
using UnityEngine;

namespace TMPro
{
    public sealed class TextMeshProUGUI : Behaviour
    {
        public string text = "";
        public Color32 faceColor = new Color32(255, 255, 255, 255);
    }
}
