using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Component to play a button's sounds.
/// </summary>
public class UISoundPlayer : MonoBehaviour, ISelectHandler, IPointerClickHandler, ISubmitHandler
{
    [SerializeField] private UIStyles Styles;

    [Space]
    [SerializeField] private bool PlayOnSelect = true;
    [SerializeField] private bool PlayOnClick = true;

    private Selectable SelectableComponent;

    /// <summary>
    /// Minimum gap in seconds between any two UI sounds, e.g. a select at 1.00 blocks a click until
    /// 1.10.
    /// </summary>
    private const float SOUND_TIME_THRESHOLD = 0.1f;
    /// <summary>
    /// Static, so the throttle is shared by every button: hovering onto a button and clicking it in
    /// the same frame plays only one sound.
    /// </summary>
    private static float LastSoundPlayedTime = 0f;


    /// <summary>
    /// Unlike UISelectOnPointerEnter, a Selectable is not required, so this may be null.
    /// </summary>
    private void Awake()
    {
        SelectableComponent = GetComponent<Selectable>();
    }

    /// <summary>
    /// Called when selected (fired from EventSystem).
    /// </summary>
    /// <param name="eventData"></param>
    public void OnSelect(BaseEventData eventData)
    {
        // Disabled
        if (PlayOnSelect == false)
        {
            return;
        }

        // Not available
        if (IsAvailable() == false)
        {
            return;
        }

        // Play only 1 sound every X seconds
        if (CheckTime() == false)
        {
            return;
        }

        // Sound
        SoundManager.Instance.PlaySound(Styles.SelectSound);
    }

    /// <summary>
    /// Called when clicked (fired from EventSystem).
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerClick(PointerEventData eventData)
    {
        // Disabled
        if (PlayOnClick == false)
        {
            return;
        }

        // Not available
        if (IsAvailable() == false)
        {
            return;
        }

        // Play only 1 sound every X seconds
        if (CheckTime() == false)
        {
            return;
        }

        // Sound
        SoundManager.Instance.PlaySound(Styles.ClickSound);
    }

    /// <summary>
    /// Called when submitted (fired from EventSystem).
    /// </summary>
    /// <param name="eventData"></param>
    public void OnSubmit(BaseEventData eventData)
    {
        // Disabled
        if (PlayOnClick == false)
        {
            return;
        }

        // Not available
        if (IsAvailable() == false)
        {
            return;
        }

        // Play only 1 sound every X seconds
        if (CheckTime() == false)
        {
            return;
        }

        // Sound
        SoundManager.Instance.PlaySound(Styles.ClickSound);
    }

    /// <summary>
    /// Comprueba si se puede reproducir el sonido
    /// </summary>
    /// <returns></returns>
    private bool CheckTime()
    {
        bool ret;

        // Time.time is scaled time; with timeScale at 0 it stops advancing, so after the first
        // sound every later one is blocked while it stays frozen.
        float currentTime = Time.time;
        if (currentTime >= LastSoundPlayedTime + SOUND_TIME_THRESHOLD)
        {
            ret = true;
            // Only accepted sounds move the window forward; rejected attempts do not extend the
            // wait.
            LastSoundPlayedTime = currentTime; // This overrides the old value
        }
        else
        {
            ret = false;
        }

        return ret;
    }

    /// <summary>
    /// Comprueba si el selectable esta activo
    /// </summary>
    private bool IsAvailable()
    {
        // Lets the component work on objects that are not selectables.
        if(SelectableComponent == null)
        {
            // No component, always available (sounds)
            return true;
        }

        if (SelectableComponent.IsInteractable() == false || SelectableComponent.IsActive() == false)
        {
            return false;
        }

        return true;
    }
}
