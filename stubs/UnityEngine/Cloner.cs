// Stand-in for the Unity engine's object copy behind Instantiate: the hierarchy and every
// component's serialized fields (public or [SerializeField] on scripts, all state on the engine's
// own components), with references inside the copy pointed at the copies. Not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#pragma warning disable SYSLIB0050 // the serialization flags on fields and types, as the engine reads them

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static GameObject Clone(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyHierarchy(original, null, map);
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
                if (pair.Key is Component source) CopyFields(source, pair.Value, map);
            return copy;
        }

        static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(parent == null ? source.name + "(Clone)" : source.name)
            {
                tag = source.tag, layer = source.layer, activeSelfValue = source.activeSelfValue
            };
            map[source] = copy;
            foreach (Component c in source.components.Where(c => !c.destroyed))
            {
                Component cc = c is Transform && c.GetType() == typeof(Transform) ? copy.transform
                    : c is Transform ? copy.AddComponent(c.GetType()) : (Component)Activator.CreateInstance(c.GetType(), true);
                if (!(c is Transform)) copy.Attach(cc);
                if (c is Behaviour b) ((Behaviour)cc).enabledValue = b.enabledValue;
                map[c] = cc;
            }
            if (parent != null) copy.transform.SetParent(parent, false);
            foreach (Transform child in source.transform.children.ToList()) CopyHierarchy(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            bool engineType = source.GetType().Assembly == typeof(Cloner).Assembly;
            for (Type t = source.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(target, CopyValue(f.GetValue(source), map));
                }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _: return value;
                case Array array:
                    Array arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) arrayCopy.SetValue(CopyValue(array.GetValue(i), map), i);
                    return arrayCopy;
                // Dictionaries are copied entry by entry here. Unity does not serialize
                // dictionaries, so a clone made by Unity keeps the field's initializer value
                // instead.
                case IDictionary dictionary:
                    IDictionary dictionaryCopy = (IDictionary)Activator.CreateInstance(value.GetType());
                    foreach (DictionaryEntry e in dictionary) dictionaryCopy[e.Key] = CopyValue(e.Value, map);
                    return dictionaryCopy;
                case IList list:
                    IList listCopy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) listCopy.Add(CopyValue(item, map));
                    return listCopy;
            }
            Type type = value.GetType();
            if (type.IsValueType || type.IsEnum) return value;
            // Unity also skips fields whose class is not marked Serializable, but there the clone
            // keeps its own initializer value rather than being set to null.
            if ((type.Attributes & TypeAttributes.Serializable) == 0 && type.Assembly != typeof(Cloner).Assembly) return null;
            object copy = Activator.CreateInstance(type, true);
            CopyFields(value, copy, map);
            return copy;
        }
    }
}
