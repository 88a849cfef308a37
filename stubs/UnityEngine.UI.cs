// Stand-in for Unity's UI: the text and slider values that the scripts write.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    /// <summary>
    /// As in Unity, the value stays between minValue and maxValue.
    /// </summary>
    public class Slider : Component
    {
        public float minValue, maxValue = 1;
        float current;

        public float value
        {
            get { return current; }
            set { current = System.Math.Clamp(value, minValue, maxValue); }
        }
    }
}
