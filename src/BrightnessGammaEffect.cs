/*
 * Camera post effect that blits each rendered frame through a material built from a shader. It
 * remaps brightness and gamma through curves from a mapping asset before passing them to the
 * shader. Starting values come from game settings, and the properties let other code change them
 * at run time.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class BrightnessGammaEffect : MonoBehaviour
{
    [SerializeField] private Shader EffectShader = null;
    [SerializeField] private BrightnessGammaMapping Mappings = null;

    private Material EffectMaterial;
    private int BrightnessID;
    private int GammaID;

    private float _Brightness = 0.5f;
    private float _Gamma = 0.5f;

    public float Brightness { get { return this._Brightness; } set { this._Brightness = value; } }
    public float Gamma { get { return this._Gamma; } set { this._Gamma = value; } }

    private void Start()
    {
        this.BrightnessID = Shader.PropertyToID("_Brightness");
        this.GammaID = Shader.PropertyToID("_Gamma");

        // Settings values are scaled by 0.1, so a stored 5 becomes 0.5, the same as the field
        // defaults.
        this.Brightness = GameManager.Instance.GameSettings.Data.Brightness * 0.1f;
        this.Gamma = GameManager.Instance.GameSettings.Data.Gamma * 0.1f;
    }

    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (this.EffectMaterial == null)
        {
            this.EffectMaterial = new Material(this.EffectShader);
        }

        this.EffectMaterial.SetFloat(this.BrightnessID, this.Mappings.BrightnessMap.Evaluate(this._Brightness));
        // Gamma is inverted before the lookup, so a gamma of 0.2 samples the curve at 0.8.
        this.EffectMaterial.SetFloat(this.GammaID, this.Mappings.GammaMap.Evaluate(1.0f - this._Gamma));

        Graphics.Blit(source, destination, this.EffectMaterial);
    }

    // The material is made at run time, so it is destroyed by hand; OnRenderImage makes it again.
    private void OnDisable()
    {
        if (this.EffectMaterial)
        {
            DestroyImmediate(this.EffectMaterial);
        }
    }
}
