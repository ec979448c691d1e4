/*
 * Builds level 2 on top of Level's LevelRoot, Ground and CheckPoint helpers, then places one
 * obstacle after another along a 110-unit floor. Small generic helpers create the shared shapes.
 * Box builds pushable boxes, Killer builds deadly colliders resting on the ground, Patroller
 * builds walking enemies, Animator attaches a Spine body that the animator controllers drive,
 * DeathTrigger adds a deadly trigger under another obstacle, and Probe adds side markers. Only the
 * boxes go under the EnvironmentObjects container; the other obstacles are direct children of the
 * level root. The level-part container is left empty and switched off.
 */
using System;
using Assets.Scripts.Controllers.Animator;
using Assets.Scripts.Controllers.Animator.AI.Crab;
using Assets.Scripts.Controllers.Animator.AI.Rat;
using Assets.Scripts.Controllers.Animator.AI.Vulture;
using Assets.Scripts.Controllers.Animator.Box;
using Assets.Scripts.Controllers.Animator.Electric;
using Assets.Scripts.Controllers.Animator.Tent;
using Assets.Scripts.Controllers.Level.CheckPoint;
using Assets.Scripts.Controllers.Level.EnvironmentObjects;
using Assets.Scripts.Controllers.Level.LevelPart;
using Assets.Scripts.Models.Game.Collidable.Obstacle;
using Assets.Scripts.Models.Game.Collidable.Obstacle.Box;
using Assets.Scripts.Models.Game.Collidable.Obstacle.DieObstacles;
using Assets.Scripts.Models.Game.Collidable.Obstacle.DieObstacles.Crab;
using Assets.Scripts.Models.Game.Collidable.Obstacle.DieObstacles.Electric;
using Assets.Scripts.Models.Game.Collidable.Obstacle.DieObstacles.HotArea;
using Assets.Scripts.Models.Game.Collidable.Obstacle.DieObstacles.Laser;
using Assets.Scripts.Models.Game.Collidable.Obstacle.DieObstacles.Nail;
using Assets.Scripts.Models.Game.Collidable.Obstacle.DieObstacles.Rat;
using Assets.Scripts.Models.Game.Collidable.Obstacle.DieObstacles.Vulture;
using Assets.Scripts.Models.Game.Collidable.Tent;
using Assets.Scripts.Models.Level.CheckPoint;
using GarbebexDll.Helpers.Enums;
using Spine.Unity;
using UnityEngine;
using static Example.SceneBuilder;

namespace Example
{
    /// <summary>
    /// The second level: one of each obstacle along a flat floor, each behind a checkpoint of its
    /// own. Left to right: a stable box, an unstable box, a tent, a nail, an electric cable, a hot
    /// area, a laser, a crusher, a spiked ball, a crab, a rat and a vulture.
    /// </summary>
    public static class ObstacleLevel
    {
        /// <summary>
        /// Obstacle x positions, most of them 5 to 8 units apart. Build also derives the checkpoint
        /// positions from them.
        /// </summary>
        public const float StableBoxX = 3f;
        public const float UnstableBoxX = 8f;
        public const float TentX = 13f;
        public const float NailX = 20f;
        public const float ElectricX = 27f;
        public const float HotAreaX = 34f;
        public const float LaserX = 41f;
        public const float CrusherX = 48f;
        public const float SpikedBallX = 55f;
        public const float CrabX = 63f;
        public const float RatX = 73f;
        public const float VultureX = 90f;
        public const float FinalX = 95f;

