// Stand-in for Unity's UI (UnityEngine.UI): plain components that keep what the scripts set; a
// Button calls its listeners when the host clicks it while it is enabled.
using System;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Slider : Behaviour
    {
        public float value;
        public float maxValue;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public Action onClick;
    }
}
