/*
 * Gives LightRays2DAbstract its Image-based hooks: it finds the Image, copies that Image's
 * material so edits stay on this object, and assigns the material back.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
[RequireComponent(typeof(Image))]
public class LightRays2DCanvas : LightRays2DAbstract
{

    private Image img;



    protected override void GetReferences()
    {
        img = GetComponent<Image>();
    }

    protected override Material GetMaterial()
    {
        return Instantiate(img.material);
    }

    protected override void ApplyMaterial(Material material)
    {
        img.material = material;
    }

    protected override void Update()
    {
        base.Update();
    }

}
