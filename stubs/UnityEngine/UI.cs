// Stand-in for Unity's UI components: plain holders that keep what is set.
namespace UnityEngine
{
    public class RectTransform : Behaviour { }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        string content = "";
        /// <summary>Keeps "" for null, as Unity's Text does.</summary>
        public string text { get => content; set => content = value ?? ""; }
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1f;
    }

    public class Slider : Behaviour { public float value; }
    public class Toggle : Behaviour { public bool isOn; }
    public class InputField : Behaviour { public string text = ""; }
    public class Scrollbar : Behaviour { public float value; }
    public class ContentSizeFitter : Behaviour { }
}
