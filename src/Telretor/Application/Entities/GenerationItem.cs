/*
 * Base for the track pieces that the generators spawn. In Awake a piece first sets shadow flags
 * and statically batches its renderers. It then measures the union of their bounds and parks
 * itself at Y 0 and Z -1000 with scale 0.6 until a generator sets its Z. GetLength turns those
 * bounds into the piece's length along Z, which ClearItems uses to decide when the piece is behind
 * the camera. GetPoolStartElementsCount reports 2.
 */
namespace Telretor.Application.Entities
{

using System.Collections.Generic;
using UnityEngine;
using Telretor.Entities;
using Telretor.Managers;
using Telretor.Application.Managers;

public class GenerationItem : Element, IPoolable
{
    [Header("是否限制靠近结束路段")]
    public bool isSpawnNearFinishRestricted;

    [Header("关卡等级")]
    public int gameLevel;

    // 边界 靠任意物体定位，渲染相关
    protected Bounds bounds;

    #region Mono

    // 当绑定到物体上的时候唤起
    protected virtual void Awake()
    {
        Combine();
        CalculateBounds();

        SetPositionY(0f);
        SetPositionZ(-1000f);
        SetScale(0.6f);
    }

    /// <summary>
    /// This runs before Awake moves and scales the piece, so the bounds reflect the pose the piece
    /// was created in.
    /// </summary>
    protected virtual void CalculateBounds()
    {
        Renderer[] t_renderers = GetComponentsInChildren<Renderer>();

        foreach (var renderer in t_renderers)
        {
            // bounds starts as the default zero-size box at the origin, so the union also always
            // contains the world origin.
            bounds.Encapsulate(renderer.bounds);
        }
    }

    #endregion

    public override float GetLength()
    {
        // For example, a bounds depth of 12.7 floors to 12, and 12 times a Z scale of 0.6 gives a
        // length of 7.2.
        return Mathf.Floor(bounds.size.z) * GetScaleZ();
    }

    #region combine

    // 合并身子
    public virtual void Combine()
    {
        Renderer[] t_renderers = GetComponentsInChildren<Renderer>();
        List<GameObject> t_gameobjects = new List<GameObject>();

        foreach (Renderer renderer in t_renderers)
        {
            if (this is Decoration || this is GenerationItemFinish)
            {
                renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                renderer.receiveShadows = false;
            }

            if (this is Content || this is Road)
            {
                renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                renderer.receiveShadows = true;
            }

            // Objects on the Box, Obstacles and Pickups layers are left out of the batch;
            // statically batched renderers can no longer be moved on their own.
            if (renderer.gameObject.layer != LayerMask.NameToLayer("Box") 
                && renderer.gameObject.layer != LayerMask.NameToLayer("Obstacles")
                && renderer.gameObject.layer != LayerMask.NameToLayer("Pickups"))
            {
                t_gameobjects.Add(renderer.gameObject);
            }
        }

        // gameObject is the root of the batch. Decoration and finish pieces call Combine again
        // after the generator has placed them.
        StaticBatchingUtility.Combine(t_gameobjects.ToArray(), gameObject);
    }

    #endregion

    public override int GetPoolStartElementsCount()
    {
        return 2;
    }
}

}
