/*
 * Serves as a single access point to the game's UI sub-managers, which are wired up in the
 * Inspector. The Instance getter creates the UI on first use by cloning a prefab loaded from
 * Resources at "Managers/UI Manager", takes the UIManager from the clone's first child, and keeps
 * the clone root alive across scene loads. ResetUI restores the shared UI state, and DestroyUI
 * removes the whole clone.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
    [SerializeField] private CanvasGroup _UICanvasGroup;

    [Space()]
    [SerializeField] private CursorBehaviour _Cursor;

    [Space()]
    [SerializeField] private TextBoxManager _TextBoxManager;
    [SerializeField] private InventoryManager _InventoryManager;
    [SerializeField] private GetItemManager _GetItemManager;
    [SerializeField] private InventoryHelpManager _InventoryHelpManager;
    [SerializeField] private NumericInputManager _NumericInputManager;
    [SerializeField] private TextInputManager _TextInputManager;
    [SerializeField] private QuestionWindowManager _QuestionWindowManager;
    [SerializeField] private PauseManager _PauseManager;

    [Space()]
    [SerializeField] private FadeManager _FadeManager;

    private static UIManager _Instance;
    /// <summary>
    /// Unity creates MonoBehaviours itself, so callers reach this object through Instance instead.
    /// </summary>
    private UIManager() { }

    public CanvasGroup UICanvasGroup { get { return _UICanvasGroup; } }
    public CursorBehaviour Cursor { get { return _Cursor; } }
    public TextBoxManager TextBoxManager { get { return _TextBoxManager; } }
    public InventoryManager InventoryManager { get { return _InventoryManager; } }
    public GetItemManager GetItemManager { get { return _GetItemManager; } }
    public InventoryHelpManager InventoryHelpManager { get { return _InventoryHelpManager; } }
    public NumericInputManager NumericInputManager { get { return _NumericInputManager; } }
    public TextInputManager TextInputManager { get { return _TextInputManager; } }
    public QuestionWindowManager QuestionWindowManager { get { return _QuestionWindowManager; } }
    public PauseManager PauseManager { get { return _PauseManager; } }
    public FadeManager FadeManager { get { return _FadeManager; } }

    public static UIManager Instance
    {
        get
        {
            // Unity's overloaded null check is also true once the object has been destroyed, so
            // after DestroyUI the next access builds a fresh clone.
            if (_Instance == null)
            {
                Transform clone = Instantiate(Resources.Load<Transform>("Managers/UI Manager"));
                // The component is looked up on the first child, not on the root, so the prefab
                // must keep UIManager there; DestroyUI relies on the same parent-child layout.
                _Instance = clone.GetChild(0).GetComponent<UIManager>();

                // This is applied to the clone root rather than the child, since Unity keeps only
                // root objects across loads.
                DontDestroyOnLoad(clone.gameObject);
            }

            return _Instance;
        }
    }

    /// <summary>
    /// Resetea el UI
    /// </summary>
    public void ResetUI()
    {
        // Setting alpha back to 1 makes the whole UI visible again; only these five pieces are
        // reset, and the other managers keep their state.
        this._UICanvasGroup.alpha = 1;
        this._Cursor.Reset();
        this._TextBoxManager.Reset();
        this._InventoryManager.Reset();
        this._FadeManager.Reset();
    }

    /// <summary>
    /// Destruye el UI
    /// </summary>
    public void DestroyUI()
    {
        // Destroying the parent removes the clone root together with every child manager it holds.
        Destroy(transform.parent.gameObject);
    }
}