        public static void Build()
        {
            var level = Level.LevelRoot(2, Color.white);
            // Replaces LevelRoot's one-tint array. Index 0 is white and index 1 is a brown.
            level.Tints = new[] {Color.white, new Color(.8f, .6f, .4f)};
            var root = level.gameObject;
            // An empty, inactive level-part container, as in Level.NoPartsOrEnvironment.
            // Environment objects are filled in below, so that helper is not used here.
            level.LevelPartController = Child(root, "LevelParts", typeof(LevelPartController)).GetComponent<LevelPartController>();
            level.LevelPartController.gameObject.SetActive(false);

            // The floor spans x -10 to 100 with its top at -0.5. The end wall is centred at x 101
            // and spans y -0.5 to 8.5.
            Level.Ground(root, "Floor", "Ground", new Vector2(45f, -1f), new Vector2(110f, 1f));
            Level.Ground(root, "EndWall", "Ground", new Vector2(FinalX + 6f, 4f), new Vector2(1f, 9f));

            var checkPoints = Child(root, "CheckPoints", typeof(CheckPointController));
            // The eleven positions below get ids 1 to 11. The post-increment then leaves 12 for
            // the final checkpoint. The positions work out to 0, 16, 17, 24, 31, 38, 45, 52, 59,
            // 69 and 77. The tent's checkpoint lies after the tent, while the later checkpoints
            // lie 3 or 4 units before their obstacle.
            var checkpointId = 1;
            // The vulture's checkpoint stands out of its 12-unit sight, so a respawn there is safe.
            foreach (var x in new[] {0f, TentX + 3f, NailX - 3f, ElectricX - 3f, HotAreaX - 3f, LaserX - 3f, CrusherX - 3f, SpikedBallX - 3f, CrabX - 4f, RatX - 4f, VultureX - 13f})
                Level.CheckPoint(checkPoints, checkpointId++, x, false);
            Level.CheckPoint(checkPoints, checkpointId, FinalX, true);
            level.CheckPointController = checkPoints.GetComponent<CheckPointController>();

            var environment = Child(root, "EnvironmentObjects", typeof(EnvironmentObjectsController));
            Box<StableBoxObstacleItem, BoxAnimatorController>(environment, StableBoxX);
            // This box breaks under a force of 6.
            var unstableBox = Box<UnstableBoxObstacleItem, UnstableBoxAnimatorController>(environment, UnstableBoxX);
            unstableBox.BreakableForce = 6f;
            // Box stores the animator as the base type. The cast holds because Box was given
            // UnstableBoxAnimatorController.
            var unstableAnimator = (UnstableBoxAnimatorController)unstableBox.BoxAnimatorController;
            unstableAnimator.DestroyAnimationName = "destroy";
            unstableAnimator.PieceSlotName = "piece";
            unstableAnimator.DustSlotName = "dust";
            // Switched off only after both boxes are added.
            environment.SetActive(false);
            level.EnvironmentObjectsController = environment.GetComponent<EnvironmentObjectsController>();

            var tent = Child(root, "Tent", typeof(BoxCollider2D), typeof(TentItem)).GetComponent<TentItem>();
            // Centre y -.25 with height .5 puts the tent between -0.5 and 0, on the ground. It is
            // not a trigger and shares the Ground layer with the floor.
            tent.transform.position = new Vector3(TentX, -.25f, 0f);
            tent.GetComponent<BoxCollider2D>().size = new Vector2(2f, .5f);
            tent.gameObject.layer = LayerMask.NameToLayer("Ground");
            tent.TentAnimatorController = Animator<TentAnimatorController>(tent.gameObject);
            tent.TentAnimatorController.DeformedAnimationName = "deformed";
            tent.TentAnimatorController.UndeformedAnimationName = "undeformed";

            // Killer rests the nail on the ground: with height .4, its centre is at -0.3.
            Killer<NailObstacleItem>(root, "Nail", NailX, new Vector2(1f, .4f), CharacterDeath.Burst);
            var electric = Killer<ElectricObstacleItem>(root, "Electric", ElectricX, new Vector2(1f, 3f), CharacterDeath.Electrocution);
            // Killer placed this cable at y 1. This line lifts it to 2.5, so it spans 1 to 4,
            // above the floor.
            electric.transform.position = new Vector3(ElectricX, 2.5f, 0f);
            electric.ElectricAnimatorController = Animator<ElectricAnimatorController>(electric.gameObject);
            electric.ElectricAnimatorController.ElectricAnimationName = "electric";

            var hotArea = Child(root, "HotArea", typeof(BoxCollider2D), typeof(HotArea));
            // Height .2 centred at -0.5 spans -0.6 to -0.4, straddling the ground's top.
            hotArea.transform.position = new Vector3(HotAreaX, -.5f, 0f);
            hotArea.GetComponent<BoxCollider2D>().size = new Vector2(4f, .2f);
            hotArea.GetComponent<BoxCollider2D>().isTrigger = true;

            var laser = Child(root, "Laser", typeof(KillingLaser)).GetComponent<KillingLaser>();
            laser.transform.position = new Vector3(LaserX, -.4f, 0f);
            // The laser gets a sprite-drawn Body child and a separate Tip child.
            laser.Body = Child(laser, "Body", typeof(SpriteRenderer)).transform;
            laser.BodySprite = laser.Body.GetComponent<SpriteRenderer>();
            laser.BodySprite.sprite = Sprite("LaserBody", 10f, 100f);
            laser.Tip = Child(laser, "Tip").transform;
            // A low beam, to jump over.
            laser.MaxDistance = 1f;

            var crusher = Child(root, "Crusher", typeof(BoxCollider2D), typeof(CrusherObstacleItem)).GetComponent<CrusherObstacleItem>();
            // The body spans y 3 to 4. Top sits on the upper edge. Bottom sits .05 below the lower
            // edge.
            crusher.transform.position = new Vector3(CrusherX, 3.5f, 0f);
            crusher.GetComponent<BoxCollider2D>().size = new Vector2(1.5f, 1f);
            crusher.TopTransform = Child(crusher, "Top").transform;
            crusher.TopTransform.localPosition = new Vector3(0f, .5f, 0f);
            crusher.BottomTransform = Child(crusher, "Bottom").transform;
            crusher.BottomTransform.localPosition = new Vector3(0f, -.55f, 0f);
            // The trigger spans local y -.55 to -.35 along the crusher's underside, that is world
            // 2.95 to 3.15.
            DeathTrigger(crusher.gameObject, new Vector2(1.4f, .2f), new Vector2(0f, -.45f), CharacterDeath.Burst);

            var spikedBall = Child(root, "SpikedBall", typeof(CircleCollider2D), typeof(SpikedBallObstacleItem)).GetComponent<SpikedBallObstacleItem>();
            spikedBall.transform.position = new Vector3(SpikedBallX, .3f, 0f);
            spikedBall.GetComponent<CircleCollider2D>().isTrigger = true;
            // The fix point is a child of the root, not of the ball, so its position does not
            // follow the ball's transform.
            spikedBall.FixPointTransform = Child(root, "SpikedBallFixPoint").transform;
            spikedBall.FixPointTransform.position = new Vector3(SpikedBallX, 3f, 0f);
            DeathTrigger(spikedBall.gameObject, new Vector2(.8f, .8f), Vector2.zero, CharacterDeath.Burst);

            // With y -.2 and height .6, the crab spans -0.5 to 0.1, resting on the ground.
            var crab = Patroller<CrabObstacleItem>(root, "Crab", CrabX, CharacterDeath.Burst);
            crab.CrabAnimatorController = Animator<CrabAnimatorController>(crab.gameObject);
            crab.CrabAnimatorController.WalkLeftAnimationName = "walk_left";
            crab.CrabAnimatorController.WalkRightAnimationName = "walk_right";
            // Both probes are children of the crab itself, half a unit to each side.
            crab.RightTransform = Probe(crab, .5f);
            crab.LeftTransform = Probe(crab, -.5f);
            crab.InitialHorizontalRotation = HorizontalRotation.Left;
            // Posts .2 wide and 1 high at x 60.5 and 65.5 close off a 5-unit stretch around the
            // crab.
            Level.Ground(root, "CrabFenceLeft", "Ground", new Vector2(CrabX - 2.5f, 0f), new Vector2(.2f, 1f));
            Level.Ground(root, "CrabFenceRight", "Ground", new Vector2(CrabX + 2.5f, 0f), new Vector2(.2f, 1f));

            var rat = Patroller<RatObstacleItem>(root, "Rat", RatX, CharacterDeath.Burst);
            rat.RatAnimatorController = Animator<RatAnimatorController>(rat.gameObject);
            rat.RatAnimatorController.IdleAnimationName = "idle";
            rat.RatAnimatorController.WalkAnimationName = "walk";
            // The probes turn with the body, which faces where the rat walks.
            rat.FrontTransform = Probe(rat.RatAnimatorController, .5f);
            // Probe names by sign, so the rat's front probe is named Right and its back probe
            // Left.
            rat.BackTransform = Probe(rat.RatAnimatorController, -.5f);
            rat.InitialHorizontalRotation = HorizontalRotation.Left;
            // Posts at 70.5 and 75.5 close off the rat's stretch in the same way.
            Level.Ground(root, "RatFenceLeft", "Ground", new Vector2(RatX - 2.5f, 0f), new Vector2(.2f, 1f));
            Level.Ground(root, "RatFenceRight", "Ground", new Vector2(RatX + 2.5f, 0f), new Vector2(.2f, 1f));

            var vulture = Child(root, "Vulture", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(VultureObstacleItem)).GetComponent<VultureObstacleItem>();
            vulture.transform.position = new Vector3(VultureX, 4f, 0f);
            // Kinematic, so gravity does not pull the vulture from its height of 4.
            vulture.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            vulture.GetComponent<BoxCollider2D>().size = new Vector2(1f, .6f);
            vulture.DeathType = CharacterDeath.Scare;
            vulture.PatrolSpeed = 6f;
            // The Detect child sits at the vulture's own position.
            vulture.DetectTransform = Child(vulture, "Detect").transform;
            vulture.VultureAnimatorController = Animator<VultureAnimatorController>(vulture.gameObject);
            vulture.VultureAnimatorController.StandAnimationName = "stand";
            vulture.VultureAnimatorController.ChargeAnimationName = "charge";
            vulture.VultureAnimatorController.AttackAnimationName = "attack";
        }

