using UnityEngine;

/// <summary>
/// A hotspot of a room: its collider is what the cursor hovers and clicks, and its interaction
/// type picks the cursor shown over it.
/// </summary>
[RequireComponent(typeof(Collider2D))]
public class InteractableObject : MonoBehaviour
{
    /// <summary>
    /// Kinds of hotspot, one per cursor of the Cursor Config (its sprite index is the value + 1;
    /// index 0 is the default cursor).
    /// </summary>
    public enum InteractionTypes
    {
        /// <summary>Something to look at.</summary>
        Look,
        /// <summary>Something to use, open, press or take.</summary>
        Interact,
        /// <summary>A way to another room.</summary>
        Door
    }

    /// <summary>
    /// Cursor shown while hovering this object.
    /// </summary>
    public InteractionTypes InteractionType;

    private Collider2D Collider;

    private void Awake()
    {
        Collider = GetComponent<Collider2D>();
    }

    /// <summary>
    /// Turns the hotspot on or off: a disabled collider is neither hovered nor clicked.
    /// </summary>
    public void Enable(bool Value)
    {
        if (Collider == null)
            Collider = GetComponent<Collider2D>();

        Collider.enabled = Value;
    }
}
