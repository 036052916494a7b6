using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controls the window where the player receives an item.
/// </summary>
public class GetItemManager : WindowManager
{
    /// <summary>
    /// Text component referenced to show the description of the item.
    /// </summary>
    [SerializeField, Header("References")]
    private Text DescriptionText;

    /// <summary>
    /// Item data with the info of all items.
    /// </summary>
    [SerializeField]
    private ItemsData Data;

    /// <summary>
    /// Prefab of the item renderer object.
    /// </summary>
    [SerializeField]
    private GameObject Renderer;

    /// <summary>
    /// UI image of the waiting state.
    /// </summary>
    [SerializeField]
    private Image WaitingImage;

    /// <summary>
    /// UI image of the button state.
    /// </summary>
    [SerializeField]
    private Image ButtonImage;

    /// <summary>
    /// Audio clip to play when a new item has been get.
    /// </summary>
    [SerializeField, Header("Audio clips")]
    private AudioClip GetItemAudioClip;

    /// <summary>
    /// Time before the window can be exited.
    /// </summary>
    private float Timer;

    /// <summary>
    /// Callback function to call when the window exits.
    /// </summary>
    private Action ExitWindowCallback;

    /// <summary>
    /// This window mesh renderer instance.
    /// </summary>
    private ItemRenderer RendererInstance;

	/// <summary>
    /// Updates the component.
    /// </summary>
    private void Update()
    {
        // While the room is paused the countdown and the interact check both freeze, so the wait
        // never runs out behind a pause screen.
        if (GameManager.Instance.CurrentRoom.IsPaused)
        {
            // Returning here also skips the interact check, so pressing interact while paused can
            // never close the window.
            return;
        }

        // If the timer has not reached zero...
        if (Timer > 0.0f)
        {
            // Decrement the timer.
            Timer -= Time.deltaTime;

            // If the timer still not reached 0...
            if (Timer > 0.0f)
            {
                // Update the waiting image.
                WaitingImage.fillAmount = 1.0f - Timer;
            }
            // Else...
            else
            {
                // Set the timer to 0.
                Timer = 0.0f;

                // Disable the waiting image.
                WaitingImage.enabled = false;

                // Enable the button image.
                ButtonImage.enabled = true;
            }
        }
        // Else, if the interact button has been pressed...
        else if (InputManager.Instance.Interact)
        {
            // Hide the window.
            Hide();
        }
    }

    /// <summary>
    /// Opens the window.
    /// </summary>
    /// <param name="ItemID">ID of the item to show.</param>
    /// <param name="ExitWindowCallback">Callback function to call when the window exits.</param>
    public void Show(ItemsData.ItemIDs ItemID, Action ExitWindowCallback)
    {
        // Initialize the window.
        if (!Initialize())
        {
            // If initialization fails, the sound, mesh, callback and timer all stay as they were
            // from the previous showing.
            return;
        }

        // Play the item get sound.
        SoundManager.Instance.PlaySound(GetItemAudioClip);

        // Enable the waiting image.
        WaitingImage.enabled = true;

        // Disable the button image.
        ButtonImage.enabled = false;

        // Get the data of the desired item.
        ItemsData.ItemData ItemData = Data.GetItem(ItemID);

        // Load the item mesh from its resource path.
        LoadMesh(ItemData.ResourcePath);

        // Set the item description.
        DescriptionText.text = GameManager.Instance.LocalizationManager.GetText(ItemData.GetItemTextID);

        // Remember the exit window callback.
        this.ExitWindowCallback = ExitWindowCallback;

        // Set the timer.
        Timer = 1.0f;

        // Set the waiting image.
        WaitingImage.fillAmount = 0.0f;
    }

    /// <summary>
    /// Called when the window has been completely hidden.
    /// </summary>
    protected override void OnHidden()
    {
        // Call the base function.
        base.OnHidden();

        // Unload the mesh renderer.
        RendererInstance.Unload();

        // If the exit window callback has been assigned...
        if (ExitWindowCallback != null)
        {
            // Call it.
            ExitWindowCallback();
        }
    }

    /// <summary>
    /// Loads the mesh of the item.
    /// </summary>
    /// <param name="ResourcePath">Resources path of the mesh to load.</param>
    private void LoadMesh(string ResourcePath)
    {
        // If the renderer has not been instantiated yet...
        if (RendererInstance == null)
        {
            // Instantiate it.
            GameObject RendererGO = Instantiate(Renderer);

            // Get its renderer component.
            RendererInstance = RendererGO.GetComponent<ItemRenderer>();
        }

        // Load the renderer.
        RendererInstance.Load(ResourcePath);
    }
}
