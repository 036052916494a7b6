/*
 * Sets an Image's sprite to match the last used input method (mouse, keyboard or gamepad), taking
 * it from the row of the Sprites table chosen by SpriteIndex. The sprite is refreshed on start,
 * whenever the input manager reports a change, and whenever the row is set. The handler is
 * unsubscribed on destroy.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class InputSprite : MonoBehaviour
{
    [System.Serializable]
    private class InputSpriteInfo
    {
        public Sprite MouseSprite;
        public Sprite KeyboardSprite;
        public Sprite GamepadXbox;
    }

    [SerializeField]
    private InputSpriteInfo[] Sprites = null;

    private Image ButtonImage;
    private int SpriteIndex = 0;

    // Use this for initialization
    private void Awake()
    {
        this.ButtonImage = GetComponent<Image>();
    }

    // Use this for initialization
    void Start()
    {
        InputManager.Instance.OnInputMethodChange += Instance_OnInputMethodChange;
        // Runs after Awake has cached the Image, which UpdateSprite writes to.
        this.SetSpriteIndex(0);
    }

    private void OnDestroy()
    {
        // Skips unsubscribing once the input manager singleton is gone, so Instance is not
        // accessed during teardown.
        if (!InputManager.HasBeenDestroyed)
            InputManager.Instance.OnInputMethodChange -= Instance_OnInputMethodChange;
    }

    public void SetSpriteIndex(int Index)
    {
        this.SpriteIndex = Index;
        this.UpdateSprite(InputManager.Instance.LastUsedInputMethod);
    }

    private void Instance_OnInputMethodChange(InputManager.InputMethods InputMethod)
    {
        this.UpdateSprite(InputMethod);
    }

    private void UpdateSprite(InputManager.InputMethods InputMethod)
    {
        // Any other input method value leaves the current sprite unchanged.
        switch (InputMethod)
        {
            case InputManager.InputMethods.Mouse:
                this.ButtonImage.sprite = this.Sprites[this.SpriteIndex].MouseSprite;
                break;

            case InputManager.InputMethods.Keyboard:
                this.ButtonImage.sprite = this.Sprites[this.SpriteIndex].KeyboardSprite;
                break;

            case InputManager.InputMethods.Gamepad:
                this.ButtonImage.sprite = this.Sprites[this.SpriteIndex].GamepadXbox;
                break;
        }
    }
}
