/*
 * Builds a level's scene hierarchy in code from the SceneBuilder helpers. Build calls LevelRoot
 * first, then adds the ground, level parts, checkpoints, environment objects, a camera zone, a
 * tutorial trigger and a die point, storing each container's controller in a LevelController
 * field. The level-part and environment containers are switched off once filled. Positions are
 * world coordinates set after each object is placed under its parent. LevelRoot, Ground and
 * CheckPoint are public, and ObstacleLevel reuses them.
 */
using Assets.Scripts.Controllers.Level;
using Assets.Scripts.Controllers.Level.CameraZone;
using Assets.Scripts.Controllers.Level.CheckPoint;
using Assets.Scripts.Controllers.Level.EnvironmentObjects;
using Assets.Scripts.Controllers.Level.LevelPart;
using Assets.Scripts.Controllers.Level.Parallax;
using Assets.Scripts.Models.Level.CheckPoint;
using Assets.Scripts.Models.Level.Coin;
using Assets.Scripts.Models.Level.DiePoint;
using Assets.Scripts.Models.Level.LevelPart;
using Assets.Scripts.Models.Level.Parallax;
using Assets.Scripts.Models.Level.UpgradeCoin;
using Assets.Scripts.Behaviours.Characters.GarbebexCharacter;
using Assets.Scripts.Controllers.UI.Tutorial.SkillTutorial;
using UnityEngine;
using static Example.SceneBuilder;

namespace Example
{
    /// <summary>
    /// One small level with placeholder art. From left to right: a wall, the start (checkpoint
    /// 1, where double jump is locked), three coins, the double jump's upgrade coin, checkpoint
    /// 2, a coin, a die point, a frictionless stretch, a loop-roll stretch, the coin tutorial's
    /// trigger, the last level part's environment objects with a coin, and the final checkpoint.
    /// The ground's top is at y = -0.5.
    /// </summary>
    public static class Level
    {
        /// <summary>
        /// World x coordinates of the level's landmarks. Build places its objects from these, so
        /// changing one here moves that object.
        /// </summary>
        public const float WallX = -6f;
        public const float CheckPoint2X = 8f;
        public const float CoinAfterCheckPoint2X = 10f;
        public const float UpgradeCoinX = 6f;
        public const float CoinTutorialX = 24f;
        public const float DiePointX = 12f;
        public const float FrictionlessX = 16f;
        public const float LoopRollX = 20.5f;
        public const float FinalCheckPointX = 28f;
        public const float PartCoinX = 26f;
        public const float CameraZoneX = 20f;

