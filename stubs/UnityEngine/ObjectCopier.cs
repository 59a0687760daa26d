// Part of the stand-in for the Unity engine's API: the cloning behind Object.Instantiate. Written from the callers; no
// engine code is copied.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Deep copy of a GameObject hierarchy. Serialized fields (public or [SerializeField], instance, not
    /// [NonSerialized]) are copied; references to objects inside the original are pointed into the copy; the other
    /// fields keep the values of the class's own initializers.</summary>
    internal static class ObjectCopier
    {
        /// <summary>Copies a GameObject, or the GameObject of a component (returning the copy's matching component).</summary>
        internal static Object Copy(Object original)
        {
            return CopyHierarchy(original, null);
        }

        /// <summary>Copies as above and sets the copy's world position and rotation.</summary>
        internal static Object Copy(Object original, Vector3 position, Quaternion rotation)
        {
            return CopyHierarchy(original, root =>
            {
                root.transform.position = position;
                root.transform.rotation = rotation;
            });
        }

        /// <summary>Copies the hierarchy as a root (active if the original is active itself), then runs Awake in it.</summary>
        private static Object CopyHierarchy(Object original, Action<GameObject> place)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = CopyObject(source, map);
            foreach (var pair in map)
            {
                if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
                }
            }

            copy.name = source.name + "(Clone)";
            if (place != null)
            {
                place(copy);
            }

            EngineHost.AwakeTree(copy);
            return map[original];
        }

        /// <summary>Creates the copies of the object, its components and children (fields not yet copied).</summary>
        private static GameObject CopyObject(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name);
            copy.SetActiveQuietly(source.activeSelf);
            copy.layer = source.layer;
            copy.tag = source.tag;
            if (source.transform is RectTransform)
            {
                copy.AddComponent(typeof(RectTransform));
            }

            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var component in source.components)
            {
                if (!(component is Transform))
                {
                    map[component] = copy.AttachNew(component.GetType());
                }
            }

            foreach (var child in source.transform.children)
            {
                copy.transform.AppendChild(CopyObject(child.gameObject, map).transform);
            }

            return copy;
        }

        /// <summary>Copies the serialized fields declared by the type and its bases.</summary>
        private static void CopyFields(object source, object target, Type type, Dictionary<Object, Object> map)
        {
            for (var declaring = type; declaring != null && declaring != typeof(Object); declaring = declaring.BaseType)
            {
                const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                foreach (var field in declaring.GetFields(Flags))
                {
                    bool serialized = (field.IsPublic || field.IsDefined(typeof(SerializeField), false))
                        && !field.IsDefined(typeof(NonSerializedAttribute), false) && !field.IsInitOnly;
                    if (serialized && IsSerializable(field.FieldType))
                    {
                        field.SetValue(target, CopyValue(field.GetValue(source), map));
                    }
                }
            }
        }

        /// <summary>Whether the engine keeps values of this type: values, strings, engine objects, arrays and lists of
        /// those, and [Serializable] classes of the program.</summary>
        private static bool IsSerializable(Type type)
        {
            if (type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }

            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 && IsSerializable(type.GetElementType());
            }

            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializable(type.GetGenericArguments()[0]);
            }

            return type.IsClass && !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute), false) && !IsFrameworkType(type);
        }

        /// <summary>Types of the .NET library (their own [Serializable] marks do not count).</summary>
        private static bool IsFrameworkType(Type type)
        {
            return type.Namespace != null && (type.Namespace == "System" || type.Namespace.StartsWith("System.", StringComparison.Ordinal));
        }

        /// <summary>Copies a value: engine objects are remapped into the copy, collections and [Serializable] classes
        /// are copied element by element, other values as they are.</summary>
        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }

            if (value is Object engineObject)
            {
                Object mapped;
                return map.TryGetValue(engineObject, out mapped) ? mapped : engineObject;
            }

            if (value is Array array)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }

                return copy;
            }

            if (value is IList list)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                {
                    copy.Add(CopyValue(item, map));
                }

                return copy;
            }

            var instance = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, instance, value.GetType(), map);
            return instance;
        }
    }
}
