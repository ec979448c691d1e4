using UnityEngine;

/// <summary>
/// A method assigned to this delegate must take these five parameters, in this order.
/// </summary>
public delegate void FreeParallaxElementRepositionLogicFunction(FreeParallax p, FreeParallaxElement element, float amount, GameObject obj, Renderer r);

/// <summary>
/// The Free Parallax plug-in's parallax; nothing here drives one, so it holds nothing.
/// </summary>
public class FreeParallax : MonoBehaviour
{
}

/// <summary>
/// One layer of a FreeParallax.
/// </summary>
public class FreeParallaxElement
{
}
