/*
 * Holds one shared set of debug actions and settings, reached through Current, that act on
 * whatever the running scene contains: the character, checkpoints, parallax layers, boxes and SVG
 * renderers, plus saved player data and prefs. Members are tagged with Category, DisplayName, Sort
 * and Increment attributes. Apart from Category, these resolve to the nested attribute classes at
 * the bottom of the class, which only store the values passed to them. Most scene actions look
 * objects up afresh on each call and do nothing when none are found. PropertyChanged reaches
 * listeners only when OnPropertyChanged is called.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Behaviours.Characters;
using Assets.Scripts.Behaviours.Characters.GarbebexCharacter;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Models.Game.Collidable.Obstacle.Box;
using Assets.Scripts.Models.Level.CheckPoint;
using Assets.Scripts.Models.Level.Parallax;
using CodeStage.AntiCheat.ObscuredTypes;
using Fabric.Crashlytics;
using SRDebugger.UI.Controls.Data;
using SRF;
using SVGImporter;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// StartingGear Options
/// </summary>
public class SROptions {
    /// <summary>
    /// The Current Instance
    /// </summary>
    private static readonly SROptions _current = new SROptions();

    /// <summary>
    /// Gets the current.
    /// </summary>
    /// <value>
    /// The current.
    /// </value>
    public static SROptions Current {
        // The instance is created once when the type is initialized, so every caller gets the same
        // object.
        get { return _current; }
    }

    //-------------------------------------------------------------------------
    // Garbebex
    //-------------------------------------------------------------------------
    /// <summary>
    /// My property.
    /// </summary>
    private float _myProperty = 0.5f;

    /// <summary>
    /// Unlocks the abilities.
    /// </summary>
    [Category("Garbebex")]
    [DisplayNameAttribute("Unlock All Skills")]
    [Sort(1)]
    public void UnlockAllSkills() {
        // Unity's bool conversion is false for a missing or destroyed object, so with no character
        // in the scene nothing changes.
        var garbebex = UnityEngine.Object.FindObjectOfType<BaseCharacterBehaviour>();

        if (garbebex) {
            // Every entry in AbilityStates has its State set to true in one pass, whatever it was
            // before.
            foreach (var ability in garbebex.AbilityStates) {
                ability.Value.State = true;
            }
        }
    }

    /// <summary>
    /// Teleports garbebex to last checkpoint.
    /// </summary>
    [Category("Garbebex")]
    [DisplayNameAttribute("Teleport to Last Checkpoint")]
    [Sort(2)]
    public void TeleportGarbebexToLastCheckpoint() {
        var garbebex = UnityEngine.Object.FindObjectOfType<BaseCharacterBehaviour>();
        // If several checkpoints are flagged final, whichever one FindObjectsOfType returns first
        // is used.
        var lastCheckpoint =
            UnityEngine.Object.FindObjectsOfType<CheckPointItem>().FirstOrDefault(x => x.IsFinalCheckpoint);

        // Both the character and a final checkpoint must exist, or the call leaves everything as
        // it is.
        if (garbebex && lastCheckpoint) {
            garbebex.transform.position = lastCheckpoint.RespawnPoint.position;
        }
    }

    /// <summary>
    /// Teleports garbebex to second last checkpoint.
    /// </summary>
    [Category("Garbebex")]
    [DisplayNameAttribute("Teleport to Second to Last Checkpoint")]
    [Sort(2)]
    public void TeleportGarbebexToSecondToLastCheckpoint() {
        var checkpoints = UnityEngine.Object.FindObjectsOfType<CheckPointItem>();
        var garbebex = UnityEngine.Object.FindObjectOfType<BaseCharacterBehaviour>();
        var lastCheckpoint = checkpoints.FirstOrDefault(x => x.IsFinalCheckpoint);

        if (garbebex && lastCheckpoint) {
            // Relies on checkpoint ids being consecutive: a final id of 7 looks for id 6, and if
            // no checkpoint has that id the character stays where it is.
            var secondToLastCheckpoint = checkpoints.FirstOrDefault(x => x.CheckpointId == lastCheckpoint.CheckpointId - 1);

            if (secondToLastCheckpoint != null) {
                garbebex.transform.position = secondToLastCheckpoint.RespawnPoint.position;
            }
        }
    }

    //-------------------------------------------------------------------------
    // Level
    //-------------------------------------------------------------------------
    /// <summary>
    /// Set Max Level Id.
    /// </summary>
    /// <value>
    /// The max achieved level id.
    /// </value>
    [Category("Level")]
    [DisplayNameAttribute("Set Max Achieved Level")]
    [Increment(1.0)]
    [Sort(10)]
    public int MaxAchievedLevelId {
        // Reads only the in-memory user data, not the value stored in ObscuredPrefs.
        get { return Garbebex.Instance.UserData.MaxAchievedLevelId; }
        // Writes the value both to the live user data and to ObscuredPrefs under
        // MaxAchievedLevelId, keeping the two in step; no range check is made, so any int passes
        // through.
        set {
            Debug.Log("Setting Max Achieved Level Id To > " + value);
            Garbebex.Instance.UserData.MaxAchievedLevelId = value;
            ObscuredPrefs.SetInt("MaxAchievedLevelId", value);
        }
    }

    /// <summary>
    /// Toggles the coin check.
    /// </summary>
    [Category("Level")]
    [DisplayNameAttribute("DisableCoinCheck")]
    [Sort(20)]
    public void DisableCoinCheck() {
        // Flips the flag rather than setting it, so a second call restores the earlier value.
        Garbebex.Instance.UserData.IsCoinCheckDisable = !Garbebex.Instance.UserData.IsCoinCheckDisable;
    }

    //-------------------------------------------------------------------------
    // Optimizations
    //-------------------------------------------------------------------------
    /// <summary>
    /// Disables the parallax layers.
    /// </summary>
    [Category("Optimization")]
    [DisplayNameAttribute("DisableParallaxLayers")]
    public void DisableParallaxLayers() {
        var parallaxController = UnityEngine.Object.FindObjectOfType<Assets.Scripts.Controllers.Level.Parallax.LevelParallaxController>();

        if (parallaxController == null) {
            return;
        }

        // Passing true includes inactive children, so layers that are already hidden still get
        // their status cleared.
        var parallaxLayers = parallaxController.GetComponentsInChildren<LevelParallaxItem>(true);

        foreach (var parallaxLayer in parallaxLayers) {
            parallaxLayer.SetParallaxItemStatus(false);
            // Layers are only deactivated here, so they still exist; DestroyParallaxLayers removes
            // them instead.
            parallaxLayer.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Destroys the parallax layers.
    /// </summary>
    [Category("Optimization")]
    [DisplayNameAttribute("DestroyParallaxLayers")]
    public void DestroyParallaxLayers() {
        var parallaxController = UnityEngine.Object.FindObjectOfType<Assets.Scripts.Controllers.Level.Parallax.LevelParallaxController>();

        if (parallaxController == null) {
            return;
        }

        var parallaxLayers = parallaxController.GetComponentsInChildren<LevelParallaxItem>(true);

        foreach (var parallaxLayer in parallaxLayers) {
            // This destroys the object at once rather than at the end of the frame, so a layer
            // nested in one destroyed before it is already gone and skipped.
            if (!parallaxLayer) {
                continue;
            }
            parallaxLayer.SetParallaxItemStatus(false);
            UnityEngine.Object.DestroyImmediate(parallaxLayer.gameObject);
        }
    }

    /// <summary>
    /// Destroys the boxes.
    /// </summary>
    [Category("Optimization")]
    [DisplayNameAttribute("DestroyBoxes")]
    public void DestroyBoxes() {
        var boxes = UnityEngine.Object.FindObjectsOfType<BaseBoxObstacleItem>();

        foreach (var box in boxes) {
            // Destroy is deferred to the end of the frame, so the boxes remain for the rest of
            // this frame; only active boxes are found by the search.
            UnityEngine.Object.Destroy(box.gameObject);
        }
    }

    /// <summary>
    /// Turns off SVG Renderers.
    /// </summary>
    [Category("Optimization")]
    [DisplayNameAttribute("TurnOffSvgRenderers")]
    public void TurnOffSvgRenderers() {
        var svgRenderers = UnityEngine.Object.FindObjectsOfType<SVGRenderer>();

        foreach (var svgRenderer in svgRenderers) {
            // Only the components are disabled; the objects stay, and nothing here turns the
            // renderers back on.
            svgRenderer.enabled = false;
        }
    }

    /// <summary>
    /// Toggles the garbebex renderer.
    /// </summary>
    [Category("Optimization")]
    [DisplayNameAttribute("ToggleGarbebexRenderer")]
    public void ToggleGarbebexRenderer() {
        // Reaches the animator's object through the game controller's current character; if any
        // link in this chain is null, the call throws instead of returning.
        var garbebexRenderer = Garbebex.Instance.GameController.CurrentCharacterBehaviour.Animator.gameObject;

        // Toggles the object's own active flag, so a second call shows the object again.
        garbebexRenderer.SetActive(!garbebexRenderer.activeSelf);
    }

    //-------------------------------------------------------------------------
    // Tutorials
    //-------------------------------------------------------------------------
    /// <summary>
    /// Resets the basic tutorial.
    /// </summary>
    [Category("Tutorials")]
    [DisplayNameAttribute("ResetBasicTutorial")]
    public void ResetBasicTutorial() {
        // Stores false rather than deleting the key, so the key exists after the call.
        ObscuredPrefs.SetBool("BasicTutorial", false);
    }

    /// <summary>
    /// Resets the user agreement prefs.
    /// </summary>
    [Category("UserAgreement")]
    [DisplayNameAttribute("ResetUserAgreementPrefs")]
    public void ResetUserAgreementPrefs() {
        // The HasKey check makes the call do nothing when the key was never set.
        if (ObscuredPrefs.HasKey("ShowUserAgreement")) {
            ObscuredPrefs.DeleteKey("ShowUserAgreement");
        }
    }

    //-------------------------------------------------------------------------
    // Crash
    //-------------------------------------------------------------------------
    /// <summary>
    /// Crashes the fatal test.
    /// </summary>
    [Category("Crash")]
    [DisplayNameAttribute("CrashFatalTest")]
    public void CrashFatalTest() {
        // Triggers a deliberate crash through Crashlytics.
        Crashlytics.Crash();
    }

    /// <summary>
    /// Crashes the non fatal test.
    /// </summary>
    [Category("Crash")]
    [DisplayNameAttribute("CrashNonFatalTest")]
    public void CrashNonFatalTest() {
        Crashlytics.ThrowNonFatal();
    }

    #region Properties

    /// <summary>
    /// Listeners receive the sender and a property name; this class raises the event only through
    /// OnPropertyChanged.
    /// </summary>
    public event SROptionsPropertyChanged PropertyChanged;

    #endregion

    #region Events

    public void OnPropertyChanged(string propertyName) {
        // With no subscribers the event is null, so this check turns the call into a no-op.
        if (PropertyChanged != null) {
            PropertyChanged(this, propertyName);
        }
    }

    #endregion

    #region System - Modifiers

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class NumberRangeAttribute : Attribute {
        /// <summary>
        /// Min and Max are stored as given; the constructor does not check that Min is at most Max.
        /// </summary>
        public readonly double Max;
        public readonly double Min;

        public NumberRangeAttribute(double min, double max) {
            Min = min;
            Max = max;
        }
    }

    // Double
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IncrementAttribute : Attribute {
        /// <summary>
        /// MaxAchievedLevelId passes 1.0 here even though it is an int property.
        /// </summary>
        public readonly double Increment;

        public IncrementAttribute(double increment) {
            Increment = increment;
        }
    }

    // Int
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class SortAttribute : Attribute {
        /// <summary>
        /// Priorities need not be unique: UnlockAllSkills uses 1, both teleports use 2,
        /// MaxAchievedLevelId uses 10 and DisableCoinCheck uses 20.
        /// </summary>
        public readonly int SortPriority;

        public SortAttribute(int priority) {
            SortPriority = priority;
        }
    }

    // Methods
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class DisplayNameAttribute : Attribute {
        /// <summary>
        /// The [DisplayNameAttribute(...)] tags above bind to this nested class, not the
        /// System.ComponentModel one, because names declared inside SROptions are found before
        /// imported namespaces.
        /// </summary>
        public readonly string Name;

        public DisplayNameAttribute(string name) {
            Name = name;
        }
    }

    #endregion
}
