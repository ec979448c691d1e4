using System;

namespace Assets.Scripts.Helpers.ChainableEventSystem.Holders
{
    /// <summary>
    /// Marks a field with a vertical-layout flag.
    /// </summary>
    public class SceneSettableAttribute : Attribute
    {
        public SceneSettableAttribute(bool vertical)
        {
            Vertical = vertical;
        }

        public bool Vertical { get; private set; }
    }
}
