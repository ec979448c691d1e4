using UnityEngine;

namespace Assets.Solrivan.SolrivanSpawnManager
{
    /// <summary>
    /// It is base class for SolrivanSpawnItems.
    /// </summary>
    public abstract class SolrivanSpawnItem : MonoBehaviour
    {
        public int Index { get; set; }
        public string ItemName { get; set; }
        /// <summary>
        /// Set by the spawner. It is true while the item sits idle in a pool.
        /// </summary>
        public bool IsRecycled { get; set; }
        /// <summary>
        /// Stores index and name, then calls InstantiateItem(), which works like an awake function after the item is spawned.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="itemName"></param>
        public virtual void InstantiateItem(int index, string itemName)
        {
            this.Index = index;
            this.ItemName = itemName;
            InstantiateItem();
        }
        public abstract void InstantiateItem();
    }
}
