/*
 * Contract for loading a Unity Object of the requested type from a bundle path.
 */
using UnityEngine;


namespace I2.Loc
{
    public interface IResourceManager_Bundles
    {
        Object LoadFromBundle( string path, System.Type assetType);
    }
}
