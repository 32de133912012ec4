/*
 * Per-model data read by the loader and controller: the animator, animation count, bounds
 * collider, shadow, effects and preview texture.
 */
using Dorvario;
using UnityEngine;

public class ModelInfos : Package
{
    public Animator Animator;
    public int AnimationCount;
    public BoxCollider BoxCollider;

    public GameObject ShadowObj;
    public ParticleSystem SpawnParticle; // Spawn FX
    public ParticleSystem DestroyParticle; // Destroy FX
    public Texture PreviewTexture;
}
