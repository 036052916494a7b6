/*
 * Animates lightning on a main-menu background by driving six shader intensity properties on a
 * private copy of the RawImage material. Each LightningState cycles between waiting a random
 * interval and flickering. A flicker follows a randomly chosen curve over a random duration,
 * scaled by a random intensity. Update advances all six states every frame. SetEffectsColorTexture
 * writes to the same material copy.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuBGAnimator: MonoBehaviour
{
    [SerializeField]
    private Vector2 MinMaxInterval = Vector2.one, MinMaxDuration = Vector2.one, MinMaxIntensity = Vector2.one;

    [SerializeField]
    private AnimationCurve[] Curves;


    private RawImage RawImage;
    private Material BGMaterial;

    private LightningState[] States;

    void Awake()
    {
        RawImage = GetComponent<RawImage>();
        // The copy keeps SetFloat changes off the shared material asset, and it is assigned back
        // so the image renders with it.
        BGMaterial = Instantiate(RawImage.material);
        RawImage.material = BGMaterial;
    }

    void Start()
    {
        // All six states share the one material, and each writes only its own property from
        // _Intensity0 to _Intensity5.
        States = new LightningState[6];
        States[0] = new LightningState(this, BGMaterial, Shader.PropertyToID("_Intensity0"));
        States[1] = new LightningState(this, BGMaterial, Shader.PropertyToID("_Intensity1"));
        States[2] = new LightningState(this, BGMaterial, Shader.PropertyToID("_Intensity2"));
        States[3] = new LightningState(this, BGMaterial, Shader.PropertyToID("_Intensity3"));
        States[4] = new LightningState(this, BGMaterial, Shader.PropertyToID("_Intensity4"));
        States[5] = new LightningState(this, BGMaterial, Shader.PropertyToID("_Intensity5"));
    }

    void OnDestroy()
    {
        // The per-instance copy is not an asset, so it is destroyed with this object.
        Destroy(BGMaterial);
    }

    void Update()
    {
        // This depends on Start having built States first.
        for (int i = 0; i < States.Length; i++)
        {
            States[i].Process();
        }
    }

    public void SetEffectsColorTexture(Texture2D EffectsColorTexture)
    {
        BGMaterial.SetTexture("_EffectsColor", EffectsColorTexture);
    }

    class LightningState
    {

        /// <summary>
        /// A back reference used to read the ranges and Curves.
        /// </summary>
        private MainMenuBGAnimator Animator;

        private Material material;
        private int IntensityPropertyID;

        private States State;
        private float Timer;

        private float NextDuration;
        private int NextCurve;
        private float NextIntensity;

        /// <summary>
        /// The first wait is drawn from 0 instead of the interval minimum, so flashes can begin
        /// soon after start.
        /// </summary>
        private bool IsFirstLightning;


        public LightningState(MainMenuBGAnimator Animator, Material material, int IntensityPropertyID)
        {
            this.Animator = Animator;
            this.material = material;
            this.IntensityPropertyID = IntensityPropertyID;

            IsFirstLightning = true;
            SetNextLightning();
        }

        public void Process()
        {
            // The timer counts down in both states before the state is checked.
            Timer -= Time.deltaTime;

            switch (State)
            {
                case States.Waiting:

                    if (Timer <= 0f)
                    {
                        State = States.Flickering;
                        // Any overshoot below zero from the wait is dropped when the timer reloads
                        // with the flicker duration.
                        Timer = NextDuration;
                    }

                    break;

                case States.Flickering:

                    // Example: with NextDuration 0.5 and Timer 0.25, the curve is evaluated at 0.5
                    // and multiplied by NextIntensity. On the last frame, Timer can be slightly
                    // negative.
                    float Intensity = Animator.Curves[NextCurve].Evaluate(Timer / NextDuration) * NextIntensity;
                    material.SetFloat(IntensityPropertyID, Intensity);

                    if (Timer <= 0f)
                    {
                        // The intensity written on the last flicker frame remains on the material
                        // through the following wait.
                        SetNextLightning();
                    }

                    break;
            }
        }

        private void SetNextLightning()
        {
            State = States.Waiting;
            // The float Random.Range includes both ends. For an interval of (2, 5), the first wait
            // is 0–5 and later waits are 2–5.
            Timer = Random.Range(IsFirstLightning ? 0f : Animator.MinMaxInterval.x, Animator.MinMaxInterval.y);

            NextDuration = Random.Range(Animator.MinMaxDuration.x, Animator.MinMaxDuration.y);
            // The integer overload excludes the upper bound, so the index falls from 0 to
            // Curves.Length - 1.
            NextCurve = Random.Range(0, Animator.Curves.Length);
            NextIntensity = Random.Range(Animator.MinMaxIntensity.x, Animator.MinMaxIntensity.y);

            IsFirstLightning = false;
        }

        private enum States { Waiting, Flickering }
    }
}
