// A plain stand-in for Unity's UI and TextMesh Pro components: they keep what the scripts set and
// draw nothing. The host clicks a Button by calling its onClick.
namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, selectedColor, disabledColor;
        public float colorMultiplier;
    }

    public class Button : Behaviour
    {
        public ColorBlock colors;
        public System.Action onClick;
    }

    public class Image : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text;
    }
}
