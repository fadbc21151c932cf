// Stand-in for TextMesh Pro (TMPro), not its code: a UI text with its colour; nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        public string text { get; set; } = "";

        public float alpha
        {
            get => color.a;
            set => color = new Color(color.r, color.g, color.b, value);
        }
    }
}
