using System;
using UnityEngine;

/// <summary>
/// Sole job of this class is to update Chain class's links list, on OnDestory
/// </summary>
public class Link : MonoBehaviour
{
    public Action<GameObject> removeMeFromList;


    /// <summary>
    /// The callback may be unset, and then destruction notifies nobody.
    /// </summary>
    public void OnDestroy()
    {
        if (removeMeFromList != null)
        {
            removeMeFromList(gameObject);
        }
    }
}
