/*
 * Holds inspector-set arrays of tags, color types and colors, plus a ColorType enum naming four UI
 * states; it has no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIColorSwitcher : MonoBehaviour
{
    public string[] tags;
    public UIColorSwitcher.ColorType[] colorTypes;

    public Color[] colors;

    public enum ColorType
    {
        Normal,
        Highlighted,
        Pressed,
        Disabled,
    }
}
