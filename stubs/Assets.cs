// Stand-ins for two store assets that are not on this machine: the UI Extensions colour picker
// and the orbit camera. They hold the values the game sets and reads; nothing is drawn or moved.
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions.ColorPicker
{
    public class ColorPickerControl : MonoBehaviour
    {
        public UnityEvent<Color> onValueChanged = new UnityEvent<Color>();

        private Color current = new Color(1, 1, 1);

        // The listeners hear only a real change of colour.
        public Color CurrentColor
        {
            get { return current; }
            set
            {
                if (!value.Equals(current))
                {
                    current = value;
                    onValueChanged.Invoke(current);
                }
            }
        }
    }
}

public class UltimateOrbitCamera : MonoBehaviour
{
    public Transform target;
}
