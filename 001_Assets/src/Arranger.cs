/*
 * Two serializable data holders: LinkInfo keeps one link's object, prefab ids, widths, borders,
 * body and up to two hinge joints, with helpers that rescale the link and test its joints, and
 * RigidBody2DSettings keeps drag, mass, gravity and break-distance values.
 */
using System;
using UnityEngine;

/// <summary>
/// It is mostly like a class to hold link's information together.
/// </summary>
[Serializable]
public class LinkInfo
{
    public GameObject obj;
    public int prefabId = -1;
    public int prefabIdNext = -1;
    public int prefabIdPrev = -1;
    public float width;
    public float widthHalf;
    public float widthScaled;
    public float widthScaledHalf;

    public float leftBorder;
    public float rightBorder;

    public Rigidbody2D rb2D;
    public HingeJoint2D hingleJoint_1;
    public HingeJoint2D hingleJoint_2;


    /// <summary>
    /// Sets the object's local scale with z fixed at 1 and recomputes widthScaled from width, which
    /// must already hold the unscaled width; e.g. width 2 and sX 1.5 give widthScaled 3 and
    /// widthScaledHalf 1.5. sY affects only the transform.
    /// </summary>
    public void updateScaleAndScaleProps(float sX, float sY)
    {
        obj.transform.localScale = new Vector3(sX, sY, 1f);
        widthScaled = width * sX;
        widthScaledHalf = widthScaled / 2f;
    }

    /// <summary>
    /// Needs hingleJoint_1 assigned; true only when it is enabled and joined to rb2.
    /// </summary>
    public bool hingle1_IsActiveAndConnectedTo(Rigidbody2D rb2)
    {
        return (hingleJoint_1.enabled && hingleJoint_1.connectedBody == rb2);
    }

    /// <summary>
    /// hingleJoint_2 may be null, and a null joint counts as not connected.
    /// </summary>
    public bool hingle2_IsExistActiveAndConnectedTo(Rigidbody2D rb2)
    {
        return (
            hingleJoint_2 != null && hingleJoint_2.enabled && hingleJoint_2.connectedBody == rb2
        );
    }
}

/// <summary>
/// This is class to hold Rigidbody2D Settings
/// </summary>
[Serializable]
public class RigidBody2DSettings
{
    public float linearDrag;
    public float mass = 1f;
    public float angularDrag = 0.05f;
    public float grav = 1f;

    public float breakDistance = 3f;
    /// <summary>
    /// The default 9 is the square of the default breakDistance 3; the fields are set separately,
    /// so changing one leaves the other as it was.
    /// </summary>
    public float breakDistanceSqrt = 9f;
}
