/*
 * Shows either the gamepad or the keyboard button prompts, matching the input method the
 * InputManager last reported. Start applies the current method once and subscribes to changes, and
 * OnDestroy unsubscribes only while the InputManager is not flagged as destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlsUIManager : MonoBehaviour
{
    [SerializeField]
    private GameObject GamepadButtonsGO;
    [SerializeField]
    private GameObject KeyboardButtonsGO;

    void Start()
    {
        InputManager.Instance.OnInputMethodChange += OnInputMethodChanged;
        UpdateControls(InputManager.Instance.LastUsedInputMethod);
    }

    private void OnDestroy()
    {
        // Unsubscribing goes through InputManager.Instance, so it is only attempted while the
        // manager is not flagged as destroyed.
        if (InputManager.HasBeenDestroyed == false)
        {
            InputManager.Instance.OnInputMethodChange -= OnInputMethodChanged;
        }
    }

    private void OnInputMethodChanged(InputManager.InputMethods InputMethod)
    {
        UpdateControls(InputMethod);
    }

    private void UpdateControls(InputManager.InputMethods InputMethod)
    {
        // Any method other than Gamepad shows the keyboard set, so exactly one of the two groups
        // is active afterwards.
        if (InputMethod == InputManager.InputMethods.Gamepad)
        {
            GamepadButtonsGO.SetActive(true);
            KeyboardButtonsGO.SetActive(false);
        }
        else
        {
            GamepadButtonsGO.SetActive(false);
            KeyboardButtonsGO.SetActive(true);
        }
    }
}
