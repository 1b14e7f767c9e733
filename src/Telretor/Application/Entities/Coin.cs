/*
 * A coin that spins endlessly and plays a collect animation. Awake records its starting position,
 * rotation and scale. Each OnEnable puts those back, re-enables the collider and restarts the
 * looping spin, so a re-enabled coin starts fresh. AnimateCollect disables the collider first so
 * the coin cannot register a second hit. It then stops the idle spin and runs a fast spin
 * alongside a rise, a pause and a shrink to zero.
 */
namespace Telretor.Application.Entities
{

using UnityEngine;
using DG.Tweening;
using Telretor.Entities;

public class Coin : Entity
{
    private readonly float moveUpTime = 0.2f;

    protected Vector3 defaultPosition;
    protected Vector3 defaultRotation;
    protected Vector3 defaultScale;

    protected MeshRenderer meshRenderer;
    protected MaterialPropertyBlock mpBlock;

    // Mono

    protected virtual void Awake()
    {
        defaultPosition = GetPosition();
        defaultRotation = GetRotation();
        defaultScale = GetScale();

        meshRenderer = GetComponentInChildren<MeshRenderer>();
        mpBlock = new MaterialPropertyBlock();
    }

    // Enable

    protected override void OnEnable()
    {
        base.OnEnable();

        SetPosition(defaultPosition);
        SetRotation(defaultRotation);
        SetScale(defaultScale);

        GetComponentInChildren<Collider>().enabled = true;

        StartRotation();
    }

    // Animation

    public virtual void StartRotation()
    {
        Sequence(
            RotateBy(3f, 0f, 360f, 0f),
            Loops(-1, LoopType.Incremental),
            Name("rotation")
        );
    }

    public virtual void AnimateCollect()
    {
        GetComponentInChildren<Collider>().enabled = false;

        StopTweens();

        Sequence(
            RotateBy(0.2f, 0f, 1980f - GetRotationY(), 0f).SetEase(Ease.OutSine)
        );
        Sequence(
            MoveBy(moveUpTime, 0f, 3f, 0f, true).SetEase(Ease.OutSine),
            Delay(0.1f),
            Scale(0.1f, 0f).SetEase(Ease.OutSine)
        );
    }

    // Alpha

    public void ChangeAlpfa(float alpha)
    {
        // Only the alpha of _MainColor varies and RGB stays white; a MaterialPropertyBlock changes
        // this renderer without editing the shared material.
        Color t_color = new Color(1f, 1f, 1f, alpha);
        mpBlock.SetColor("_MainColor", t_color);
        meshRenderer.SetPropertyBlock(mpBlock);
    }
}

}
