using UnityEngine;

/// <summary>
/// Static front for achievements, backed by the Achievements_Base found in the scene. Every call
/// does nothing while there is none.
/// </summary>
public static class Achievements
{
    static Achievements_Base Instance = null;

    /// <summary>
    /// Indica si el sistema de achievements está disponible.
    /// </summary>
    public static bool Initialize()
    {
        if (Instance == null)
            Instance = Object.FindObjectOfType<Achievements_Base>();

        return Instance != null;
    }

    /// <summary>
    /// Muestra la pantalla de Achievements.
    /// </summary>
    public static void Show()
    {
        if (!Initialize())
            return;

        Instance.Show();
    }

    /// <summary>
    /// Se ha llamado a la policía.
    /// </summary>
    public static void CalledThePolice()
    {
        if (!Initialize())
            return;

        Instance.CalledThePolice();
    }

    /// <summary>
    /// Se ha conseguido completar el ending 1.
    /// </summary>
    public static void GotEnding1()
    {
        if (!Initialize())
            return;

        Instance.GotEnding1();
    }

    /// <summary>
    /// Se ha conseguido completar el ending 2.
    /// </summary>
    public static void GotEnding2()
    {
        if (!Initialize())
            return;

        Instance.GotEnding2();
    }

    /// <summary>
    /// Se ha conseguido completar el ending 3.
    /// </summary>
    public static void GotEnding3()
    {
        if (!Initialize())
            return;

        Instance.GotEnding3();
    }

    /// <summary>
    /// Se ha conseguido completar el ending 4.
    /// </summary>
    public static void GotEnding4()
    {
        if (!Initialize())
            return;

        Instance.GotEnding4();
    }

    /// <summary>
    /// Se ha conseguido completar el ending 5.
    /// </summary>
    public static void GotEnding5()
    {
        if (!Initialize())
            return;

        Instance.GotEnding5();
    }

    /// <summary>
    /// Se ha conseguido completar el ending 6.
    /// </summary>
    public static void GotEnding6()
    {
        if (!Initialize())
            return;

        Instance.GotEnding6();
    }

    /// <summary>
    /// Se han conseguido todos los endings.
    /// </summary>
    public static void GotAllEndings()
    {
        if (!Initialize())
            return;

        Instance.GotAllEndings();
    }

    /// <summary>
    /// El juego se ha completado 10 veces.
    /// </summary>
    public static void FinishedGame10Times()
    {
        if (!Initialize())
            return;

        Instance.FinishedGame10Times();
    }

    /// <summary>
    /// Resetea el estado de stats.
    /// </summary>
    public static void ResetStats()
    {
        if (!Initialize())
            return;

        Instance.ResetStats();
    }
}
