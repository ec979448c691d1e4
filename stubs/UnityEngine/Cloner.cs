// Stand-in for the Unity engine's Instantiate: copies a game object tree with its components'
// serialized fields, pointing references inside the tree at the clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Clone copies a Material through its copy constructor, a ScriptableObject as a fresh instance
    /// with its fields copied, and anything else as the whole game object tree holding it. For a
    /// tree, CreateTree first makes every clone and records each original against it in the shared
    /// map, and only then does CopyFields fill the components, so CopyValue can point references
    /// into the tree at the clones while references outside it still reach the originals; arrays,
    /// lists and serializable classes are copied item by item. OnAttached then runs, the clone is
    /// placed, told it was deserialized and activated, and the clone of the object passed in is
    /// returned. InitializeSerializedFields stands apart: it fills the null string, array and class
    /// fields of a new script.
    /// </summary>
    internal static class Cloner
    {
        public static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (!Object.IsAlive(original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is Material material)
                return new Material(material) { name = material.name + "(Clone)" };
            if (original is ScriptableObject scriptable)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(scriptable.GetType(), true);
                CopyFields(scriptable, copy, new Dictionary<Object, Object>());
                copy.name = scriptable.name + "(Clone)";
                ScriptableObject.All.Add(copy);
                return copy;
            }
            var sourceObject = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var clone = CreateTree(sourceObject, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component source && !(source is Transform))
                    CopyFields(source, pair.Value, map);
            foreach (var component in map.Values.OfType<Component>())
                component.OnAttached();
            clone.name = sourceObject.name + "(Clone)";
            var sourceTransform = sourceObject.transform;
            if (parent != null)
            {
                clone.transform.SetParent(parent, false);
                if (worldSpace && position == null)
                {
                    clone.transform.position = sourceTransform.position;
                    clone.transform.rotation = sourceTransform.rotation;
                }
            }
            if (position != null)
            {
                clone.transform.position = position.Value;
                clone.transform.rotation = rotation.Value;
            }
            foreach (var behaviour in map.Values.OfType<ISerializationCallbackReceiver>())
                behaviour.OnAfterDeserialize();
            if (clone.activeInHierarchy)
                clone.PropagateActivation(true);
            return original is GameObject ? clone : map[original];
        }

        private static GameObject CreateTree(GameObject source, Dictionary<Object, Object> map)
        {
            var sourceTransform = source.transform;
            var transform = (Transform)Activator.CreateInstance(sourceTransform.GetType(), true);
            CopyFields(sourceTransform, transform, map);
            var clone = new GameObject(source.name, transform, source.activeSelf) { tag = source.tag, layer = source.layer };
            map[source] = clone;
            map[sourceTransform] = transform;
            foreach (var component in source._components.Where(c => !(c is Transform) && Object.IsAlive(c)))
            {
                var copy = (Component)Activator.CreateInstance(component.GetType(), true);
                clone.AttachClone(copy);
                map[component] = copy;
            }
            foreach (var child in sourceTransform.Children)
            {
                var childClone = CreateTree(child.gameObject, map);
                childClone.transform._parent = transform;
                transform.Children.Add(childClone.transform);
            }
            return clone;
        }

        /// <summary>
        /// The engine's own fields all go across; a script's go when the engine would serialize them.
        /// </summary>
        private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            if (source is ISerializationCallbackReceiver receiver)
                receiver.OnBeforeSerialize();
            for (var type = source.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                var engineType = type.Assembly == typeof(Object).Assembly;
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsInitOnly && !engineType || typeof(Delegate).IsAssignableFrom(field.FieldType))
                        continue;
                    if (!engineType && !field.IsPublic && field.GetCustomAttribute<SerializeField>() == null)
                        continue;
                    if (!engineType && !IsSerializable(field.FieldType))
                        continue;
                    if (field.IsInitOnly)
                    {
                        var list = field.GetValue(target) as IList;
                        if (list != null && field.GetValue(source) is IList from)
                        {
                            list.Clear();
                            foreach (var item in from)
                                list.Add(CopyValue(item, map));
                        }
                        continue;
                    }
                    field.SetValue(target, CopyValue(field.GetValue(source), map));
                }
            }
        }

        /// <summary>
        /// What the engine's serializer gives a new script: no serialized string, array, list or
        /// serializable class is left null.
        /// </summary>
        public static void InitializeSerializedFields(object target)
        {
            for (var type = target.GetType(); type != null && type.Assembly != typeof(Object).Assembly; type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false) || field.GetValue(target) != null)
                        continue;
                    if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null || !IsSerializable(field.FieldType))
                        continue;
                    var fieldType = field.FieldType;
                    if (fieldType == typeof(string))
                        field.SetValue(target, "");
                    else if (fieldType.IsArray)
                        field.SetValue(target, Array.CreateInstance(fieldType.GetElementType(), 0));
                    else if (!typeof(Object).IsAssignableFrom(fieldType) && !fieldType.IsValueType &&
                             fieldType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                    {
                        var value = Activator.CreateInstance(fieldType, true);
                        field.SetValue(target, value);
                        if (!(value is System.Collections.IList))
                            InitializeSerializedFields(value);
                    }
                }
        }

        private static bool IsSerializable(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
                return true;
            if (type.IsArray)
                return IsSerializable(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return IsSerializable(type.GetGenericArguments()[0]);
            if (type.Assembly == typeof(Object).Assembly && !type.IsInterface)
                return true;
            return type.IsDefined(typeof(SerializableAttribute), false) && !type.IsInterface && !type.IsAbstract && !typeof(IDictionary).IsAssignableFrom(type);
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object obj:
                    return map.TryGetValue(obj, out var mapped) ? mapped : obj;
                case string _:
                    return value;
                case Array array:
                    var arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (var i = 0; i < array.Length; i++)
                        arrayCopy.SetValue(CopyValue(array.GetValue(i), map), i);
                    return arrayCopy;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var listCopy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list)
                        listCopy.Add(CopyValue(item, map));
                    return listCopy;
            }
            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || typeof(Delegate).IsAssignableFrom(type))
                return value;
            if (type.IsValueType && type.Namespace == "UnityEngine")
                return value;
            if (!type.IsValueType && !type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(Object).Assembly)
                return value;
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null && !type.IsValueType)
                return value;
            var copy = Activator.CreateInstance(type, true);
            CopyFields(value, copy, map);
            if (copy is ISerializationCallbackReceiver receiver)
                receiver.OnAfterDeserialize();
            return copy;
        }
    }
}
