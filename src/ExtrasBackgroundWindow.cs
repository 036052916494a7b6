/*
 * Steps through a list of background entries, each a localized caption and an optional sprite,
 * moving one entry forward per interact press and closing after the last one. The index is 0 when
 * opening begins, 1 once the window is fully open, and back to 0 on hide, so every new opening
 * starts again from the first entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExtrasBackgroundWindow : ExtrasWindowBase
{
    /// <summary>
    /// One page of the viewer: DescriptionText holds a localization ID rather than display text, an
    /// empty ID blanks the caption, and a null sprite makes the background invisible.
    /// </summary>
    [System.Serializable]
    private class BackgroundTextInfo
    {
        public string DescriptionText;
        public Sprite BGSprite;
    }

    [Header("Extras Background Properties")]
    [SerializeField]
    private Text TextBoxText;
    [SerializeField]
    private Image BackgroundImage;
    [SerializeField]
    private BackgroundTextInfo[] BackgroundTexts;

    private int TextIndex;

    // Update is called once per frame
    void Update()
    {
        if (InputManager.Instance.Interact)
        {
            // Example: with three entries, presses move the index from 1 to 2, then to 3, which
            // equals Length, so the window hides instead of reading past the end.
            this.TextIndex++;

            if (this.TextIndex >= this.BackgroundTexts.Length)
            {
                this.Hide();
            }
            else
            {
                this.SetText(this.TextIndex);
            }
        }
    }

    protected override void OnStartOpening()
    {
        base.OnStartOpening();
        this.TextIndex = 0;
        this.SetText(this.TextIndex);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        this.TextIndex = 1;
        this.SetText(this.TextIndex);
    }

    protected override bool Hide()
    {
        if (!base.Hide())
            return false;

        this.TextIndex = 0;
        this.SetText(this.TextIndex);

        return true;
    }

    private void SetText(int index)
    {
        // Text
        if (string.IsNullOrEmpty(this.BackgroundTexts[index].DescriptionText))
        {
            this.TextBoxText.text = string.Empty;
        }
        else
        {
            this.TextBoxText.text = GameManager.Instance.LocalizationManager.GetText(this.BackgroundTexts[index].DescriptionText);
        }

        // BG Sprite
        if (this.BackgroundTexts[index].BGSprite == null)
        {
            // Alpha 0 hides the image but leaves the previous sprite assigned.
            this.BackgroundImage.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
        }
        else
        {
            this.BackgroundImage.color = Color.white;
            this.BackgroundImage.sprite = this.BackgroundTexts[index].BGSprite;
        }
    }
}
