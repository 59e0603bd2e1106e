// Stand-in for the Highlighting System's Highlighter, a renderer effect: it keeps whether a constant
// highlight is on and its colour, nothing more.
using UnityEngine;

namespace HighlightingSystem
{
    public class Highlighter : MonoBehaviour
    {
        public bool seeThrough;

        public bool isConstantOn { get; private set; }
        public Color constantColor { get; private set; }

        public void ConstantOn(Color color, float time)
        {
            isConstantOn = true;
            constantColor = color;
        }

        public void ConstantOff(float time) => isConstantOn = false;
    }
}
