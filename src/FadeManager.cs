using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Clase que maneja la pantalla de fundido a negro
/// </summary>
[RequireComponent(typeof(Image))]
public class FadeManager : MonoBehaviour, IResettable
{
    /// <summary>
    /// Clase de la imagen de fundido
    /// </summary>
    private Image FadeImage;
    /// <summary>
    /// Temporizador
    /// </summary>
    private float Timer;
    /// <summary>
    /// Alpha original del componente
    /// </summary>
    private float OldAlpha;
    /// <summary>
    /// Valor Alpha al que se quiere llegar
    /// </summary>
    private float NewAlpha;
    /// <summary>
    /// Color nuevo de la imagen
    /// </summary>
    private Color NewColor;
    /// <summary>
    /// Duración del fundido
    /// </summary>
    private float Duration;
    /// <summary>
    /// Callback function
    /// </summary>
    private Action Callback;

    /// <summary>
    /// Inicialización
    /// </summary>
    private void Awake()
    {
        // Cojo el componente imagen
        FadeImage = GetComponent<Image>();

        // Deshabilitar el componente de Update() al inicio del nivel
        enabled = false;
    }

    /// <summary>
    /// Actualizar el componente de la imagen para aplicar un alpha diferente
    /// </summary>
    private void Update()
    {
        // Interpolar entre Alpha inicial y final
        float a = Mathf.Lerp(OldAlpha, NewAlpha, Timer);

        // Actualizar color de la imagen
        FadeImage.color = new Color(NewColor.r, NewColor.g, NewColor.b, a);

        // Si el temporizador pasa a 1, el fundido ya ha terminado
        if (Timer >= 1)
        {
            // Si he llegado a 0 de alpha, desconectar la imagen, ya no la necesito
            if (NewAlpha == 0)
                FadeImage.enabled = false;

            // Deshabilitar el componente de Update(), antes del callback por si empieza otro fundido
            enabled = false;

            // ¿Función callback?
            if (Callback != null)
                Callback();
        }

        // Avanzar el temporizador según el tiempo de cada frame y la duración indicada
        Timer += Time.deltaTime / Duration;
    }

    /// <summary>
    /// Ocultar la imagen de fundido inmediatamente
    /// </summary>
    public void Reset()
    {
        // Zero duration applies the change at once: image disabled, alpha 0, no Update needed.
        SetFade(0, Color.black, 0, null);
    }

    /// <summary>
    /// Iniciar un nuevo fundido a negro con la duración indicada
    /// </summary>
    public void SetFade(float NewAlpha)
    {

        // Default fade is black over 0.5 seconds.
        SetFade(NewAlpha, Color.black, 0.5f, null);
    }

    /// <summary>
    /// Iniciar un nuevo fundido a negro con la duración indicada
    /// </summary>
    public void SetFade(float NewAlpha, System.Action Callback)
    {
        SetFade(NewAlpha, Color.black, 0.5f, Callback);
    }

    /// <summary>
    /// Iniciar un nuevo fundido a negro con la duración indicada
    /// </summary>
    public void SetFade(float NewAlpha, Color NewColor, float Duration)
    {
        SetFade(NewAlpha, NewColor, Duration, null);
    }

    /// <summary>
    /// Iniciar un nuevo fundido a negro con la duración indicada
    /// </summary>
    public void SetFade(float NewAlpha, Color NewColor, float Duration, System.Action Callback)
    {
        // ¿No hay fade?
        if (Duration == 0)
        {
            // An image at alpha 0 is switched off so it does not draw or block the screen.
            FadeImage.enabled = NewAlpha > 0;
            FadeImage.color = new Color(NewColor.r, NewColor.g, NewColor.b, NewAlpha);

            // ¿Función callback?
            if (Callback != null)
                Callback();
        }
        else
        {
            // Reiniciar temporizador
            Timer = 0;

            // Alpha actual
            OldAlpha = FadeImage.color.a;

            // Guardar variables
            this.NewAlpha = NewAlpha;
            // Only the RGB of NewColor is used during the fade; alpha comes from the interpolation
            // between OldAlpha and NewAlpha.
            this.NewColor = NewColor;
            // Timer advances by deltaTime / Duration, so with 0.5 s and 60 fps it reaches 1 after
            // about 30 frames; Update then runs the callback once and disables itself.
            this.Duration = Duration;
            // Starting a new fade replaces any pending callback, which then never runs.
            this.Callback = Callback;

            // Habilitar el componente imagen temporalmente
            if (NewAlpha > 0)
                FadeImage.enabled = true;

            // Habilitar el componente de Update() mientras dura el cambio en el alpha
            enabled = true;
        }
    }
}
