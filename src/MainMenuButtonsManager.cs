/*
 * A window holding the main-menu buttons. It starts non-interactable. Show hides Load when there
 * is no game state and hides Extras when no ending is completed. HideButtons remembers the
 * selected object, which OnOpen restores; on the first open OnOpen chooses a default instead.
 */
using UnityEngine.UI;
using UnityEngine;

public class MainMenuButtonsManager: WindowManager
{
    [SerializeField]
    private CanvasGroup Group;

    [SerializeField]
    private Button NewGameButton, LoadGameButton, ExtrasButton;

	private GameObject LastSelectedObject;

    protected override void Awake()
    {
        base.Awake();

        // The canvas group is assigned before SetInteractable uses the window's group.
        WindowCanvasGroup = Group;

        SetInteractable(false);
    }

    public void Show()
    {
        // Show stops early when Initialize returns false.
        if (!Initialize()) return;

        // The buttons are only deactivated here and never reactivated by this class.
        if (!GameManager.Instance.GameState.IsThereGameState)
        {
            LoadGameButton.gameObject.SetActive(false);
        }

        if (!GameManager.Instance.GameData.IsAnyEndingCompleted)
        {
            ExtrasButton.gameObject.SetActive(false);
        }
    }

    public void HideButtons()
    {
        // The selection is captured before Hide runs.
        LastSelectedObject = GetSelected();

        Hide();
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        if (LastSelectedObject == null)
        {
            // With no remembered selection, Load is preferred when a game state exists, otherwise
            // New Game.
            if (GameManager.Instance.GameState.IsThereGameState)
            {
                LoadGameButton.Select();
            }
            else
            {
                NewGameButton.Select();
            }
        }
        else
        {
            Select(LastSelectedObject);
        }
    }
}
