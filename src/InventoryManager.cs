using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controls the appearance and content of the inventory.
/// </summary>
public class InventoryManager : MonoBehaviour, IResettable
{
	/// <summary>
	/// Anchored vertical offset of the inventory when it's not displayed (used for the hide/show animation).
	/// </summary>
	[SerializeField]
    private float HideAnimationOffset = 50.0f;

    /// <summary>
    /// All possible items.
    /// </summary>
    [SerializeField]
	private ItemsData Data;

    /// <summary>
    /// All images for the items.
    /// </summary>
    [SerializeField]
    private Image[] ItemImages;

    /// <summary>
    /// Current sprites being displayed.
    /// </summary>
    private List<Sprite> Sprites;

	/// <summary>
	/// Current game state.
	/// </summary>
	private GameState State;

    /// <summary>
    /// Current inventory value (hide to show).
    /// </summary>
    private float ShowValue;

    /// <summary>
    /// Default vertical position of the inventory when the animation is finished.
    /// </summary>
    private float DefaultYPosition;

    /// <summary>
    /// Old inventory value (to properly perform the show animation).
    /// </summary>
    private float OldShowValue;

    /// <summary>
    /// Determines if the inventory is forced to be hidden.
    /// </summary>
    public bool ForcedHidden { get; private set; }

    /// <summary>
    /// Rect transform of this object.
    /// </summary>
    private RectTransform Rect;

	/// <summary>
	/// This object's canvas group.
	/// </summary>
	private CanvasGroup Group;

    /// <summary>
    /// Called when the script is loaded.
    /// </summary>
    private void Awake()
	{
        // Get and save the reference of the rect transform and canvas group.
		Rect = GetComponent<RectTransform>();
		// Awake runs InitializeHide, which reads Rect and Group, so both must be fetched first.
		Group = GetComponent<CanvasGroup>();

        // Initialize the hide procecss.
		InitializeHide();
	}

	/// <summary>
	/// Called when initializing the component, usually when ready to start (after Awake).
	/// </summary>
	private void Start()
	{
        // Initialize the list of sprites to display.
        Sprites = new List<Sprite>(ItemImages.Length);

        // Get and remember the game state.
		State = GameManager.Instance.GameState;
	}

    /// <summary>
    /// Updates the script.
    /// </summary>
    private void Update()
	{
        // While paused, both the show animation and the inventory refresh stop, and the inventory
        // stays where it was.
        if (GameManager.Instance.CurrentRoom.IsPaused)
        {
            return;
        }

        // Remember the current input value to show the inventory.
        ShowValue = InputManager.Instance.ShowInventory;

        // Process the show/hide.
        ProcessShow();

        // Process the inventory.
        ProcessInventory();
    }