        /// <summary>
        /// A Spine animated body on the object, the way the animator controllers drive it.
        /// </summary>
        private static T Animator<T>(GameObject owner) where T : BaseAnimatorController
        {
            // A Body child carrying a Spine skeleton, its mesh renderer and the controller T. The
            // skeleton asset is named after the owner, so the crab's body loads the Crab skeleton.
            // The slot and attachment names are passed as written.
            var body = Child(owner, "Body", typeof(SkeletonAnimation), typeof(MeshRenderer), typeof(T));
            body.GetComponent<SkeletonAnimation>().skeletonDataAsset = Skeleton(owner.name, 1f, "base", "piece", "dust", "tahta/tahta1", "tahta/tahta2");
            return body.GetComponent<T>();
        }

        private static TBox Box<TBox, TAnimator>(GameObject parent, float x) where TBox : BaseBoxObstacleItem where TAnimator : BoxAnimatorController
        {
            // The name is the type name without ObstacleItem, for example StableBoxObstacleItem
            // becomes StableBox.
            var box = Child(parent, typeof(TBox).Name.Replace("ObstacleItem", ""), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(TBox)).GetComponent<TBox>();
            box.gameObject.layer = LayerMask.NameToLayer("Obstacle");
            box.transform.position = new Vector3(x, 0f, 0f);
            // Rotation is frozen so the box stays upright, and the mass is 2.
            box.GetComponent<Rigidbody2D>().freezeRotation = true;
            box.GetComponent<Rigidbody2D>().mass = 2f;
            box.BoxAnimatorController = Animator<TAnimator>(box.gameObject);
            // Boxes take the level's second tint, the wood colour.
            box.gameObject.AddComponent<BoxTintObject>().TintIndex = 1;
            box.BoxAnimatorController.IdleAnimationName = "idle";
            box.BoxAnimatorController.BaseSlotName = "base";
            box.BoxAnimatorController.BaseColor = Color.white;
            box.TopTransform = Child(box, "Top").transform;
            // The four markers sit .52 from the centre, just past the .5 half-width of a 1-unit
            // box.
            box.TopTransform.localPosition = new Vector3(0f, .52f, 0f);
            box.BottomTransform = Child(box, "Bottom").transform;
            box.BottomTransform.localPosition = new Vector3(0f, -.52f, 0f);
            box.FrontTransform = Child(box, "Front").transform;
            box.FrontTransform.localPosition = new Vector3(.52f, 0f, 0f);
            box.BackTransform = Child(box, "Back").transform;
            box.BackTransform.localPosition = new Vector3(-.52f, 0f, 0f);
            return box;
        }

