/*
 * Particle pool for checkpoint effects, adding nothing to the base.
 */
using UnityEngine;

namespace Assets.Scripts.Models.Particle.ParticleSpawn
{
	public class CheckPointParticleSpawn : BaseParticleSpawn
	{}
}
