/*
 * Abstract scene component that declares the achievement and stats operations; the static
 * Achievements front finds one instance in the scene and forwards each of its calls to it.
 */
using UnityEngine;

public abstract class Achievements_Base : MonoBehaviour
{
    public abstract void Show();
    public abstract void ResetStats();
    public abstract void CalledThePolice();
    public abstract void GotEnding1();
    public abstract void GotEnding2();
    public abstract void GotEnding3();
    public abstract void GotEnding4();
    public abstract void GotEnding5();
    public abstract void GotEnding6();
    public abstract void GotAllEndings();
    public abstract void FinishedGame10Times();
}
