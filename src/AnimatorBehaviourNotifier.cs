/*
 * Animator state machine behaviour that relays state enter, update and exit callbacks to an owner
 * set from code. Whenever no owner is set, it logs a warning against the animator's GameObject
 * instead.
 */
using UnityEngine;

public class AnimatorBehaviourNotifier : StateMachineBehaviour
{
    /// <summary>
    /// Not serialized, so code must assign it at run time before the state callbacks fire; until
    /// then every callback only logs the warning.
    /// </summary>
    [System.NonSerialized]
    public IAnimatorBehaviourNotifier Owner;

    private const string WARNING = "Owner has not been set in this AnimatorBehaviourNotifier.";

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (this.Owner != null)
            this.Owner.OnStateEnter(animator, stateInfo, layerIndex);
        else
            Debug.LogWarning(WARNING, animator.gameObject);
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (this.Owner != null)
            this.Owner.OnStateUpdate(animator, stateInfo, layerIndex);
        else
            Debug.LogWarning(WARNING, animator.gameObject);
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (this.Owner != null)
            this.Owner.OnStateExit(animator, stateInfo, layerIndex);
        else
            Debug.LogWarning(WARNING, animator.gameObject);
    }
}
