/*
 * Camera post effect that blits each frame through a material carrying a depth texture. It passes
 * coordinates that fit that texture to a UI container rect inside its parent rect. The scale and
 * offset are recomputed every frame, so the mapping follows any size changes.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class DepthEffect : MonoBehaviour
{
    [SerializeField]
    private Shader DepthShader = null;

    [SerializeField]
    private Texture2D DepthTexture = null;

    [SerializeField]
    private RectTransform RectContainer = null;

    private Material RenderMaterial;
    private RectTransform RectCanvas;

    private int DepthTexID;
    private int DepthCoordsID;

    private void Awake()
    {
        if (this.RectContainer != null)
        {
            // The container's parent is used as the reference rect; with no container, RectCanvas
            // stays unset.
            RectCanvas = this.RectContainer.parent.transform as RectTransform;
        }
        else
        {
            Debug.LogError("There's no RectTransform specified in RectContainer.");
        }
    }

    private void Start()
    {
        this.DepthTexID = Shader.PropertyToID("_DepthTex");
        this.DepthCoordsID = Shader.PropertyToID("_DepthCoords");
    }

    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (this.RenderMaterial == null)
        {
            this.RenderMaterial = new Material(this.DepthShader);
            // The texture is set only when the material is created, so a new DepthTexture takes
            // effect only after OnDisable destroys the material and it is rebuilt.
            this.RenderMaterial.SetTexture(this.DepthTexID, this.DepthTexture);
        }

        // Example: a parent 1920 wide with a container 1280 wide gives a scale of 1.5 and an
        // offset of (1 - 0.667) / 2, about 0.167, which is passed negated.
        float ScaleX = this.RectCanvas.rect.size.x / this.RectContainer.rect.size.x;
        float ScaleY = this.RectCanvas.rect.size.y / this.RectContainer.rect.size.y;

        float OffsetX = (1.0f - (this.RectContainer.rect.size.x / this.RectCanvas.rect.size.x)) / 2.0f;
        float OffsetY = (1.0f - (this.RectContainer.rect.size.y / this.RectCanvas.rect.size.y)) / 2.0f;

        Vector4 DepthCoords = new Vector4(-OffsetX, -OffsetY, ScaleX, ScaleY);
        this.RenderMaterial.SetVector(this.DepthCoordsID, DepthCoords);

        Graphics.Blit(source, destination, this.RenderMaterial);
    }

    // The material is made at run time, so it is destroyed by hand; OnRenderImage makes it again.
    private void OnDisable()
    {
        if (this.RenderMaterial)
        {
            DestroyImmediate(this.RenderMaterial);
        }
    }
}
