using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Change the event system's selected object to this object
/// for nice per-frame transitions
/// </summary>
[RequireComponent(typeof(Selectable))]
public class UISelectOnPointerEnter : MonoBehaviour, IPointerEnterHandler
{
    private Selectable selectable;

    /// <summary>
    /// Selectable is guaranteed by RequireComponent, so the lookup here does not return null.
    /// </summary>
    private void Awake()
    {
        selectable = GetComponent<Selectable>();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Disabled or inactive buttons must not steal selection from the current one.
        if (!selectable.IsActive() || !selectable.IsInteractable())
        {
            return;
        }

        EventSystem eventSystem = EventSystem.current;
        // No EventSystem may exist during scene transitions.
        if (eventSystem != null)
        {
            eventSystem.SetSelectedGameObject(gameObject);
        }
    }
}
