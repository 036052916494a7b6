using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Three independent lightning channels, panned left, center and right, each driving its own shader
/// intensity property on every background.
/// </summary>
public class BGLightningManager : MonoBehaviour
{
    [SerializeField] private Image[] BGImages = null;
    [SerializeField] private AudioClip[] AudioClips = null;
    [SerializeField] private AnimationCurve[] Curves = null;
    [Space]
    [SerializeField] private Vector2 MinMaxInterval = Vector2.one;
    [SerializeField] private Vector2 MinMaxDuration = Vector2.one;
    [SerializeField] private Vector2 MinMaxIntensity = Vector2.one;

    private Material[] BGMaterials;
    private LightningState[] States;

    private void Awake()
    {
        // Como el código modifica los valores de los materiales de los BG, hay que crear instancias nuevas para no modificar todos los materiales.
        this.BGMaterials = new Material[this.BGImages.Length];

        // Every background must have a material; each one is cloned so the flashes don't change
        // the shared asset.
        for (int a = 0; a < this.BGImages.Length; ++a)
        {
            this.BGMaterials[a] = Instantiate(this.BGImages[a].material);
            this.BGImages[a].material = this.BGMaterials[a];
        }
    }

    private void Start()
    {
        // States is built in Start, after Awake has cloned the materials it uses.
        this.States = new LightningState[3];
        this.States[0] = new LightningState(this, this.BGMaterials, Shader.PropertyToID("_Intensity0"), -0.5f);
        this.States[1] = new LightningState(this, this.BGMaterials, Shader.PropertyToID("_Intensity1"), 0.0f);
        this.States[2] = new LightningState(this, this.BGMaterials, Shader.PropertyToID("_Intensity2"), 0.5f);
    }

    private void Update()
    {
        for (int a = 0; a < this.States.Length; a++)
        {
            this.States[a].Process();
        }
    }


    /// <summary>
    /// Encapsulamos cada effecto de luz en una class, con el fin de poder tener varios efectos a la vez.
    /// </summary>
    private class LightningState
    {
        private enum States
        {
            Waiting,
            Flickering
        }

        private BGLightningManager manager;
        private Material[] materials;
        private int intensityPropertyID;
        private float audioPan;

        private States State;
        private float Timer;
        private float NextDuration;
        private int NextCurve;
        private float NextIntensity;
        private bool IsFirstLightning;

        public LightningState(BGLightningManager manager, Material[] materials, int intensityPropertyID, float audioPan)
        {
            this.manager = manager;
            this.materials = materials;
            this.intensityPropertyID = intensityPropertyID;
            this.audioPan = audioPan;
            this.IsFirstLightning = true;

            this.SetNextLightning();
        }

        public void Process()
        {
            this.Timer -= Time.deltaTime;

            switch (this.State)
            {
                case States.Waiting:
                    // Si el tiempo de espera ha llegado a 0, entonces empieza el efecto de luz.
                    if (this.Timer <= 0.0f)
                    {
                        this.State = States.Flickering;
                        this.Timer = this.NextDuration;

                        // Reproducimos el efecto de sonido, basandonos en la intensidad del tiempo que va a durar la luz.
                        float Pitch = Mathf.InverseLerp(this.manager.MinMaxIntensity.x, this.manager.MinMaxIntensity.y, this.NextIntensity);
                        Pitch = Mathf.Lerp(0.4f, 1.0f, Pitch);

                        SoundManager.Instance.PlaySound(this.manager.AudioClips[Random.Range(0, this.manager.AudioClips.Length)], Pitch, this.audioPan);
                    }
                    break;

                case States.Flickering:
                    // Utilizamos una curva de animación para controlar la intensidad del efecto de luz.
                    float Progress = this.Timer / this.NextDuration;
                    float Value = this.manager.Curves[this.NextCurve].Evaluate(Progress) * this.NextIntensity;

                    for (int a = 0; a < this.materials.Length; ++a)
                    {
                        // The final value written before SetNextLightning comes from Progress near
                        // 0, so the curve's value at 0 is the one that remains between flashes.
                        this.materials[a].SetFloat(this.intensityPropertyID, Value);
                    }

                    // Si el efecto ha acabado, preparamos el siguiente para que vuelva a empezar.
                    if (this.Timer <= 0.0f)
                    {
                        this.SetNextLightning();
                    }
                    break;
            }
        }

        /// <summary>
        /// Setea todos los valores necesarios para el siguiente efecto de luz.
        /// </summary>
        private void SetNextLightning()
        {
            this.State = States.Waiting;
            // The first wait can be as short as zero, so the channels don't all sit dark for the
            // whole minimum interval at startup.
            this.Timer = Random.Range(this.IsFirstLightning ? 0.0f : this.manager.MinMaxInterval.x, this.manager.MinMaxInterval.y);
            this.NextDuration = Random.Range(this.manager.MinMaxDuration.x, this.manager.MinMaxDuration.y);
            this.NextCurve = Random.Range(0, this.manager.Curves.Length);
            this.NextIntensity = Random.Range(this.manager.MinMaxIntensity.x, this.manager.MinMaxIntensity.y);
            this.IsFirstLightning = false;
        }
    }
}
