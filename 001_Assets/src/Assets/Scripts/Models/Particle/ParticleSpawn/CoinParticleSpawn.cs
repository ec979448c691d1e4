/*
 * Particle pool for coin effects, adding nothing to the base.
 */
using UnityEngine;

namespace Assets.Scripts.Models.Particle.ParticleSpawn
{
	public class CoinParticleSpawn : BaseParticleSpawn
	{}
}