    /// <summary>
    /// Process all inventory items.
    /// </summary>
    private void ProcessInventory()
    {
        // If the input is false...
        if (ShowValue == 0.0f)
        {
            // Do not process the inventory.
            return;
        }

        // Clear the sprites list.
        Sprites.Clear();

        // Determine what items have been obtained and add them to the sprites list.

        if (State.Bedroom2DrawersKey == 1)
        {
            // The sprite order follows the order of these checks, not the order in which items
            // were picked up. Two different states can add the same sprite, such as SmallKey here
            // and for the water valve.
            Sprites.Add(Data.GetItem(ItemsData.ItemIDs.SmallKey).ItemSprite);
        }

        // A state value of 1 means the item is held. Any other value, including a later state
        // after use, shows nothing.
        if (State.Bedroom1Key == 1)
        {
            Sprites.Add(Data.GetItem(ItemsData.ItemIDs.Key).ItemSprite);
        }

        // This adds a second SmallKey sprite when both small keys are held at the same time.
        if (State.WaterValveKey == 1)
        {
            Sprites.Add(Data.GetItem(ItemsData.ItemIDs.SmallKey).ItemSprite);
        }

        // This shares the Key sprite with the bedroom key, so holding both keys shows two
        // identical icons.
        if (State.OfficeKey == 1)
        {
            Sprites.Add(Data.GetItem(ItemsData.ItemIDs.Key).ItemSprite);
        }

        // Each battery is counted on its own, so holding both batteries shows two Battery icons.
        if (State.Battery1 == 1)
        {
            Sprites.Add(Data.GetItem(ItemsData.ItemIDs.Battery).ItemSprite);
        }

        // This is the second battery and uses the same sprite as the first.
        if (State.Battery2 == 1)
        {
            Sprites.Add(Data.GetItem(ItemsData.ItemIDs.Battery).ItemSprite);
        }

        // Items held when the value equals 1 are shown; any other value hides the item.
        if (State.Level == 1)
        {
            Sprites.Add(Data.GetItem(ItemsData.ItemIDs.Level).ItemSprite);
        }

        // Shown only when the state value is exactly 1.
        if (State.Lighter == 1)
        {
            Sprites.Add(Data.GetItem(ItemsData.ItemIDs.Lighter).ItemSprite);
        }

        // Shown only when the state value is exactly 1.
        if (State.Pliers == 1)
        {
            Sprites.Add(Data.GetItem(ItemsData.ItemIDs.Pliers).ItemSprite);
        }

        // Shown only when the state value is exactly 1.
        if (State.Sweater == 1)
        {
            Sprites.Add(Data.GetItem(ItemsData.ItemIDs.Sweater).ItemSprite);
        }

        // Shown only when the state value is exactly 1.
        if (State.Lockpick == 1)
        {
            Sprites.Add(Data.GetItem(ItemsData.ItemIDs.Lockpick).ItemSprite);
        }

        // A value of 1 shows the empty tube and 2 shows the filled tube. Any other value shows no
        // tube.
        if (State.TestTube == 1)
        {
            Sprites.Add(Data.GetItem(ItemsData.ItemIDs.TestTube).ItemSprite);
        }
		else if (State.TestTube == 2)
		{
			// The filled tube replaces the empty one, so a slot is never shown for both.
			Sprites.Add(Data.GetItem(ItemsData.ItemIDs.TestTubeFilled).ItemSprite);
		}

        // The beaker takes a single slot, and its contents choose which sprite fills it.
        if (State.Beaker == 1)
        {
			// Contents 0 to 3 map to distinct sprites, and every other value falls through to the
			// adhesive sprite.
			if (State.BeakerContents == 0)
			{
				Sprites.Add(Data.GetItem(ItemsData.ItemIDs.Beaker).ItemSprite);
			}
			else if (State.BeakerContents == 1)
			{
				// Contents value 1 is the resin state.
				Sprites.Add(Data.GetItem(ItemsData.ItemIDs.BeakerResin).ItemSprite);
			}
			else if (State.BeakerContents == 2)
			{
				// Contents value 2 is the blood state.
				Sprites.Add(Data.GetItem(ItemsData.ItemIDs.BeakerBlood).ItemSprite);
			}
			else if (State.BeakerContents == 3)
			{
				// Contents value 3 is the blood and resin state.
				Sprites.Add(Data.GetItem(ItemsData.ItemIDs.BeakerBloodAndResin).ItemSprite);
			}
			else
			{
				// This catches every value outside 0 to 3, including negative ones.
				Sprites.Add(Data.GetItem(ItemsData.ItemIDs.BeakerAdhesive).ItemSprite);
			}
        }

        // Shown only when the state value is exactly 1.
        if (State.Plank == 1)
        {
            Sprites.Add(Data.GetItem(ItemsData.ItemIDs.Plank).ItemSprite);
        }

        // Shown only when the state value is exactly 1.
        if (State.Organ == 1)
        {
            Sprites.Add(Data.GetItem(ItemsData.ItemIDs.Organ).ItemSprite);
        }

        // Unlike the other items, any value of 1 or more shows the master key.
        if (State.MasterKey >= 1)
        {
            Sprites.Add(Data.GetItem(ItemsData.ItemIDs.MasterKey).ItemSprite);
        }

        // Shown only when the state value is exactly 1.
        if (State.MedalPiece1 == 1)
        {
            Sprites.Add(Data.GetItem(ItemsData.ItemIDs.MedalPiece1).ItemSprite);
        }

        // Shown only when the state value is exactly 1.
        if (State.MedalPiece2 == 1)
        {
            Sprites.Add(Data.GetItem(ItemsData.ItemIDs.MedalPiece2).ItemSprite);
        }

        // The medal shows for values 1 and 2, and is hidden for 0 or 3 and above.
        if (State.Medal == 1 || State.Medal == 2)
        {
            Sprites.Add(Data.GetItem(ItemsData.ItemIDs.Medal).ItemSprite);
        }

        // For every sprite...
        for (int i = 0; i < ItemImages.Length; i++)
        {
            // If the sprite item image to show is defined...
            if (i < Sprites.Count)
            {
                // Enable the sprite item image.
                ItemImages[i].enabled = true;

                // Assign the item sprite.
                ItemImages[i].sprite = Sprites[i];
            }
            // Else...
            else
            {
                // Disable the item image.
                ItemImages[i].enabled = false;
            }
        }
    }

    /// <summary>
    /// Resets this object.
    /// </summary>
    public void Reset()
    {
        // Force the inventory to possibly be shown again.
        ForceHide(false);
    }

    /// <summary>
    /// Initializes the inventory to the amount where it's hidden.
    /// </summary>
    private void InitializeHide()
    {
        // Remember the default position and assume that the original position is one where the inventory is hidden.
        DefaultYPosition = Rect.anchoredPosition.y;

        // Set the old value to 1.
        OldShowValue = 1.0f;

        // Initialize the the show process.
        ProcessShow();
    }

	/// <summary>
	/// Processes the inventory to hide/show if the conditions are met.
	/// </summary>
	private void ProcessShow()
	{
        // If the inventory is forced to be hidden...
        if (ForcedHidden)
        {
            // Do not update.
            return;
        }

        // If the inventory value has changed...
		if (ShowValue != OldShowValue)
		{
            // Update the alpha and vertical offset of the the group.
			Group.alpha = ShowValue;
			// With ShowValue 0.5 and an offset of 50, the inventory sits 25 above DefaultYPosition
			// at half alpha.
			Rect.anchoredPosition = new Vector2(0.0f, DefaultYPosition + (1.0f - ShowValue) * HideAnimationOffset);

            // Refresh the old value.
			OldShowValue = ShowValue;
		}
	}

    /// <summary>
    /// Forces the inventory to be hidden or not.
    /// </summary>
    /// <param name="Value">Value that determines if the inventory will be forced to be hidden or not.</param>
    public void ForceHide(bool Value = true)
    {
        // Update the forced hide value.
        ForcedHidden = Value;

        // If the value is true...
        if (Value)
        {
            // Force the value to appear hidden.
            OldShowValue = 1.0f;

            // Update the alpha and vertical offset.
            Group.alpha = 0.0f;
            // This moves the inventory below its default position, while the normal hidden pose in
            // ProcessShow lies above it.
            Rect.anchoredPosition = new Vector2(0.0f, DefaultYPosition - HideAnimationOffset);
        }
    }
}
