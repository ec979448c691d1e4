/*
 * Links a character's Mecanim-driven Spine skeleton to its character logic. DriftStarted and
 * RollingStarted report move-status changes to the BaseCharacterBehaviour found in the parents,
 * and the class exposes sorting-order control and rotation of one named body bone. Awake finds the
 * parent behaviour, and Start records the initial sorting order and resolves the bone, so the
 * reset and rotate calls need Start to have run.
 */
namespace Assets.Scripts.Controllers.Animator.Character
{
    using Assets.Scripts.Behaviours.Characters;
    using global::Spine;
    using global::Spine.Unity;
    using UnityEngine;

    [RequireComponent(typeof(SkeletonAnimator))]
    public class CharacterAnimatorController : MonoBehaviour
    {
        private SkeletonAnimator _skeletonAnimator;
        protected SkeletonAnimator SkeletonAnimator { get { if (!_skeletonAnimator) { _skeletonAnimator = GetComponent<SkeletonAnimator>(); } return _skeletonAnimator; } }

        private MeshRenderer _meshRenderer;
        protected MeshRenderer MeshRenderer { get { if (!_meshRenderer) { _meshRenderer = GetComponent<MeshRenderer>(); } return _meshRenderer; } }

        public UnityEngine.Animator CharacterAnimator;


        [SpineBone]
        public string GarbebexBodyBoneName;

        [HideInInspector]
        public Bone GarbebexBodyBone;

        private BaseCharacterBehaviour _baseCharacterBehaviour;


        /// <summary>
        /// Recorded in Start so that ResetSortingOrder can undo any SetSortingOrder calls.
        /// </summary>
        private int _initialSortingOrder;


        protected void Awake()
        {
            _baseCharacterBehaviour = GetComponentInParent<BaseCharacterBehaviour>();
        }


        protected void Start()
        {
            _initialSortingOrder = GetSortingOrder();
            // GarbebexBodyBoneName must name a bone of this skeleton for RotateGarbebexBone to
            // work.
            GarbebexBodyBone = FindGarbebexBone(GarbebexBodyBoneName);
        }

        public void DriftStarted()
        {
            _baseCharacterBehaviour.FireMoveStatusChanged(MoveStatus.Drift);
        }

        public void RollingStarted()
        {
            _baseCharacterBehaviour.FireMoveStatusChanged(MoveStatus.Roll);
        }


        public int GetSortingOrder()
        {
            return MeshRenderer.sortingOrder;
        }

        public void SetSortingOrder(int sortingOrder)
        {
            MeshRenderer.sortingOrder = sortingOrder;
        }

        public void ResetSortingOrder()
        {
            SetSortingOrder(_initialSortingOrder);
        }

        public Bone FindGarbebexBone(string boneName)
        {
            return SkeletonAnimator.skeleton.FindBone(boneName);
        }

        /// <summary>
        /// Like BaseAnimatorController.RotateBone, but fixed to the cached body bone: the angle is
        /// local to its parent bone, and the world transform is refreshed at once.
        /// </summary>
        public void RotateGarbebexBone(float angle)
        {
            GarbebexBodyBone.rotation = angle;
            GarbebexBodyBone.UpdateWorldTransform();
        }
    }
}
