using UnityEngine;

/// <summary>
/// A method assigned to this delegate must take these five parameters, in this order.
/// </summary>
public delegate void FreeParallaxElementRepositionLogicFunction(FreeParallax p, FreeParallaxElement element, float amount, GameObject obj, Renderer r);
