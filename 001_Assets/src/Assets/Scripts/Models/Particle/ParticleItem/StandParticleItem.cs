/*
 * Pooled stand particle whose only set-up on instantiation is giving its transform a fixed name
 * shown in the hierarchy.
 */
using Assets.Solrivan.SolrivanSpawnManager;
using Assets.Scripts.Controllers.Level;
using UnityEngine;

namespace Assets.Scripts.Models.Particle.ParticleItem
{
	public class StandParticleItem : BaseParticleItem
	{
		/// <summary>
		/// Instantiates particle with initialized properties.
		/// </summary>
		public override void InstantiateItem()
		{
			transform.name = "Stand Particle";
		}
	}
}
