/*
 * Plays pooled particle effects from the "GamePSPool" spawn pool and returns them to it, either
 * after a delay via a coroutine or when the caller calls Recycle. Init must run before
 * PlayParticle, because the pool reference is null until then.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

public class SceneParticleController : MonoSingletonBase<SceneParticleController>
{
    private SpawnPool particlePool;
    /// <summary>
    /// Holds only the latest spawn and is overwritten by each call; the recycle coroutine gets its
    /// own reference.
    /// </summary>
    private Transform particleTrans;

    public override void Init()
    {
        particlePool = PoolManager.Pools["GamePSPool"];
    }

    public Transform PlayParticle(string name,Vector3 pos,float recycleTime,Transform parent = null)
    {
        particleTrans = particlePool.Spawn(name);
        if(particleTrans ==null)
        {
            return null;
        }
        if (parent != null)
            particleTrans.SetParent(parent);

        particleTrans.position = pos;
        particleTrans.localScale = Vector3.one;

        particleTrans.GetComponent<ParticleSystem>().Play();

        // A negative recycleTime skips automatic recycling and leaves the caller to call Recycle.
        if (recycleTime >= 0f)
        {
            StartCoroutine(Recycle(particleTrans, recycleTime));
        }

        return particleTrans;
    }

    public Transform PlayParticle(string name, Vector3 pos,Vector3 forwardDir, float recycleTime, Transform parent = null)
    {
        particleTrans = particlePool.Spawn(name);
        if (particleTrans == null)
        {
            return null;
        }
        if (parent != null)
            particleTrans.SetParent(parent);

        particleTrans.position = pos;
        particleTrans.localScale = Vector3.one;
        particleTrans.forward = forwardDir;

        particleTrans.GetComponent<ParticleSystem>().Play();

        if (recycleTime >= 0f)
        {
            StartCoroutine(Recycle(particleTrans, recycleTime));
        }

        return particleTrans;
    }

    private IEnumerator Recycle(Transform trans,float time)
    {
        yield return new WaitForSeconds(time);
        Recycle(trans);
    }

    public void Recycle(Transform trans)
    {
        if (trans == null)
            return;

        // Reparenting to the controller first detaches the effect from any parent given to
        // PlayParticle before it returns to the pool.
        trans.SetParent(this.transform);
        particlePool.Despawn(trans);
    }
}
