/*
 * Starts or stops emission of this object's ParticleSystem; particles already emitted live out
 * their lifetime, and the component is looked up on every call.
 */
using UnityEngine;

public class ParticleController : MonoBehaviour {

    public void DisableParticles() {
        ParticleSystem ps = gameObject.GetComponent<ParticleSystem>();
        ps.enableEmission = false;
    }

    public void EnableParticles() {
        ParticleSystem ps = gameObject.GetComponent<ParticleSystem>();
        ps.enableEmission = true;
    }
}
