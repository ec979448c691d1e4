// Stand-in for SVG Importer's renderer: a renderer like the others, with no pixels.
using UnityEngine;

namespace SVGImporter
{
    public class SVGRenderer : Renderer
    {
    }
}
