// Engine stand-in (not Unity): the start scene: one GameObject "Launcher" carrying the launcher component of 002_Google.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player
{
    internal static class StartScene
    {
        internal const string SceneName = "Launcher";

        internal static bool Load()
        {
            Type launcher;
            try { launcher = Assembly.Load("002_Google").GetType("Launcher", true); }
            catch (Exception e)
            {
                Console.Error.WriteLine("Player: cannot find the launcher component: " + e.Message);
                return false;
            }
            SceneManager.CreateStartScene(SceneName);
            GameObject go = new GameObject("Launcher");
            go.AddComponent(launcher);
            return true;
        }
    }
}
