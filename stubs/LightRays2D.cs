// Stand-in for the Light Rays 2D plug-in's base: it takes its own copy of the material and moves
// the rays over time through the material's properties.
using UnityEngine;

public abstract class LightRays2DAbstract : MonoBehaviour
{
    public Color Color1 = Color.white;
    public Color Color2 = new Color(1f, 1f, 1f, 0f);
    public float Speed = 1f;

    private Material _material;

    protected abstract void GetReferences();
    protected abstract Material GetMaterial();
    protected abstract void ApplyMaterial(Material material);

    protected virtual void OnEnable()
    {
        GetReferences();
        _material = GetMaterial();
        ApplyMaterial(_material);
    }

    protected virtual void Update()
    {
        _material.SetColor("_Color1", Color1);
        _material.SetColor("_Color2", Color2);
        _material.SetFloat("_Offset", Time.time * Speed);
    }
}
