/*
 * Rescales a legacy particle emitter once at start, multiplying sizes and all velocities by
 * particleScale so the effect keeps its look at another size; 2 doubles both size and speed.
 */
using UnityEngine;

[System.Serializable]
public class ParticleScale : MonoBehaviour {

public float particleScale = 1;

/// <summary>
/// Runs only once, so changing particleScale later has no effect.
/// </summary>
public virtual void Start () {
		GetComponent<ParticleEmitter>().minSize = GetComponent<ParticleEmitter>().minSize * particleScale;
		GetComponent<ParticleEmitter>().maxSize = GetComponent<ParticleEmitter>().maxSize * particleScale;
		GetComponent<ParticleEmitter>().worldVelocity = GetComponent<ParticleEmitter>().worldVelocity * particleScale;
		GetComponent<ParticleEmitter>().localVelocity = GetComponent<ParticleEmitter>().localVelocity * particleScale;
		GetComponent<ParticleEmitter>().rndVelocity = GetComponent<ParticleEmitter>().rndVelocity * particleScale;
		GetComponent<ParticleEmitter>().angularVelocity = GetComponent<ParticleEmitter>().angularVelocity * particleScale;
		GetComponent<ParticleEmitter>().rndAngularVelocity = GetComponent<ParticleEmitter>().rndAngularVelocity * particleScale;
}

public virtual void Update () {

}
}
