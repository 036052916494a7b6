/*
 * Asset holding two curves that turn the brightness and gamma settings into shader values. Both
 * curves default to the identity line from (0,0) to (1,1).
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Brightness Gamma Mapping", menuName = "Brightness Gamma Mapping", order = 0)]
public class BrightnessGammaMapping : ScriptableObject
{
    [SerializeField] private AnimationCurve _BrightnessMap = AnimationCurve.Linear(0, 0, 1, 1);
    [SerializeField] private AnimationCurve _GammaMap = AnimationCurve.Linear(0, 0, 1, 1);

    public AnimationCurve BrightnessMap { get { return this._BrightnessMap; } }
    public AnimationCurve GammaMap { get { return this._GammaMap; } }
}
