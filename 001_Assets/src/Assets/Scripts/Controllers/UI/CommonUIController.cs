/*
 * Holds scene references for other code: the UI camera, the canvases, and the shared popup, pause
 * and transition controllers. On Start it turns the pause controller on and readies the transition
 * view for its first use.
 */
using Assets.Scripts.Controllers.Game.Settings;
using Assets.Scripts.Controllers.Popup;
using Assets.Scripts.Models.Common;
using UnityEngine;

namespace Assets.Scripts.Controllers.UI
{
    public class CommonUIController : MonoBehaviour
    {
        public UnityEngine.Camera UICamera;
        public Transform TransformUICanvasMatchHeight;
        public Transform TransformUICanvasMatchWidth;
        public PopupController PopupController;
        public PauseController PauseController;
        public View_Common_Transition CommonTransitionView;

        private void Start()
        {
            PauseController.gameObject.SetActive(true);
            CommonTransitionView.PrepareForInitial();
        }
    }
}
