/*
 * Drives the built scene from standard input. Main seeds the random generator, builds the scene
 * and reads lines until end of input or "quit", and Run sends each line on by its first word. Some
 * commands hold keys or set the mouse for a number of frames. send, set, show and types act on
 * objects and classes through reflection. Everything that changes state answers with Status, one
 * line read from the GameManager, the player's controller, the weapon manager and the notifier.
 * Frames parses the optional trailing frame count that most commands share.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using MelviTor;
using NodeEditorFramework;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The start: builds the scene, then runs frames on commands read one a line, printing a status line
    /// after each.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // A fixed seed makes Unity's random draws repeat the same sequence from run to run.
            UnityEngine.Random.InitState(1);
            GameScene.Build();
            Console.WriteLine("Scene loaded. Commands: KEY[+KEY...] [N], fire/aim [N], mouse X Y [N], wait N, goto NAME, send NAME METHOD [ARG...], show NAME [CLASS], set NAME FIELD VALUE, types, quit");
            string line;
            // Ends at end of input or at a line that trims to "quit"; blank lines are skipped and
            // print nothing.
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                if (line.Trim().Length > 0)
                {
                    Console.WriteLine(Run(line));
                }
            }
        }

        // Runs one command; gives what to print: the status line, what show shows, or what is wrong.
        public static string Run(string line)
        {
            // Empty entries are dropped, so repeated spaces do not count as words. The line must
            // hold at least one non-space character, or words[0] throws.
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            int frames;
            switch (words[0])
            {
                case "wait":
                    // A parse error is returned as it is; otherwise the frames run and Status is
                    // returned.
                    return Frames(words, 1, out frames) ?? Step(frames);
                case "mouse":
                    float x, y;
                    // The invariant culture makes "0.5" parse the same way whatever the machine's
                    // locale.
                    if (words.Length < 3 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                        || !float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
                    {
                        return "usage: mouse X Y [N]";
                    }
                    string error = Frames(words, 3, out frames);
                    if (error == null)
                    {
                        // The mouse value is held for all N frames and reset to zero afterwards.
                        Input.SetMouse(x, y);
                        error = Step(frames);
                        Input.SetMouse(0f, 0f);
                    }
                    return error;
                case "goto":
                    // Needs exactly one name after goto; if the object is found, one frame runs so
                    // the move shows up in Status.
                    return words.Length == 2 && GameScene.Goto(words[1]) ? Step(1) : "no such object: " + string.Join(" ", words, 1, words.Length - 1);
                case "send":
                    return Send(words);
                case "show":
                    return Show(words);
                case "set":
                    return Set(words);
                case "types":
                    List<string> types = new List<string>();
                    foreach (IConnectionTypeDeclaration type in GameScene.ConnectionTypes())
                    {
                        types.Add(type.Identifier + ": " + type.Type + " " + type.Color + " " + type.InKnobTex + " " + type.OutKnobTex);
                    }
                    return string.Join("\n", types);
            }
            // Any other first word is read as a key combination.
            return Hold(words);
        }

        // The number of frames at words[index], 1 when there is none.
        private static string Frames(string[] words, int index, out int frames)
        {
            frames = 1;
            // Allows at most one word after the index, and it must be a non-negative integer. For
            // example, "wait" gives 1, "wait 0" gives 0 (Status only), and "wait -1" or "wait 5 6"
            // give an error.
            if (words.Length > index + 1 || (words.Length == index + 1 && (!int.TryParse(words[index], out frames) || frames < 0)))
            {
                return "not a number of frames: " + string.Join(" ", words, index, words.Length - index);
            }
            return null;
        }

        private static string Step(int frames)
        {
            GameScene.Step(frames);
            return Status();
        }

        // KEY[+KEY...] [N]: the keys (fire and aim for Fire1 and Fire2) held together for N frames.
        private static string Hold(string[] words)
        {
            List<KeyCode> keys = new List<KeyCode>();
            // Key names are matched to KeyCode names case-sensitively. Mouse codes and None are
            // refused; the mouse buttons are reached only as fire and aim.
            foreach (string name in words[0].Split('+'))
            {
                if (name == "fire" || name == "aim")
                {
                    keys.Add(name == "fire" ? KeyCode.Mouse0 : KeyCode.Mouse1);
                }
                else if (Enum.IsDefined(typeof(KeyCode), name) && !name.StartsWith("Mouse") && name != "None")
                {
                    keys.Add(Enum.Parse<KeyCode>(name));
                }
                else
                {
                    // All keys are parsed before any is held, so one unknown name in "W+Foo" holds
                    // nothing.
                    return "unknown command or key: " + name;
                }
            }
            int frames;
            string error = Frames(words, 1, out frames);
            if (error != null)
            {
                return error;
            }
            // The keys are pressed together, held across every frame, and released afterwards.
            keys.ForEach(Input.Hold);
            GameScene.Step(frames);
            keys.ForEach(Input.Release);
            return Status();
        }

        // What a button, a tap, an animation event or another script does: the call to the method of that
        // name that takes the arguments given, on each component of the object that has one; then a frame.
        private static string Send(string[] words)
        {
            // Needs at least a name and a method; extra words are the arguments.
            GameObject target = words.Length < 3 ? null : Values.Find(words[1]);
            if (target == null)
            {
                return words.Length < 3 ? "usage: send NAME METHOD [ARG...]" : "no such object: " + words[1];
            }
            int count = words.Length - 3;
            // This default message stays unless an argument fails to parse, in which case that
            // failure replaces it.
            string error = target.name + " has no method " + words[2] + " taking " + count + " argument(s)";
            bool called = false;
            foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>())
            {
                foreach (MethodInfo method in mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    ParameterInfo[] parameters = method.GetParameters();
                    // A method is skipped when its name differs, when MonoBehaviour or one of its
                    // base classes declares it, or when the argument count is outside its range.
                    // For example, for M(int a, int b = 2), counts 1 and 2 match, but count 0 does
                    // not, because parameters[0] is required.
                    if (method.Name != words[2] || method.DeclaringType.IsAssignableFrom(typeof(MonoBehaviour)) || count > parameters.Length
                        || (count < parameters.Length && !parameters[count].IsOptional))
                    {
                        continue;
                    }
                    object[] args = new object[parameters.Length];
                    bool read = true;
                    for (int i = 0; i < args.Length && read; i++)
                    {
                        // Parameters beyond the given count keep their declared defaults.
                        args[i] = parameters[i].DefaultValue;
                        if (i < count && !Values.TryParse(words[3 + i], parameters[i].ParameterType, out args[i]))
                        {
                            // A failed parse ends this overload only; the search goes on with the
                            // component's other methods.
                            error = "not a " + parameters[i].ParameterType.Name + ": " + words[3 + i];
                            read = false;
                        }
                    }
                    if (read)
                    {
                        object result = Engine.Call(mb, method, args);
                        Console.WriteLine(method.ReturnType == typeof(void) ? mb.GetType().Name + "." + method.Name + " called" : mb.GetType().Name + "." + method.Name + " gave " + Values.Format(result));
                        called = true;
                        // The break stops at the first match on this component, but later
                        // components are still searched, so every component with a match is
                        // called.
                        break;
                    }
                }
            }
            // One frame follows any call; with no call, the last error is returned and no frame
            // runs.
            return called ? Step(1) : error;
        }

        // show NAME [CLASS]: the object and its components, or a class's static fields.
        private static string Show(string[] words)
        {
            // An object with the name takes precedence; a class is looked up only when there is no
            // object and no class filter.
            GameObject go = words.Length == 2 || words.Length == 3 ? Values.Find(words[1]) : null;
            Type type = go == null && words.Length == 2 ? Values.Class(words[1]) : null;
            if (go == null)
            {
                return type != null ? Values.Show(type) : words.Length < 2 || words.Length > 3 ? "usage: show NAME [CLASS]" : "no such object or class: " + words[1];
            }
            string shown = Values.Show(go, words.Length == 3 ? words[2] : null);
            // A filtered result with no line break means the object has no component of that
            // class.
            return words.Length == 3 && !shown.Contains("\n") ? "no " + words[2] + " on " + go.name : shown;
        }

        // set NAME FIELD VALUE: a public field or property of the object's components, or of a class of the
        // game (a static one, or that of the scene's component of the class).
        private static string Set(string[] words)
        {
            // Exactly four words are required, so a value containing spaces cannot be set.
            if (words.Length != 4)
            {
                return "usage: set NAME FIELD VALUE";
            }
            GameObject go = Values.Find(words[1]);
            Type type = go == null ? Values.Class(words[1]) : null;
            List<object> targets = new List<object>();
            if (go != null)
            {
                targets.AddRange(go.GetComponents<Component>());
            }
            else if (type == null)
            {
                return "no such object or class: " + words[1];
            }
            else
            {
                // The class itself is tried first, for static members. For a component class, the
                // scene's first object of that class is tried next; it may be null.
                targets.Add(type);
                if (typeof(Component).IsAssignableFrom(type))
                {
                    targets.Add(typeof(UnityEngine.Object).GetMethod("FindObjectOfType").MakeGenericMethod(type).Invoke(null, null));
                }
            }
            foreach (object target in targets)
            {
                // A Type target has no instance. A null result from FindObjectOfType falls back to
                // object, which has no public fields or settable properties to match.
                object instance = target is Type ? null : target;
                Type owner = target as Type ?? target?.GetType() ?? typeof(object);
                FieldInfo field = owner.GetField(words[2], BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
                PropertyInfo property = field == null ? owner.GetProperty(words[2], BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static) : null;
                MethodInfo setter = property?.GetSetMethod();
                // A component is skipped when the name matches nothing settable there, and a class
                // is skipped when the member is not static.
                if ((field == null && setter == null) || (instance == null && !(field?.IsStatic ?? setter.IsStatic)))
                {
                    continue;
                }
                Type valueType = field?.FieldType ?? property.PropertyType;
                object value;
                if (!Values.TryParse(words[3], valueType, out value))
                {
                    // An unparsable value ends the command at once; other components are not
                    // tried.
                    return "not a " + valueType.Name + ": " + words[3];
                }
                if (field != null)
                {
                    field.SetValue(instance, value);
                }
                else
                {
                    property.SetValue(instance, value);
                }
                // Only the first component or class that has the member is changed.
                return Status();
            }
            return "no field or property " + words[2] + " on " + words[1];
        }

        public static string Status()
        {
            GameManager manager = GameManager.instance;
            PlayerController player = manager._PlayerController;
            WeaponConfig weapon = player.PWController.CurrentSelectedWeapon;
            Text notice = NotifierManager.instance.NoticeText;
            List<string> flags = new List<string>();
            foreach (string flag in new[] { "IsDead", "CanControll", "IsAimed", "IsShooting", "IsReloading", "IsCrouched", "IsInCover", "IsPushing", "IsHealing", "IsHoldingGrenade", "CanPickup" })
            {
                // Each flag is read by name as a public bool field of PlayerController; only the
                // true ones are listed.
                if ((bool)typeof(PlayerController).GetField(flag).GetValue(player))
                {
                    flags.Add(flag);
                }
            }
            // Numbers use the invariant culture. The weapon shows as "Name loaded/boxes", for
            // example "Revolver 6/2", and the notice text is shown only while its object is
            // active.
            return string.Format(CultureInfo.InvariantCulture, "frame {0} t={1:0.00} pos={2} health={3:0.#} armor={4:0.#} money={5:0.#} weapon={6} bandages={7} notice=\"{8}\" flags={9}",
                Time.frameCount, Time.time, player.transform.position, player.Health, player.armor, manager.Money,
                weapon == null ? "none" : weapon.Name + " " + weapon.BulletsLeft + "/" + weapon.BulletBoxCount, WeaponManager.instance.bandagecount,
                notice.gameObject.activeSelf ? notice.text : "", string.Join(",", flags));
        }
    }
}
