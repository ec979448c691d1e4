/*
 * A concrete serializable map from episode type to sprite.
 */
using UnityEngine;
using GarbebexDll.Helpers.Enums;

namespace Assets.Scripts.Controllers.UI
{
    [System.Serializable]
    public class EpisodeSpesificSpriteDictionary : SerializableDictionary<EpisodeTypes, Sprite>
    {
    }
}
