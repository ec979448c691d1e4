// The chain plug-in's Chain, which its Link, LinkInfo and CutMouse files here call: written from
// those callers.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A chain of links held by hinge joints. Cutting a link frees the links hung on it and drops it;
/// a link pulled further than the break distance from the one above comes loose. The chain
/// forgets every link that goes.
/// </summary>
public class Chain : MonoBehaviour
{
    private static readonly List<Chain> Chains = new List<Chain>();

    public List<LinkInfo> Links = new List<LinkInfo>();
    public RigidBody2DSettings RigidBodySettings = new RigidBody2DSettings();

    private void Awake()
    {
        foreach (var linkInfo in Links)
        {
            if (!linkInfo.rb2D)
                linkInfo.rb2D = linkInfo.obj.GetComponent<Rigidbody2D>();
            linkInfo.rb2D.mass = RigidBodySettings.mass;
            linkInfo.rb2D.drag = RigidBodySettings.linearDrag;
            linkInfo.rb2D.angularDrag = RigidBodySettings.angularDrag;
            linkInfo.rb2D.gravityScale = RigidBodySettings.grav;
            var link = linkInfo.obj.GetComponent<Link>() ?? linkInfo.obj.AddComponent<Link>();
            link.removeMeFromList = RemoveLink;
        }
    }

    private void OnEnable()
    {
        Chains.Add(this);
    }

    private void OnDisable()
    {
        Chains.Remove(this);
    }

    private void FixedUpdate()
    {
        for (var i = 1; i < Links.Count; i++)
        {
            var above = Links[i - 1].rb2D;
            if (Links[i].hingle1_IsActiveAndConnectedTo(above) &&
                (Links[i].rb2D.position - above.position).sqrMagnitude > RigidBodySettings.breakDistanceSqrt)
            {
                Links[i].hingleJoint_1.enabled = false;
            }
        }
    }

    /// <summary>
    /// Cuts the chain that holds this link at it.
    /// </summary>
    public static void CutMe(GameObject linkObject)
    {
        var chain = Chains.FirstOrDefault(c => c.Links.Any(l => l.obj == linkObject));
        if (chain)
            chain.Cut(linkObject);
    }

    private void Cut(GameObject linkObject)
    {
        var cutLink = Links.Find(l => l.obj == linkObject);
        foreach (var linkInfo in Links)
        {
            if (linkInfo.hingleJoint_1 && linkInfo.hingle1_IsActiveAndConnectedTo(cutLink.rb2D))
                linkInfo.hingleJoint_1.enabled = false;
            if (linkInfo.hingle2_IsExistActiveAndConnectedTo(cutLink.rb2D))
                linkInfo.hingleJoint_2.enabled = false;
        }
        Destroy(linkObject);
    }

    private void RemoveLink(GameObject linkObject)
    {
        Links.RemoveAll(l => l.obj == linkObject);
    }
}
