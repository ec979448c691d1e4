/*
 * Checks that EpisodeSpesificSpriteDictionary keeps its entries across Unity's serialization
 * callbacks, called here by hand. OnBeforeSerialize stores the contents, Clear empties the live
 * dictionary, and OnAfterDeserialize must bring back both entries with the very same Sprite
 * instances.
 */
using Assets.Scripts.Controllers.UI;
using GarbebexDll.Helpers.Enums;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SerializableDictionaryTests : EngineTest
    {
        [Fact]
        public void ContentsSurviveASerializationRoundTrip()
        {
            var first = new Sprite { name = "first" };
            var third = new Sprite { name = "third" };
            var dictionary = new EpisodeSpesificSpriteDictionary { { EpisodeTypes.Episode1, first }, { EpisodeTypes.Episode3, third } };
            var receiver = (ISerializationCallbackReceiver)dictionary;

            receiver.OnBeforeSerialize();
            dictionary.Clear();
            receiver.OnAfterDeserialize();

            Assert.Equal(2, dictionary.Count);
            Assert.Same(first, dictionary[EpisodeTypes.Episode1]);
            Assert.Same(third, dictionary[EpisodeTypes.Episode3]);

            // Loading again without a save in between keeps what is there.
            receiver.OnAfterDeserialize();
            Assert.Equal(2, dictionary.Count);

            // An empty dictionary round-trips to empty. A missing key then throws
            // KeyNotFoundException, as a Dictionary does.
            var empty = new EpisodeSpesificSpriteDictionary();
            ((ISerializationCallbackReceiver)empty).OnBeforeSerialize();
            ((ISerializationCallbackReceiver)empty).OnAfterDeserialize();
            Assert.Empty(empty);
            Assert.False(empty.ContainsKey(EpisodeTypes.Episode1));
            Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => empty[EpisodeTypes.Episode1]);
        }
    }
}
