/*
 * Serializable tween settings for the Inspector: start and end vectors, an easing type and a time.
 */
using System;
using UnityEngine;

[Serializable]
public class TweenObject
{
    public Vector3 StartVector = Vector3.one;
    public Vector3 EndVector = Vector3.one;
    public LeanTweenType TweenType = LeanTweenType.easeInOutBack;
    public float TweenTime = 0.5f;
}
