/*
 * Pool of particle items built from ParticlePrefab: GetParticle takes an item from the pool and
 * moves it to the given position, and DestroyParticle hands it back to the pool.
 */
using Assets.Solrivan.SolrivanSpawnManager;
using Assets.Scripts.Models.Particle.ParticleItem;
using UnityEngine;

namespace Assets.Scripts.Models.Particle.ParticleSpawn
{
	public class BaseParticleSpawn : SolrivanSpawn<BaseParticleItem>
	{
		public GameObject ParticlePrefab;

		public BaseParticleItem GetParticle(Vector2 position, Vector2 direction)
		{
			var particleItem = GetItem(ParticlePrefab, "Particle", 1, true);
			particleItem.transform.position = position;
			return particleItem;
		}

		public void DestroyParticle(BaseParticleItem particleItem)
		{
			RecycleItem(particleItem);
		}
	}
}
