/*
 * Particle pool for jump effects, adding nothing to the base.
 */
using UnityEngine;

namespace Assets.Scripts.Models.Particle.ParticleSpawn
{
	public class JumpParticleSpawn : BaseParticleSpawn
	{}
}