        /// <summary>
        /// Level 1, or another level on its layout. The level's root stays inactive: the game
        /// wakes it once it is the current level.
        /// </summary>
        public static void Build(int levelId)
        {
            // LevelRoot adds a child named LevelParallax, which the Find call below looks up by
            // that name; the two names must match.
            var level = LevelRoot(levelId, Color.white);
            var root = level.gameObject;
            level.CameraHorizontalOffset = 2f;
            level.CameraVerticalOffset = 1f;
            level.SpriteSkyBox = Sprite("Level1Sky");

            var parallax = root.transform.Find("LevelParallax").gameObject;
            var hills = Child(parallax, "Hills", typeof(SpriteRenderer), typeof(LevelParallaxItem)).GetComponent<LevelParallaxItem>();
            hills.ParallaxSpeed = 50f;
            // A zero y multiplier makes the hills follow only horizontal movement.
            hills.ParallaxMultiplier = new Vector2(.5f, 0f);
            hills.HorizontalRotation = GarbebexDll.Helpers.Enums.HorizontalRotation.Left;
            level.LevelParallaxController = parallax.GetComponent<LevelParallaxController>();

            // Centre x WallX - .5 with width 1 puts the wall's right face at -6. Centre y 4 with
            // height 9 spans -0.5 to 8.5, so its foot is level with the ground's top.
            Ground(root, "Wall", "Wall", new Vector2(WallX - .5f, 4f), new Vector2(1f, 9f));
            // The floor pieces join end to end: Floor spans x -10 to 14, Frictionless 14 to 18,
            // LoopRoll 18 to 23 and FloorEnd 23 to 35. Each one is 1 high and centred at y -1, so
            // every top is at -0.5.
            Ground(root, "Floor", "Ground", new Vector2(2f, -1f), new Vector2(24f, 1f));
            Ground(root, "Frictionless", "FrictionlessGround", new Vector2(FrictionlessX, -1f), new Vector2(4f, 1f));
            Ground(root, "LoopRoll", "LoopRollGround", new Vector2(LoopRollX, -1f), new Vector2(5f, 1f));
            Ground(root, "FloorEnd", "Ground", new Vector2(29f, -1f), new Vector2(12f, 1f));

            var parts = Child(root, "LevelParts", typeof(LevelPartController));
            // The parts cover x -6 to 14, 14 to 24 and 24 to 34. Each one spans y -3 to 9. Only
            // the third part is kept, because the decorations are attached to it.
            LevelPart(parts, 1, new Vector2(4f, 3f), new Vector2(20f, 12f));
            LevelPart(parts, 2, new Vector2(19f, 3f), new Vector2(10f, 12f));
            var lastPart = LevelPart(parts, 3, new Vector2(29f, 3f), new Vector2(10f, 12f));
            var decorations = Child(root, "Decorations", typeof(EnvironmentObjectsItem));
            decorations.GetComponent<EnvironmentObjectsItem>().CoinsTransform = Child(decorations, "Coins").transform;
            // The position passed is (26, 0) minus the last part's centre (29, 3), that is (-3,
            // -3).
            Coin(decorations.GetComponent<EnvironmentObjectsItem>().CoinsTransform.gameObject, 5, new Vector2(PartCoinX, 0f) - (Vector2)lastPart.transform.position);
            decorations.GetComponent<EnvironmentObjectsItem>().CoinsTransform.gameObject.SetActive(false);
            // SetParent with false keeps the local position. The Prefabs holder is switched off
            // straight after, so the decorations stay inactive until the last part uses them.
            decorations.transform.SetParent(Child(root, "Prefabs").transform, false);
            decorations.transform.parent.gameObject.SetActive(false);
            lastPart.EnvironmentGameObject = decorations;
            // Switched off only after every part is built and the environment object is attached.
            parts.SetActive(false);
            level.LevelPartController = parts.GetComponent<LevelPartController>();

            var checkPoints = Child(root, "CheckPoints", typeof(CheckPointController));
            // A bit mask with one bit per ability. Only DoubleJump's bit is set, so the start
            // holds that ability back until the upgrade coin at x 6, between checkpoints 1 and 2.
            CheckPoint(checkPoints, 1, 0f, false).AbilityLockFlags = 1 << (int)CharacterAbilityTypes.DoubleJump;
            CheckPoint(checkPoints, 2, CheckPoint2X, false);
            // Only the third checkpoint is final.
            CheckPoint(checkPoints, 3, FinalCheckPointX, true);
            level.CheckPointController = checkPoints.GetComponent<CheckPointController>();

            var environment = Child(root, "EnvironmentObjects", typeof(EnvironmentObjectsController));
            // Coin ids run 1 to 3 at x 2, 3 and 4, then 4 here and 5 for the last part's coin, so
            // no two coins in the level share an id.
            for (var i = 0; i < 3; i++)
                Coin(environment, i + 1, new Vector2(2f + i, 0f));
            Coin(environment, 4, new Vector2(CoinAfterCheckPoint2X, 0f));
            var upgradeCoin = Child(environment, "UpgradeCoin", typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(UpgradeCoinItem)).GetComponent<UpgradeCoinItem>();
            upgradeCoin.transform.position = new Vector3(UpgradeCoinX, 0f, 0f);
            // Same trigger radius as the ordinary coins.
            upgradeCoin.GetComponent<CircleCollider2D>().radius = .3f;
            upgradeCoin.GetComponent<CircleCollider2D>().isTrigger = true;
            upgradeCoin.CharacterAbilityType = CharacterAbilityTypes.DoubleJump;
            upgradeCoin.UpgradeCoinParticle = Child(upgradeCoin, "Particle");
            // The particle starts inactive.
            upgradeCoin.UpgradeCoinParticle.SetActive(false);
            environment.SetActive(false);
            level.EnvironmentObjectsController = environment.GetComponent<EnvironmentObjectsController>();

            var zones = Child(root, "CameraZones", typeof(CameraZoneController));
            var zone = Child(zones, "WideZone", typeof(BoxCollider2D), typeof(Assets.Scripts.Models.Level.CameraZone.CameraZone)).GetComponent<Assets.Scripts.Models.Level.CameraZone.CameraZone>();
            // The zone spans x 18 to 22 and y -1 to 5, over most of the loop-roll stretch.
            zone.transform.position = new Vector3(CameraZoneX, 2f, 0f);
            zone.GetComponent<BoxCollider2D>().size = new Vector2(4f, 6f);
            zone.ZoomLevel = 8f;
            zone.Offset = new Vector2(0f, 2f);

            var coinTutorial = Child(root, "CoinTutorial", typeof(BoxCollider2D), typeof(ForcedSkillTutorialShowerTrigger));
            // Height 3 centred at y 1 puts the trigger's bottom on the ground's top at -0.5.
            coinTutorial.transform.position = new Vector3(CoinTutorialX, 1f, 0f);
            coinTutorial.GetComponent<BoxCollider2D>().size = new Vector2(.5f, 3f);
            coinTutorial.GetComponent<BoxCollider2D>().isTrigger = true;
            coinTutorial.GetComponent<ForcedSkillTutorialShowerTrigger>().ShowCoinTutorial = true;

            var diePoint = Child(root, "DiePoint", typeof(BoxCollider2D), typeof(DiePointItem));
            diePoint.transform.position = new Vector3(DiePointX, 0f, 0f);
            // No size is set, so the die point keeps the collider's default size.
            diePoint.GetComponent<BoxCollider2D>().isTrigger = true;
        }

