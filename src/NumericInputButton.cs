using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Represents an arrow button to select or change a number.
/// </summary>
[RequireComponent(typeof(Image))]
public class NumericInputButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler
{
    /// <summary>
    /// Determines what the buton has to do when pressed.
    /// </summary>
    private enum NumericInputButtonModes : int
    {
        /// <summary>
        /// The button sends +1 in Increment mode and -1 otherwise.
        /// </summary>
        Increment = 0,
        /// <summary>
        /// Any mode other than Increment sends -1.
        /// </summary>
        Decrement
    }

    /// <summary>
    /// Manager of the window where this button belongs to.
    /// </summary>
    [SerializeField]
    private NumericInputManager NumericInputMgr;

    /// <summary>
    /// Image component of the button.
    /// </summary>
    [SerializeField, Space]
    private Image ArrowImage;

    /// <summary>
    /// Sprite to show when the button is being hovered.
    /// </summary>
    [SerializeField]
    private Sprite HoverSprite;

    /// <summary>
    /// Index of the number to modify/select.
    /// </summary>
    [SerializeField, Space()]
    private int NumberIndex;

    /// <summary>
    /// Mode of this button.
    /// </summary>
    [SerializeField]
    private NumericInputButtonModes ButtonMode;

    /// <summary>
    /// Sprite to show when the button is not being hovered.
    /// </summary>
    private Sprite NormalSprite;

    /// <summary>
    /// Called when the component is loaded.
    /// </summary>
    private void Awake()
    {
        // Remember the normal sprite.
        NormalSprite = ArrowImage.sprite;
    }

    /// <summary>
    /// Called when the pointer enters the element.
    /// </summary>
    /// <param name="eventData">Event data.</param>
    public void OnPointerEnter(PointerEventData eventData)
    {
        // Update the button image.
        ArrowImage.sprite = HoverSprite;

        // Select its respective number.
        NumericInputMgr.SelectNumber(NumberIndex);
    }

    /// <summary>
    /// Called when the pointer exits the element.
    /// </summary>
    /// <param name="eventData">Event data.</param>
    public void OnPointerExit(PointerEventData eventData)
    {
        // Update the button image.
        ArrowImage.sprite = NormalSprite;
    }

    /// <summary>
    /// Called when the pointer is pressed down.
    /// </summary>
    /// <param name="eventData">Event data.</param>
    public void OnPointerDown(PointerEventData eventData)
    {
        // If the mouse left button was pressed...
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            // Change the number based on this button's mode.
            NumericInputMgr.ChangeNumber(NumberIndex, ButtonMode == NumericInputButtonModes.Increment ? (sbyte) 1 : (sbyte) -1);
        }
    }
}
