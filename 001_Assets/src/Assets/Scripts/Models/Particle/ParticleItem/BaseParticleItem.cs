using Assets.Solrivan.SolrivanSpawnManager;
using UnityEngine;

namespace Assets.Scripts.Models.Particle.ParticleItem
{
	/// <summary>
	/// Pooled particle that can tint its material's _EmisColor relative to the colour read on first
	/// enable.
	/// </summary>
	[RequireComponent(typeof(ParticleSystemRenderer))]
	public class BaseParticleItem : SolrivanSpawnItem
	{
		private ParticleSystemRenderer _particleSystemRenderer;
		private Color _originalColor;

		private void OnEnable()
		{
			// The original colour is read only once, so later tints are never compounded.
			if (_particleSystemRenderer == null)
			{
				_particleSystemRenderer = GetComponent<ParticleSystemRenderer>();
				_originalColor = _particleSystemRenderer.material.GetColor("_EmisColor");
			}
		}

		public override void InstantiateItem()
		{
		}

		/// <summary>
		/// Uses CustomColor and Emission Color to calculate new colors, than applies new color to Material. 
		/// </summary>
		/// <param name="color"></param>
		public void ApplyColorTint(Color color)
		{
			// Called before the first OnEnable, the renderer is null and this throws.
			_particleSystemRenderer.material.SetColor("_EmisColor", _originalColor * color);
		}

	}
}
