using System;
using System.Collections.Generic;
using System.Globalization;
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
            UnityEngine.Random.InitState(1);
            GameScene.Build();
            Console.WriteLine("Scene loaded. Commands: KEY [N], fire N, aim N, wait N, goto NAME, send NAME METHOD [ARG], types, quit");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                {
                    continue;
                }
                if (words[0] == "quit")
                {
                    break;
                }
                string error = Run(words);
                Console.WriteLine(error ?? Status());
            }
        }

        // Runs one command; gives the error to print when it is wrong.
        private static string Run(string[] words)
        {
            int frames = 1;
            if (words.Length > 1 && words[0] != "goto" && words[0] != "send" && !int.TryParse(words[1], out frames))
            {
                return "not a number of frames: " + words[1];
            }
            switch (words[0])
            {
                case "fire":
                    return Hold(KeyCode.Mouse0, frames);
                case "aim":
                    return Hold(KeyCode.Mouse1, frames);
                case "wait":
                    GameScene.Step(frames);
                    return null;
                case "goto":
                    return words.Length == 2 && GameScene.Goto(words[1]) ? Step() : "no such object: " + string.Join(" ", words, 1, words.Length - 1);
                case "send":
                    return Send(words);
                case "types":
                    foreach (IConnectionTypeDeclaration type in GameScene.ConnectionTypes())
                    {
                        Console.WriteLine(type.Identifier + ": " + type.Type + " " + type.Color + " " + type.InKnobTex + " " + type.OutKnobTex);
                    }
                    return null;
            }
            if (Enum.IsDefined(typeof(KeyCode), words[0]) && !words[0].StartsWith("Mouse") && words[0] != "None")
            {
                return Hold(Enum.Parse<KeyCode>(words[0]), frames);
            }
            return "unknown command: " + words[0];
        }

        private static string Step()
        {
            GameScene.Step(1);
            return null;
        }

        private static string Hold(KeyCode key, int frames)
        {
            Input.Hold(key);
            GameScene.Step(frames);
            Input.Release(key);
            return null;
        }

        // What a button, a tap or an animation event does: a message to the named object.
        private static string Send(string[] words)
        {
            if (words.Length < 3 || words.Length > 4)
            {
                return "usage: send NAME METHOD [ARG]";
            }
            GameObject target = GameObject.Find(words[1]);
            if (target == null)
            {
                return "no such object: " + words[1];
            }
            if (words.Length == 3)
            {
                target.SendMessage(words[2]);
            }
            else
            {
                int number;
                target.SendMessage(words[2], int.TryParse(words[3], out number) ? number : (object)words[3]);
            }
            return Step();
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
                if ((bool)typeof(PlayerController).GetField(flag).GetValue(player))
                {
                    flags.Add(flag);
                }
            }
            return string.Format(CultureInfo.InvariantCulture, "frame {0} t={1:0.00} pos={2} health={3:0.#} armor={4:0.#} money={5:0.#} weapon={6} bandages={7} notice=\"{8}\" flags={9}",
                Time.frameCount, Time.time, player.transform.position, player.Health, player.armor, manager.Money,
                weapon == null ? "none" : weapon.Name + " " + weapon.BulletsLeft + "/" + weapon.BulletBoxCount, WeaponManager.instance.bandagecount,
                notice.gameObject.activeSelf ? notice.text : "", string.Join(",", flags));
        }
    }
}
