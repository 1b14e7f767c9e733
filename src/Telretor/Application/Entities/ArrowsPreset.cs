/*
 * Flashes a row of arrows one after another in a repeating chase. Awake gives each arrow its own
 * MaterialPropertyBlock with _MainColor set to the default color. OnEnable builds a sequence of a
 * callback, Delay(0.1) and Loops(); each time the callback runs, it flashes the arrow at a running
 * index and moves the index on. A flash starts the arrow at highlightColor and fades it back to
 * defaultColor over 0.2.
 */
using System.Collections.Generic;
using DG.Tweening;
using Telretor.Entities;
using UnityEngine;

namespace Telretor.Application.Entities
{
    public class ArrowsPreset : Entity
    {
        [SerializeField] public Node[] arrows;
        [SerializeField] public Color defaultColor;
        [SerializeField] public Color highlightColor;

        /// <summary>
        /// Matches arrows by index. Awake must fill it before any flash reads
        /// propertyBlocks[index].
        /// </summary>
        protected List<MaterialPropertyBlock> propertyBlocks;

        protected virtual void Awake()
        {
            propertyBlocks = new List<MaterialPropertyBlock>();
            for (int i = 0; i < arrows.Length; i++)
            {
                var mp = new MaterialPropertyBlock();
                mp.SetColor("_MainColor", defaultColor);
                arrows[i].GetComponent<Renderer>().SetPropertyBlock(mp);
                propertyBlocks.Add(mp);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            StartArrowsAnimation();
        }


        protected virtual void StartArrowsAnimation()
        {
            // With no arrows there is nothing to cycle, and the wrap check below would never reset
            // the index.
            if (arrows.Length == 0) return;
            var index = 0;
            Sequence(
                Finish(() =>
                {
                    AnimateSingleArrow(index);
                    // Wraps after the last arrow: with 3 arrows the order is 0, 1, 2, 0, 1 and so
                    // on.
                    if (++index == arrows.Length) index = 0;
                }),
                Delay(0.1),
                Loops()
            );
        }

        protected virtual void AnimateSingleArrow(int index)
        {
            // Stops any fade still running on this arrow so two tweens do not write its color at
            // once.
            arrows[index].StopTweens();
            propertyBlocks[index].SetColor("_MainColor", defaultColor);
            arrows[index].GetComponent<Renderer>().SetPropertyBlock(propertyBlocks[index]);
            arrows[index].Sequence(
                arrows[index].Value(0.2, 0f, 1f, v =>
                {
                    var color = Color.Lerp(highlightColor, defaultColor, v);
                    propertyBlocks[index].SetColor("_MainColor", color);
                    arrows[index].GetComponent<Renderer>().SetPropertyBlock(propertyBlocks[index]);
                })
            );
        }
    }
}
