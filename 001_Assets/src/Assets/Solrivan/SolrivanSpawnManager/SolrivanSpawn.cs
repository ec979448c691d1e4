/*
 * Pools MonoBehaviour items in queues keyed by item name and id, so a spawned object is reused
 * instead of created again. GetItem creates the dictionary and queue on first use, takes a queued
 * item or instantiates the prefab when none waits, then parents it to Container, passes it its id
 * and name, and sets its active state. RecycleItem marks the item, queues it under the key built
 * from its stored name and index, and deactivates it. An item must come from GetItem before it is
 * recycled, because recycling reads the queue without creating it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Solrivan.SolrivanSpawnManager
{
    /// <summary>
    /// Basic spawn class.
    /// </summary>
    public abstract class SolrivanSpawn<TItem> : MonoBehaviour where TItem : SolrivanSpawnItem
    {
        public Transform Container;
        [HideInInspector]
        public bool IsInitialized = false;

        /// <summary>
        /// Each queue holds only items that were recycled and are waiting to be handed out again.
        /// </summary>
        protected Dictionary<string, Queue<TItem>> SpawnPool { get; set; }
        /// <summary>
        /// Instantiates an item if spawnpool does not contains it. Otherwise, spawns from avaliable items.
        /// </summary>
        /// <param name="gameObjectToInstantiate"></param>
        /// <param name="itemName"></param>
        /// <param name="id"></param>
        /// <param name="activeState"></param>
        /// <returns></returns>
        public virtual TItem GetItem(GameObject gameObjectToInstantiate, string itemName, int id = -1, bool activeState = true)
        {
            if (SpawnPool == null)
                SpawnPool = new Dictionary<string, Queue<TItem>>();

            string keyString = ReturnKeyString(itemName, id);

            if (!SpawnPool.ContainsKey(keyString))
            {
                SpawnPool.Add(keyString, new Queue<TItem>());
            }

            TItem item = default(TItem);

            // The prefab must carry a TItem component; otherwise item is null and the next line
            // throws.
            if (SpawnPool[keyString].Count == 0)
            {
                GameObject go = Instantiate(gameObjectToInstantiate);
                item = go.GetComponent<TItem>();
            }
            else
            {
                item = SpawnPool[keyString].Dequeue();
            }

            // Cleared here so a later RecycleItem on this reused item is not skipped by its guard.
            item.IsRecycled = false;
            item.transform.SetParent(this.Container);
            // Stores id and name on the item, which RecycleItem later reads to find this same
            // queue.
            item.InstantiateItem(id, itemName);

            item.gameObject.SetActive(activeState);

            return item;
        }
        /// <summary>
        /// Recycles the item unless it is already recycled.
        /// </summary>
        /// <param name="item"></param>
        public virtual void RecycleItem(TItem item)
        {
            // Stops one item from being queued twice, which would hand it to two callers.
            if (item.IsRecycled)
                return;

            item.IsRecycled = true;

            string keyString = ReturnKeyString(item.ItemName, item.Index);

            // Indexes directly, so the key must already exist from an earlier GetItem with the
            // same name and id.
            SpawnPool[keyString].Enqueue(item);

            item.gameObject.SetActive(false);
        }

        private string ReturnKeyString(string itemName, int itemId)
        {
            // E.g. name "Coin" and id 3 give "Coin_3"; the default id -1 gives "Coin_-1".
            return string.Format("{0}_{1}", itemName, itemId);
        }
    }
}
