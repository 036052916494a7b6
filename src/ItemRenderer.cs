using System;
using UnityEngine;

/// <summary>
/// Controls the renderer of an item shown in a window.
/// </summary>
public class ItemRenderer : MonoBehaviour
{
    /// <summary>
    /// Rotation speed of the active mesh.
    /// </summary>
    [SerializeField, Header("Properties")]
    private float RotationSpeed = 90.0f;

    /// <summary>
    /// Parent transform of all child with this renderer.
    /// </summary>
    [SerializeField, Header("References")]
    private Transform Parent;

    /// <summary>
    /// Environment map of this renderer.
    /// </summary>
    [SerializeField]
    private ReflectionProbe Probe;

    /// <summary>
    /// Current loaded mesh.
    /// </summary>
    private GameObject CurrentMesh;

	/// <summary>
	/// Called when this script is loaded.
	/// </summary>
	private void Awake()
	{
        // Disable this renderer.
		Enable(false);
	}

    /// <summary>
    /// Called every frame.
    /// </summary>
    private void Update()
    {
        // Update assumes a mesh is loaded, and this holds because Enable(false) turns the script
        // off until Load runs.
        if (GameManager.Instance.CurrentRoom.IsPaused)
        {
            // The mesh stops rotating while the room is paused.
            return;
        }

        // Rotate the active mesh.
        CurrentMesh.transform.Rotate(0.0f, RotationSpeed * Time.deltaTime, 0.0f);
    }

    /// <summary>
    /// Enables or disables this renderer.
    /// </summary>
    /// <param name="Value">Value that determines if the renderer is enabled or not.</param>
    private void Enable(bool Value)
    {
        // Enable or disable the script and the parent transform.
        enabled = Value;
        // Update stays disabled and Parent stays inactive from Awake until Load is called.
        Parent.gameObject.SetActive(Value);
    }

    /// <summary>
    /// Loads a new mesh into the renderer.
    /// </summary>
    /// <param name="ResourcePath">Resources path of the mesh to load.</param>
    public void Load(string ResourcePath)
    {
        // Load the mesh prefab from the resources folder.
        GameObject MeshPrefab = Resources.Load<GameObject>(ResourcePath);

        // Instantiate the mesh.
        GameObject Mesh = Instantiate(MeshPrefab);

        // Set this renderer parent.
        Mesh.transform.SetParent(Parent, false);

        // Remember it as the current mesh.
        CurrentMesh = Mesh;

		// Set the custom texture of the probe to the room's environment map.
		Probe.customBakedTexture = GameManager.Instance.CurrentRoom.EnvironmentMap;

        // Enable the renderer.
        Enable(true);
    }

    /// <summary>
    /// Unloads the current mesh from the renderer.
    /// </summary>
    public void Unload()
    {
        // Destroy the current mesh.
        Destroy(CurrentMesh);

        // Disable the renderer.
        Enable(false);
    }
}
