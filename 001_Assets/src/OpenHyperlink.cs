using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Opens the link ID of the clicked TextMesh Pro link tag as a URL.
/// </summary>
[RequireComponent(typeof(TextMeshProUGUI))]
public class OpenHyperlink : MonoBehaviour, IPointerClickHandler
{
    public bool DoesColorChangeOnHover;
    public Color32 HovorColor;

    private Camera _uiCamera;
    private TMP_Text _pTextMeshPro;

    private void OnEnable()
    {
        if (_pTextMeshPro == null)
            _pTextMeshPro = GetComponent<TMP_Text>();

        // The UI camera must be known for link hit testing on camera-space canvases.
        if (_uiCamera == null)
            _uiCamera = Assets.Scripts.Garbebex.Instance.CommonUIController.UICamera;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        var tmpText = GetComponent<TMP_Text>();

        // Uses the current mouse position rather than the event position.
        var linkIndex = TMP_TextUtilities.FindIntersectingLink(_pTextMeshPro, Input.mousePosition, _uiCamera);

        // -1 means the click missed every link.
        if (linkIndex == -1)
            return;

        var linkInfo = tmpText.textInfo.linkInfo[linkIndex];
        Application.OpenURL(linkInfo.GetLinkID());
    }

    /// <summary>
    /// Recolours the visible characters of a link and returns the previous vertex colours.
    /// </summary>
    private List<Color32[]> SetLinkToColor(int linkIndex, Color32 color)
    {
        var linkInfo = _pTextMeshPro.textInfo.linkInfo[linkIndex];
        var oldVertColors = new List<Color32[]>(); // store the old character colors

        for (var i = 0; i < linkInfo.linkTextLength; i++)
        { // for each character in the link string
            var characterIndex = linkInfo.linkTextfirstCharacterIndex + i; // the character index into the entire text

            var charInfo = _pTextMeshPro.textInfo.characterInfo[characterIndex];
            var meshIndex = charInfo.materialReferenceIndex; // Get the index of the material / sub text object used by this character.
            var vertexIndex = charInfo.vertexIndex; // Get the index of the first vertex of this character.

            var vertexColors = _pTextMeshPro.textInfo.meshInfo[meshIndex].colors32; // the colors for this character

            // Snapshots the whole mesh colour array for every character, not just this character's
            // four vertices.
            oldVertColors.Add(vertexColors.ToArray());

            // Invisible characters such as spaces have no quad, so writing their vertices would
            // recolour other glyphs.
            if (charInfo.isVisible)
            {
                vertexColors[vertexIndex] = color;
                vertexColors[vertexIndex + 1] = color;
                vertexColors[vertexIndex + 2] = color;
                vertexColors[vertexIndex + 3] = color;
            }
        }

        // Update Geometry
        _pTextMeshPro.UpdateVertexData(TMP_VertexDataUpdateFlags.All);

        return oldVertColors;
    }
}
