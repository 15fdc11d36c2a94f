/*
 * Converts typed words to game values and game state to text. TryParse reads a word as a requested
 * type, calling itself for each comma-separated part and Find for object names. Show prints
 * through Fields and Format, which call each other to walk nested values to a fixed depth. Numbers
 * use the invariant culture, so the decimal mark is always a point.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using MelviTor;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Example
{
    /// <summary>
    /// The host's names and values: scene objects and classes by name, typed words read as values, and
    /// values printed as the status line prints them.
    /// </summary>
    public static class Values
    {
        private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        // NAME, or NAME#N for the Nth object of that name in the order they were made.
        public static GameObject Find(string name)
        {
            int hash = name.LastIndexOf('#');
            int n;
            // If no number follows a '#' that isn't the first character, the whole name is looked
            // up and N is 1: 'Crate#2' gives Crate and 2, while '#2' and 'Crate#x' are looked up
            // whole.
            if (hash <= 0 || !int.TryParse(name.Substring(hash + 1), out n))
            {
                n = 1;
                hash = name.Length;
            }
            List<GameObject> found = Engine.Named(name.Substring(0, hash));
            // An N of 0, or one past the count, gives null.
            return n >= 1 && n <= found.Count ? found[n - 1] : null;
        }

        // A class of the game, or of the engine's stand-in.
        public static Type Class(string name)
        {
            // The game's assembly is searched before GameObject's. The first type with that simple
            // name wins whatever its namespace, and no match gives null.
            foreach (Assembly assembly in new[] { typeof(GameManager).Assembly, typeof(GameObject).Assembly })
            {
                foreach (Type type in assembly.GetTypes())
                {
                    if (type.Name == name)
                    {
                        return type;
                    }
                }
            }
            return null;
        }

        // A typed word as a value of the type: a number, true/false, a word (a string or an enum's name),
        // a scene object's name for a GameObject, Transform or component, none for no object, and
        // numbers joined by commas for a Vector3, a Color or an array.
        public static bool TryParse(string word, Type type, out object value)
        {
            value = null;
            if (type == typeof(string))
            {
                value = word;
            }
            else if (type.IsEnum)
            {
                // Enum.TryParse also takes numbers, so IsDefined rejects those that name no
                // member.
                return Enum.TryParse(type, word, out value) && Enum.IsDefined(type, value);
            }
            else if (type == typeof(bool))
            {
                bool flag;
                value = bool.TryParse(word, out flag) ? flag : null;
            }
            else if (type.IsPrimitive)
            {
                double number;
                // Primitives go through double, then Convert.ChangeType. Out-of-range input, like
                // 300 for a byte, throws OverflowException and fails.
                if (double.TryParse(word, NumberStyles.Float, Invariant, out number))
                {
                    try
                    {
                        value = Convert.ChangeType(number, type, Invariant);
                    }
                    catch (OverflowException)
                    {
                    }
                }
                // Integral types also need a whole number: '2.5' fails for an int but passes for a
                // float.
                return value != null && (type == typeof(float) || type == typeof(double) || number == Math.Floor(number));
            }
            else if (typeof(Object).IsAssignableFrom(type))
            {
                // Only 'none' succeeds with a null value.
                if (word == "none")
                {
                    return true;
                }
                GameObject go = Find(word);
                // A component type takes the first component that is an instance of it, so a base
                // class also matches its subclasses.
                value = go == null ? null : type == typeof(GameObject) ? go : (object)Array.Find(go.GetComponents<Component>(), type.IsInstanceOfType);
            }
            else if (type == typeof(Vector3) || type == typeof(Color) || type.IsArray)
            {
                string[] parts = word.Split(',');
                // Each part is read through this same method, as a float for Vector3 and Color.
                Type element = type.IsArray ? type.GetElementType() : typeof(float);
                Array items = Array.CreateInstance(element, parts.Length);
                for (int i = 0; i < parts.Length; i++)
                {
                    object item;
                    if (!TryParse(parts[i], element, out item))
                    {
                        return false;
                    }
                    items.SetValue(item, i);
                }
                // n is used only for Vector3 and Color, whose parts are floats. A wrong count
                // leaves value null, so Vector3 needs three parts and Color three or four, and
                // '1,0,0' gets alpha 1.
                float[] n = items as float[];
                if (type.IsArray)
                {
                    value = items;
                }
                else if (type == typeof(Vector3) && n.Length == 3)
                {
                    value = new Vector3(n[0], n[1], n[2]);
                }
                else if (type == typeof(Color) && (n.Length == 3 || n.Length == 4))
                {
                    value = new Color(n[0], n[1], n[2], n.Length == 4 ? n[3] : 1f);
                }
            }
            return value != null;
        }

        // An object's state, then a line per component (only those of the class when one is given).
        public static string Show(GameObject go, string className)
        {
            // Rotation prints as Euler angles and scale as local scale. Transform gets no
            // component line because its state is on this first line.
            Transform t = go.transform;
            StringBuilder text = new StringBuilder(go.name + " active=" + Format(go.activeInHierarchy) + " position=" + t.position
                + " rotation=" + t.eulerAngles + " scale=" + t.localScale);
            foreach (Component c in go.GetComponents<Component>())
            {
                // A class name matches only the exact simple type name.
                if (!(c is Transform) && (className == null || c.GetType().Name == className))
                {
                    text.Append("\n  ").Append(c.GetType().Name).Append(c is Behaviour b && !b.enabled ? " (disabled)" : "").Append(Fields(c.GetType(), c, 0));
                }
            }
            return text.ToString();
        }

        // A class's static fields.
        public static string Show(Type type)
        {
            // With no target, Fields lists static fields only.
            return type.Name + Fields(type, null, 0);
        }

        public static string Format(object value, int depth = 0)
        {
            // Unity objects come first because their == null also holds for destroyed objects,
            // which then print as none.
            if (value is Object obj)
            {
                return obj == null ? "none" : obj is Material material ? material.name + " " + material.color : obj.name;
            }
            if (value == null)
            {
                return "none";
            }
            switch (value)
            {
                case string text:
                    return "\"" + text + "\"";
                case bool flag:
                    return flag ? "true" : "false";
                case float _:
                case double _:
                    // At most two decimals, with trailing zeros dropped: 3.14159 prints 3.14 and
                    // 2.0 prints 2.
                    return Convert.ToDouble(value, Invariant).ToString("0.##", Invariant);
                case Delegate call:
                    return call.Method.Name;
            }
            Type type = value.GetType();
            // Types that declare their own parameterless ToString, like Vector3, use it. Strings
            // were handled above, so they never reach the list branch as characters.
            if (type.IsPrimitive || type.IsEnum || type.GetMethod("ToString", Type.EmptyTypes).DeclaringType == type)
            {
                return Convert.ToString(value, Invariant);
            }
            // Nesting past depth 3 prints '...', which also stops self-referencing values.
            if (depth > 3)
            {
                return "...";
            }
            List<string> parts = new List<string>();
            if (value is IDictionary dictionary)
            {
                foreach (DictionaryEntry entry in dictionary)
                {
                    // String keys print bare; other keys are formatted like values.
                    parts.Add((entry.Key as string ?? Format(entry.Key, depth + 1)) + "=" + Format(entry.Value, depth + 1));
                }
                return "{" + string.Join(" ", parts) + "}";
            }
            if (value is IEnumerable list)
            {
                foreach (object item in list)
                {
                    parts.Add(Format(item, depth + 1));
                }
                return "[" + string.Join(", ", parts) + "]";
            }
            // Fields starts each entry with a space, which is trimmed here so the output reads
            // {a=1 b=2}.
            return "{" + Fields(type, value, depth + 1).TrimStart() + "}";
        }

        // The fields show prints: the public ones, and every one a stand-in keeps. Without an object, the
        // static ones; with one, its own and a game class's public statics.
        private static string Fields(Type type, object target, int depth)
        {
            StringBuilder text = new StringBuilder();
            // The walk climbs base classes until it reaches object or a class that MonoBehaviour
            // is or derives from, so those engine layers are left out. DeclaredOnly makes each
            // field show once.
            for (Type t = type; t != null && t != typeof(object) && !t.IsAssignableFrom(typeof(MonoBehaviour)); t = t.BaseType)
            {
                bool standIn = t.Assembly == typeof(GameObject).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static))
                {
                    // Constants are skipped, and non-public fields show only for classes from
                    // GameObject's assembly. With a target, instance fields show, plus public
                    // statics from other assemblies.
                    if (!f.IsLiteral && (f.IsPublic || standIn) && (target == null ? f.IsStatic : !f.IsStatic || (f.IsPublic && !standIn)))
                    {
                        // A name in angle brackets prints as the text inside them:
                        // <Speed>k__BackingField prints Speed.
                        string name = f.Name.StartsWith("<") ? f.Name.Substring(1, f.Name.IndexOf('>') - 1) : f.Name;
                        text.Append(' ').Append(name).Append('=').Append(Format(f.GetValue(target), depth));
                    }
                }
            }
            return text.ToString();
        }
    }
}
