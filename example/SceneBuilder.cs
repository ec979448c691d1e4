/*
 * Creates scene objects and placeholder assets in code for the example host. Child and UiChild
 * create a named object under a parent and add each listed component type in order; UiChild starts
 * the object with a RectTransform. Button builds an Image-backed button and may attach a
 * persistent click listener by method name. PathOf gives the slash-joined name path of an object.
 */
using System;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// What a scene file holds, written in code: objects, their components and the references
    /// between them, with blank placeholder art.
    /// </summary>
    public static class SceneBuilder
    {
        /// <summary>
        /// A scene's root, inactive until the scene is wired, so no script wakes early.
        /// </summary>
        public static GameObject Root(string name)
        {
            var root = new GameObject(name);
            // While the root is inactive, the Awake and OnEnable of components added anywhere
            // below it do not run.
            root.SetActive(false);
            return root;
        }

        public static GameObject Child(Component parent, string name, params Type[] components)
        {
            return Child(parent.gameObject, name, components);
        }

        public static GameObject Child(GameObject parent, string name, params Type[] components)
        {
            var gameObject = new GameObject(name);
            // With worldPositionStays false, the new object's local position, rotation and scale
            // stay at their defaults relative to the parent.
            gameObject.transform.SetParent(parent.transform, false);
            foreach (var component in components)
                gameObject.AddComponent(component);
            return gameObject;
        }

        public static GameObject UiChild(GameObject parent, string name, params Type[] components)
        {
            return UiChild(parent.transform, name, components);
        }

        public static GameObject UiChild(Component parent, string name, params Type[] components)
        {
            var gameObject = new GameObject(name, typeof(RectTransform));
            gameObject.transform.SetParent(parent.transform, false);
            foreach (var component in components)
                gameObject.AddComponent(component);
            return gameObject;
        }

        public static T Add<T>(GameObject gameObject) where T : Component
        {
            // Reuses a component of that type that is already there instead of adding a second
            // one.
            return gameObject.GetComponent<T>() ?? gameObject.AddComponent<T>();
        }

        /// <summary>
        /// A button that calls the target's method when clicked, as the scene wires it.
        /// </summary>
        public static T Button<T>(GameObject parent, string name, UnityEngine.Object target, string methodName) where T : Button
        {
            return Button<T>(parent.transform, name, target, methodName);
        }

        public static T Button<T>(Component parent, string name, UnityEngine.Object target, string methodName) where T : Button
        {
            // The Image is added before the button, so the next line can find it and use it as the
            // target graphic.
            var button = UiChild(parent, name, typeof(Image)).AddComponent<T>();
            button.targetGraphic = button.GetComponent<Image>();
            // A null target leaves the button with no click listener.
            if (target != null)
                button.onClick.AddPersistentListener(target, methodName);
            return button;
        }

        public static Sprite Sprite(string name, float width = 100f, float height = 100f)
        {
            // The pivot at .5, .5 centres the sprite on its object; the texture is a blank one of
            // the given size.
            var sprite = UnityEngine.Sprite.Create(new Texture2D((int)width, (int)height), new Rect(0, 0, width, height), new Vector2(.5f, .5f));
            sprite.name = name;
            return sprite;
        }

        public static AudioClip Clip(string name, float length)
        {
            return new AudioClip { name = name, length = length };
        }

        public static SkeletonDataAsset Skeleton(string name, float animationDuration, params string[] slotNames)
        {
            var asset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
            asset.name = name;
            asset.DefaultAnimationDuration = animationDuration;
            asset.SlotNames.AddRange(slotNames);
            return asset;
        }

        /// <summary>
        /// The path of names from the root, as the click command takes it.
        /// </summary>
        public static string PathOf(Transform transform)
        {
            // Recurses up to the top-level transform, so Button under Menu under UI yields
            // UI/Menu/Button, and a root alone yields just its name.
            return transform.parent == null ? transform.name : PathOf(transform.parent) + "/" + transform.name;
        }
    }
}