        private static T Killer<T>(GameObject parent, string name, float x, Vector2 size, CharacterDeath deathType) where T : BaseDieObstacleItem
        {
            var killer = Child(parent, name, typeof(BoxCollider2D), typeof(T)).GetComponent<T>();
            // With y = -0.5 + height / 2, the collider's bottom lands on the ground's top. For the
            // nail, .4 gives -0.3. The collider is not a trigger.
            killer.transform.position = new Vector3(x, -.5f + size.y / 2f, 0f);
            killer.GetComponent<BoxCollider2D>().size = size;
            killer.DeathType = deathType;
            return killer;
        }

        private static void DeathTrigger(GameObject owner, Vector2 size, Vector2 offset, CharacterDeath deathType)
        {
            // A trigger child named Spikes with its own death type. The owner's own collider is
            // left unchanged.
            var trigger = Child(owner, "Spikes", typeof(BoxCollider2D), typeof(BaseDieObstacleItemTrigger));
            trigger.GetComponent<BoxCollider2D>().size = size;
            trigger.GetComponent<BoxCollider2D>().offset = offset;
            trigger.GetComponent<BoxCollider2D>().isTrigger = true;
            trigger.GetComponent<BaseDieObstacleItemTrigger>().DeathType = deathType;
        }

        private static T Patroller<T>(GameObject parent, string name, float x, CharacterDeath deathType) where T : BaseDieObstacleItem
        {
            var patroller = Child(parent, name, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(AudioSource), typeof(T)).GetComponent<T>();
            // With y -.2 and height .6, the bottom lands on the ground's top at -0.5.
            patroller.transform.position = new Vector3(x, -.2f, 0f);
            patroller.GetComponent<Rigidbody2D>().freezeRotation = true;
            patroller.GetComponent<BoxCollider2D>().size = new Vector2(.8f, .6f);
            patroller.DeathType = deathType;
            ((Assets.Scripts.Models.Game.Collidable.Obstacle.Patrol.BasePatrolAI)(object)patroller).PatrolSpeed = 1.5f;
            return patroller;
        }

        private static Transform Probe(Component owner, float x)
        {
            // A positive x gives Right, while zero or a negative x gives Left. The offset is local
            // to the owner, so the probe moves and turns with it.
            var probe = Child(owner, x > 0 ? "Right" : "Left").transform;
            probe.localPosition = new Vector3(x, 0f, 0f);
            return probe;
        }
    }
}
