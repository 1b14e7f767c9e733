/*
 * Drives the Animator on the same GameObject: each method sets one trigger, float or bool
 * parameter, or the Animator's speed or enabled flag. Init must run before any other call, since
 * it caches the Animator that every method dereferences. It also adds an AnimatorEventManager when
 * none exists, so the ShowEnd relay sits on this object.
 */
using System;
using UnityEngine;
using DG.Tweening;
/// <summary>
/// 动作管理类 
/// </summary>
public class AnimatorManager : MonoBehaviour
{
    private Animator animator;


    public void Init()
    {
        animator = GetComponent<Animator>();

        // Checked first so repeated Init calls never stack a second AnimatorEventManager.
        if (gameObject.GetComponent<AnimatorEventManager>() == null)
        {
            gameObject.AddComponent<AnimatorEventManager>();
        }
    }

    /// <summary>
    /// 发呆动作
    /// </summary>
    public void Idle()
    {
        animator.SetTrigger("IdleTrigger");
    }

    /// <summary>
    /// 参展动作
    /// </summary>
    public void Show()
    {
        // Integer Random.Range excludes its upper bound, so ShowBlend is set to 0 or 1.
        animator.SetFloat("ShowBlend", UnityEngine.Random.Range(0, 2));
        animator.SetTrigger("ShowTrigger");

    }

    /// <summary>
    /// 等待动作
    /// </summary>
    public void Wait( )
    {
         animator.SetTrigger("WaitTrigger");
    }

    /// <summary>
    /// 奔跑动作
    /// </summary>
    public void Run()
    {
        animator.SetTrigger("RunTrigger");
    }

    public void IsRun(bool isRun)
    {
        animator.SetBool("IsRun", isRun);
    }

    /// <summary>
    /// 启动动作
    /// </summary>
    public void Gas()
    {
        animator.SetTrigger("GasTrigger");
    }

    public void SetSpeed(float speed)
    {
        animator.speed = speed;
    }

    public void SetWaitBlend(float waitBlend)
    {
        animator.SetFloat("WaitBlend", waitBlend);
    }

    public void SetRunBlend(float runBlend)
    {
        animator.SetFloat("RunBlend", runBlend);
    }

    public void SetEnabled(bool enabled)
    {
        animator.enabled = enabled;
    }






}
