/*
 * Restarts a title animation from the beginning by finding the object's Animator and replaying the
 * state named after its controller.
 */
using UnityEngine;

/// <summary>
/// 界面标题动画: 让标题上的 Animator 从头再播一遍它的动画
/// </summary>
public class AnimatorManager
{
    public void AnimatorPlay(GameObject go)
    {
        if (go == null)
        {
            return;
        }
        Animator animator = go.GetComponent<Animator>();
        if (animator == null || animator.runtimeAnimatorController == null)
        {
            return;
        }
        // Layer -1 plays the first state with this name on any layer, and time 0 restarts it, so
        // the state must share the controller's name.
        animator.Play(animator.runtimeAnimatorController.name, -1, 0);
    }
}
