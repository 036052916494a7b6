/*
 * Modal text prompt. Show sets the description and placeholder and clears the field. The window
 * closes when the enter-text input fires or when the EnterText button handler runs, and once it is
 * hidden the field's contents go to the caller's callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextInputManager : WindowManager
{
    [SerializeField]
    private Text DescriptionText = null;
    [SerializeField]
    private Text PlaceholderText = null;
    [SerializeField]
    private InputField TextInputField = null;
    [SerializeField]
    private Selectable DefaultSelection = null;
    private System.Action<string> ExitWindowCallback;

    // Update is called once per frame
    void Update()
    {
        if (InputManager.Instance.EnterText == true)
            this.Hide();
    }

    public void Show(string Description, string Placeholder, System.Action<string> ExitWindowCallback)
    {
        if (!Initialize()) { return; }
        DescriptionText.text = Description;
        PlaceholderText.text = Placeholder;
        TextInputField.text = string.Empty;
        this.ExitWindowCallback = ExitWindowCallback;
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        this.DefaultSelection.Select();
    }

    protected override void OnHidden()
    {
        base.OnHidden();

        // Passes the text as it stands when the window hides, which may be empty.
        if (this.ExitWindowCallback != null)
            this.ExitWindowCallback(TextInputField.text);
    }

    public void EnterText()
    {
        this.Hide();
    }
}
