// Stand-in for Unity's UI module (not rebuilt): an Image and a Text that only hold what is set on them.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }
}
