using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Base for windows driven by Animator states named Show and Hide, states Hidden -&gt; Opening
/// -&gt; Open -&gt; Hiding -&gt; Hidden.
/// </summary>
[RequireComponent(typeof(Animator))]
public class WindowManager : MonoBehaviour, IAnimatorBehaviourNotifier
{
    private Animator WindowAnimator;
    protected CanvasGroup WindowCanvasGroup;

    protected WindowStates WindowState;
    protected enum WindowStates
    {
        Hidden, Opening, Open, Hiding
    }

    /// <summary>
    /// Compared against shortNameHash on state exit, so the Animator states must be named exactly
    /// Show and Hide.
    /// </summary>
    private int ShowID = Animator.StringToHash("Show");
    private int HideID = Animator.StringToHash("Hide");

    // ==============================

    protected virtual void Awake()
    {
        // Cache components
        WindowAnimator = GetComponent<Animator>();
        // CanvasGroup is optional; without it SetInteractable does nothing.
        WindowCanvasGroup = GetComponent<CanvasGroup>();

        // Window Behaviour
        SetInteractable(false);

        WindowState = WindowStates.Hidden;
        // Disabling stops Update in subclasses until OnOpen enables it again.
        enabled = false;

        // Init animation behaviours
        InitializeBehaviours();
    }

    /// <summary>
    /// Inicializa la ventana y hace todas las comprobaciones necesarias
    /// </summary>
    /// <returns></returns>
    protected virtual bool Initialize()
    {
        // Rejects reopening mid-animation; the caller must check the return value.
        if (WindowState != WindowStates.Hidden)
        {
            // No se puede mostrar la ventana si no esta oculta
            return false;
        }

        WindowAnimator.Play(ShowID);
        WindowState = WindowStates.Opening;

        return true;
    }

    /// <summary>
    /// Oculta la ventana y hace todas las comprobaciones necesarias
    /// </summary>
    /// <returns></returns>
    protected virtual bool Hide()
    {
        // A window still opening cannot be hidden; wait until OnOpen has fired.
        if (WindowState != WindowStates.Open)
        {
            // No se puede ocultar si no esta visible
            return false;
        }

        WindowAnimator.Play(HideID);
        WindowState = WindowStates.Hiding;

        // Drops selection before input is blocked so navigation cannot stay on a hidden button.
        Select(null);
        SetInteractable(false);
        enabled = false;

        return true;
    }

    /// <summary>
    /// Called when the window is opened.
    /// </summary>
    protected virtual void OnOpen()
    {
        enabled = true;
        SetInteractable(true);
    }

    /// <summary>
    /// Called when the window is closed.
    /// </summary>
    protected virtual void OnHidden()
    { }

    /// <summary>
    /// Change if the window can receive raycasts or not
    /// </summary>
    protected void SetInteractable(bool Value)
    {
        if (WindowCanvasGroup == null)
        {
            return;
        }

        WindowCanvasGroup.blocksRaycasts = Value;
        WindowCanvasGroup.interactable = Value;
    }

    /// <summary>
    /// Change the current selected object
    /// </summary>
    /// <param name="gameObject"></param>
    protected void Select(GameObject gameObject)
    {
        // Throws if no EventSystem is present in the scene.
        EventSystem.current.SetSelectedGameObject(gameObject);
    }

    /// <summary>
    /// Get the current selected object
    /// </summary>
    /// <returns></returns>
    protected GameObject GetSelected()
    {
        return EventSystem.current.currentSelectedGameObject;
    }

    // ==============================

    /// <summary>
    /// Inicializa todos los behaviours
    /// </summary>
    private void InitializeBehaviours()
    {
        // Notifiers on the Animator's states forward their callbacks to this window; without them
        // OnOpen and OnHidden never fire and the window stays in Opening or Hiding.
        AnimatorBehaviourNotifier[] Behaviours = WindowAnimator.GetBehaviours<AnimatorBehaviourNotifier>();

        for (int i = 0; i < Behaviours.Length; ++i)
        {
            Behaviours[i].Owner = this;
        }
    }

    // ==============================

    public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Events done by the animator and then passed via the Event Notifier
        // There can be more than 1 notifier
    }

    public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Events done by the animator and then passed via the Event Notifier
        // There can be more than 1 notifier

        if (stateInfo.shortNameHash == HideID)
        {
            WindowState = WindowStates.Hidden;
            OnHidden();
        }
        else if (stateInfo.shortNameHash == ShowID)
        {
            WindowState = WindowStates.Open;
            OnOpen();
        }
    }

    public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Events done by the animator and then passed via the Event Notifier
        // There can be more than 1 notifier
    }
}

public interface IResettable
{
    // Called when starting a new game or continuing an existing one
    void Reset();
}

/// <summary>
/// Notifies events via animations
/// </summary>
public interface IAnimatorBehaviourNotifier
{
    void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex);
    void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex);
    void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex);
}
