/*
 * Holds shared UI style settings in an asset made from the Create menu: selectable colors and
 * font, sounds, normal and disabled text colors, and navigation sizes and spacing. UISoundPlayer
 * plays its SelectSound and ClickSound.
 */
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "UIStyles", menuName = "UIStyles")]
public class UIStyles : ScriptableObject
{
    [HeaderAttribute("Selectable")]
    public ColorBlock Colors;
    public Font TextFont;

    [HeaderAttribute("Sounds")]
    public AudioClip SelectSound;
    public AudioClip HoverSound;
    public AudioClip ClickSound;

    [HeaderAttribute("Texts")]
    public Color NormalTextColor = Color.white;
    public Color DisabledTextColor = Color.gray;

    /// <summary>
    /// Colores disponibles para los textos
    /// </summary>
    public enum TextTypes
    {
        Normal,
        Disabled
    }

    [HeaderAttribute("Navigation")]
    public float PositionY = 80;
    public float IconSize = 60;
    public int TextSize = 40;
    public float SpaceAfterIcon = 10;
    public float SpaceAfterText = 30;
}
