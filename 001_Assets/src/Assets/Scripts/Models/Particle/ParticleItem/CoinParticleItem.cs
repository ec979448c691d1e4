/*
 * Pooled coin particle whose only set-up on instantiation is giving its transform a fixed name; it
 * declares its own empty OnEnable.
 */
using Assets.Solrivan.SolrivanSpawnManager;
using Assets.Scripts.Controllers.Level;
using UnityEngine;

namespace Assets.Scripts.Models.Particle.ParticleItem
{
	public class CoinParticleItem : BaseParticleItem
	{
		private void OnEnable()
		{
		}

		/// <summary>
		/// Instantiates particle with initialized properties.
		/// </summary>
		public override void InstantiateItem()
		{
			transform.name = "Coin Particle";
		}
	}
}
