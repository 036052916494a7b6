/*
 * Camera post effect that overlays a tiled grain texture. It re-randomizes the texture offset
 * every frame so the grain moves, while grainSize sets the tiling and the intensity sets the
 * strength.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class Grain : MonoBehaviour
{
    [SerializeField] private Texture grainTexture;
    [SerializeField] private Shader shader;

    [Space]
    [SerializeField, Range(0.1f, 50f)] private float grainSize = 2.0f;

    private float _GrainIntensity = 0.01f;

    private Material EffectMaterial;
    private int GrainTexID;
    private int GrainOffsetScaleID;
    private int GrainIntensityID;

    public float GrainIntensity { get { return _GrainIntensity; } set { _GrainIntensity = value; } }

    protected void Start()
    {
        this.GrainTexID = Shader.PropertyToID("_GrainTex");
        this.GrainOffsetScaleID = Shader.PropertyToID("_GrainOffsetScale");
        this.GrainIntensityID = Shader.PropertyToID("_Intensity");

        // The film grain setting is multiplied by 0.01, so a stored 1 gives 0.01; the shader never
        // receives more than 0.02.
        this.GrainIntensity = GameManager.Instance.GameSettings.Data.FilmGrain * 0.01f;
    }

    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (this.EffectMaterial == null)
        {
            this.EffectMaterial = new Material(this.shader);
            this.EffectMaterial.SetTexture(this.GrainTexID, this.grainTexture);
        }

        // A larger grainSize means fewer repeats. At size 2, a 1920-wide screen and a 256-wide
        // texture give an X tiling of 1920 / 256 / 2 = 3.75.
        float Size = 1.0f / Mathf.Clamp(this.grainSize, 0.1f, 50.0f);
        
        Vector4 GrainOffsetScale = new Vector4(Random.value,
                                         Random.value,
                                         (float)Screen.width / this.grainTexture.width * Size,
                                         (float)Screen.height / this.grainTexture.height * Size);
        this.EffectMaterial.SetVector(this.GrainOffsetScaleID, GrainOffsetScale);

        // Clamped to the range 0 to 0.02, whatever value the property holds.
        this.EffectMaterial.SetFloat(this.GrainIntensityID, Mathf.Clamp(this._GrainIntensity, 0, 0.02f));
        Graphics.Blit(source, destination, this.EffectMaterial);
    }
}
