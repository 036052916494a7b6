/*
 * Keeps a Text component showing the localized string for TextID, setting it on Start and again on
 * every language change. Awake caches the component before Start needs it, and OnDestroy
 * unsubscribes unless the game manager has already been destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class LocalizableText : MonoBehaviour
{
    private Text TextComponent;

    [SerializeField]
    private string TextID = string.Empty;

    // Use this for initialization
    void Awake()
    {
        TextComponent = GetComponent<Text>();
    }

    // Use this for initialization
    void Start()
    {
        GameManager.Instance.LocalizationManager.LanguageChanged += Localization_LanguageChanged;
        this.UpdateText();
    }

    private void OnDestroy()
    {
        if (!GameManager.HasBeenDestroyed)
            GameManager.Instance.LocalizationManager.LanguageChanged -= Localization_LanguageChanged;
    }

    private void Localization_LanguageChanged(LocalizationManager.Languages Language)
    {
        this.UpdateText();
    }

    private void UpdateText()
    {
        TextComponent.text = GameManager.Instance.LocalizationManager.GetText(TextID);
    }
}
