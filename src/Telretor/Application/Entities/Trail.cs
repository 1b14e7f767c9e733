/*
 * Trail element that tints its renderer through a MaterialPropertyBlock instead of editing the
 * shared material, and can wipe the points stored by its child TrailRenderer.
 */
using UnityEngine;

using Telretor.Entities;

namespace Telretor.Application.Entities
{
    public class Trail : Element, IPoolable
    {
        protected MaterialPropertyBlock mpBlock;

        private TrailRenderer trailRenderer;

        virtual protected void Awake()
        {
            mpBlock = new MaterialPropertyBlock();
            trailRenderer = GetComponentInChildren<TrailRenderer>();
        }

        protected override void OnCreate()
        {
            base.OnCreate();

            // This resets the block to white, but the renderer only receives the block on the next
            // SetColor call.
            mpBlock.SetColor("_Color", Color.white);
        }

        public override void SetColor(Color color)
        {
            mpBlock.SetColor("_Color", color);
            GetComponent<Renderer>().SetPropertyBlock(mpBlock);
        }

        public override void ClearTrail()
        {
            // This is null when no child has a TrailRenderer.
            if (trailRenderer != null)
            {
                trailRenderer.Clear();
            }
        }
    }
}