        /// <summary>
        /// What every level holds: its controller, camera bounds below and above, and the
        /// parallax the controller looks for by name.
        /// </summary>
        public static LevelController LevelRoot(int levelId, Color tint)
        {
            // The root is named from the id, for example Level1.
            var root = Root("Level" + levelId);
            var level = root.AddComponent<LevelController>();
            level.LevelId = levelId;
            // One tint. Levels that need more replace this array.
            level.Tints = new[] {tint};
            level.CameraBounds = Child(root, "CameraBounds", typeof(CameraBounds)).GetComponent<CameraBounds>();
            // Lower bound at y -6 and upper bound at y 20.
            level.CameraBounds.transform.position = new Vector3(0f, -6f, 0f);
            level.UpperCameraBounds = Child(root, "UpperCameraBounds", typeof(CameraBounds)).GetComponent<CameraBounds>();
            level.UpperCameraBounds.transform.position = new Vector3(0f, 20f, 0f);
            // This child is not stored on the controller. Callers find it by name.
            Child(root, "LevelParallax", typeof(LevelParallaxController));
            return level;
        }

        /// <summary>
        /// Empty level parts and environment objects, for a level that needs none.
        /// </summary>
        public static void NoPartsOrEnvironment(LevelController level)
        {
            // Both containers are added under the level and switched off with nothing in them.
            level.LevelPartController = Child(level, "LevelParts", typeof(LevelPartController)).GetComponent<LevelPartController>();
            level.LevelPartController.gameObject.SetActive(false);
            level.EnvironmentObjectsController = Child(level, "EnvironmentObjects", typeof(EnvironmentObjectsController)).GetComponent<EnvironmentObjectsController>();
            level.EnvironmentObjectsController.gameObject.SetActive(false);
        }

        /// <summary>
        /// Collider and sprite take the same size, so what is drawn matches what collides. The
        /// centre is a world position.
        /// </summary>
        public static GameObject Ground(GameObject parent, string name, string layer, Vector2 center, Vector2 size)
        {
            var ground = Child(parent, name, typeof(BoxCollider2D), typeof(SpriteRenderer));
            ground.layer = LayerMask.NameToLayer(layer);
            ground.transform.position = center;
            ground.GetComponent<BoxCollider2D>().size = size;
            ground.GetComponent<SpriteRenderer>().size = size;
            return ground;
        }

        /// <summary>
        /// The part is a trigger box with an empty Particles child, and the id is its only
        /// distinction from the other parts.
        /// </summary>
        private static LevelPartItem LevelPart(GameObject parent, int levelPartId, Vector2 center, Vector2 size)
        {
            var part = Child(parent, "LevelPart" + levelPartId, typeof(BoxCollider2D), typeof(LevelPartItem));
            part.transform.position = center;
            part.GetComponent<BoxCollider2D>().size = size;
            part.GetComponent<BoxCollider2D>().isTrigger = true;
            var item = part.GetComponent<LevelPartItem>();
            item.LevelPartId = levelPartId;
            item.TransformParticles = Child(part, "Particles").transform;
            return item;
        }

        public static CheckPointItem CheckPoint(GameObject parent, int checkpointId, float x, bool isFinal)
        {
            var checkPoint = Child(parent, "CheckPoint", typeof(BoxCollider2D), typeof(CheckPointItem));
            // Centre y 1.5 with height 4 spans -0.5 to 3.5, standing on the ground. Every
            // checkpoint object is named CheckPoint, so only the id tells them apart.
            checkPoint.transform.position = new Vector3(x, 1.5f, 0f);
            checkPoint.GetComponent<BoxCollider2D>().size = new Vector2(.5f, 4f);
            checkPoint.GetComponent<BoxCollider2D>().isTrigger = true;
            var item = checkPoint.GetComponent<CheckPointItem>();
            item.CheckpointId = checkpointId;
            item.IsFinalCheckpoint = isFinal;
            item.RespawnPoint = Child(checkPoint, "RespawnPoint").transform;
            // The respawn point sits at the checkpoint's x, half a unit above the ground's top.
            item.RespawnPoint.position = new Vector3(x, 0f, 0f);
            return item;
        }

        private static void Coin(GameObject parent, int coinId, Vector2 position)
        {
            // A trigger circle of radius .3, holding a reference to its own sprite renderer.
            var coin = Child(parent, "Coin", typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(CoinItem));
            coin.transform.position = position;
            coin.GetComponent<CircleCollider2D>().radius = .3f;
            coin.GetComponent<CircleCollider2D>().isTrigger = true;
            var item = coin.GetComponent<CoinItem>();
            item.CoinId = coinId;
            item.SpriteRendererCoin = coin.GetComponent<SpriteRenderer>();
        }
    }
}
