/*
 * Holds the pooled particle spawners for character and environment effects, keyed by particle type
 * through dictionaries that can be edited in the inspector. It wraps the coin and checkpoint pools
 * in get and delayed-recycle helpers. A get takes an item from the pool, moves it under the
 * caller's transform and sets its local scale. The matching recycle moves the item back under its
 * pool's transform and returns it to the pool after the given delay.
 */
namespace Assets.Scripts.Behaviours.Characters.GarbebexParticleBehaviour
{
    using System;
    using Assets.Scripts.Controllers.Common;
    using Assets.Scripts.Models.Particle.ParticleItem;
    using Assets.Scripts.Models.Particle.ParticleSpawn;
    using UnityEngine;

    /// <summary>
    /// A closed [Serializable] subclass gives the serializer a concrete type for each key type.
    /// </summary>
    [Serializable]
    public class GarbebexPooledParticlesDictionary : SerializableDictionary<CharacterParticleTypes, BaseParticleSpawn>
    { }

    [Serializable]
    public class EnviromentPooledParticlesDictionary : SerializableDictionary<EnviromentParticleTypes, BaseParticleSpawn>
    { }

    public class ParticleSpawnController : MonoBehaviour
    {
        [SerializeField]
        public GarbebexPooledParticlesDictionary GarbebexPooledParticles;

        [SerializeField]
        public EnviromentPooledParticlesDictionary EnviromentPooledParticles;

        public CoinParticleItem GetCoinParticle(Transform parent, Vector2 position, Vector2 direction, Vector3 scale)
        {
            // The cast requires the Coin spawner to hand out CoinParticleItem instances. Scale is
            // set after reparenting, so it is relative to the new parent.
            CoinParticleItem coinParticleItem = (CoinParticleItem)EnviromentPooledParticles[EnviromentParticleTypes.Coin].GetParticle(position, direction);
            coinParticleItem.transform.SetParent(parent);
            coinParticleItem.transform.localScale = scale;

            return coinParticleItem;
        }

        public void RecycleCoinParticle(CoinParticleItem coinParticleItem, float time)
        {
            CoroutineController.DoAfterGivenTime(time, () =>
            {
                // A destroyed Unity object compares as false, so an item destroyed during the wait
                // is simply not returned to the pool.
                if (!coinParticleItem)
                {
                    return;
                }

                coinParticleItem.transform.SetParent(EnviromentPooledParticles[EnviromentParticleTypes.Coin].transform);
                EnviromentPooledParticles[EnviromentParticleTypes.Coin].DestroyParticle(coinParticleItem);
            });
        }

        public CheckPointParticleItem GetCheckPointParticle(Transform parent, Vector2 position, Vector2 direction, Vector3 scale)
        {
            CheckPointParticleItem checkPointParticleItem = (CheckPointParticleItem)EnviromentPooledParticles[EnviromentParticleTypes.CheckPoint].GetParticle(position, direction);
            checkPointParticleItem.transform.SetParent(parent);
            checkPointParticleItem.transform.localScale = scale;

            return checkPointParticleItem;
        }

        public void RecycleCheckPointParticle(CheckPointParticleItem checkPointParticleItem, float time)
        {
            // Unlike the coin recycle, the item is moved back under its pool straight away, and
            // only the return to the pool waits for the delay.
            checkPointParticleItem.transform.SetParent(EnviromentPooledParticles[EnviromentParticleTypes.CheckPoint].transform);

            CoroutineController.DoAfterGivenTime(time, () =>
            {
                EnviromentPooledParticles[EnviromentParticleTypes.CheckPoint].DestroyParticle(checkPointParticleItem);
            });
        }

        private void Recycle()
        {

        }
    }
}
