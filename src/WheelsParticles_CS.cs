using UnityEngine;

/// <summary>
/// Dirt thrown by a wheel: the faster it spins, the more particles each frame.
/// </summary>
public class WheelsParticles_CS : MonoBehaviour {

	public float emitPerRpm = 0.005f;

	private ParticleSystem particles;

	void Awake () {
		particles = GetComponent<ParticleSystem>();
	}

	public void EmitWithRpm(float rpm) {
		particles.Emit((int)(rpm * emitPerRpm));
	}

	public void StopEmission() {
		particles.Stop();
	}
}
