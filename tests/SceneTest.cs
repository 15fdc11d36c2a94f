using System;
using System.IO;
using Example;
using MelviTor;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Each test builds the host's scene afresh and runs its frames; a logged exception fails it.
    /// </summary>
    public abstract class SceneTest : IDisposable
    {
        private readonly TextWriter console = Console.Out;
        protected readonly StringWriter Log = new StringWriter();

        protected SceneTest()
        {
            Console.SetOut(Log);
            GameManager.OnDeadPlayer = false;
            GameManager.OnSitHorse = false;
            GameManager.OnWagon = false;
            GameManager.OnCity = false;
            GameManager.OnPlayerFall = false;
            UnityEngine.Random.InitState(7);
            GameScene.Build();
        }

        public void Dispose()
        {
            Console.SetOut(console);
            Assert.DoesNotContain("Exception", Log.ToString());
        }

        protected static PlayerController Player
        {
            get { return GameManager.instance._PlayerController; }
        }

        protected static WeaponConfig Weapon(int id)
        {
            return Player.PWController.GetWeaponById(id);
        }

        protected static void Step(int frames = 1)
        {
            GameScene.Step(frames);
        }

        // A command typed into the host; gives the line it prints.
        protected static string Run(string command)
        {
            return Program.Run(command);
        }

        // The host's name of the object: NAME#N, the Nth object of that name.
        protected static string Name(GameObject go)
        {
            return go.name + "#" + (Engine.Named(go.name).IndexOf(go) + 1);
        }

        protected static void Hold(KeyCode key, int frames = 1)
        {
            Input.Hold(key);
            Step(frames);
            Input.Release(key);
        }

        // Puts the player at the object and lets the triggers see it.
        protected static void Goto(string name)
        {
            Assert.True(GameScene.Goto(name));
            Step(2);
        }

        protected static void Place(float x, float z, float yaw = 0f)
        {
            Player.transform.position = new Vector3(x, 0f, z);
            Player.transform.rotation = Quaternion.Euler(0f, yaw, 0f);
        }

        protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.001f)
        {
            Assert.True(Vector3.Distance(expected, actual) < tolerance, "expected " + expected + ", got " + actual);
        }

        protected static GameObject Find(string name)
        {
            return GameObject.Find(name);
        }

        protected static T Get<T>(string name)
        {
            return GameObject.Find(name).GetComponent<T>();
        }
    }
}
