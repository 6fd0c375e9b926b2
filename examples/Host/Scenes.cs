// The host's scenes: what the engine would load from the game's scene and prefab files, built
// from code (each part in its own file of this partial class). Load is what Application.LoadLevel
// asks for.
using System;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>ThinkGearManager.isDemo, as a player picks it in the inspector.</summary>
        public static bool Demo;
        /// <summary>ThinkGearManager's GameMode.Multiplayer (two headsets).</summary>
        public static bool TwoPlayers;

        /// <summary>Registers the prefabs and builds the first scene.</summary>
        public static void Start(string scene)
        {
            Engine.LoadScene = Load;
            Engine.LoadedLevel = scene;
            Engine.Build(() =>
            {
                ManagerPrefabs();
                MainPrefabs();
                ParentPrefabs();
                GamePrefabs();
                Load(scene);
            });
        }

        public static void Load(string name)
        {
            string key = name.ToLowerInvariant();
            if (key == "main") MainScene();
            else if (key == "cloud-server") CloudServerScene();
            else if (key == "cloud-client") CloudClientScene();
            else if (key == "single-local") SingleLocalScene();
            else if (key.StartsWith("game")) GameScene();
            else Console.WriteLine("empty scene");
            Console.WriteLine("scene " + name + " loaded");
        }

        static partial void ManagerPrefabs();
        static partial void MainPrefabs();
        static partial void ParentPrefabs();
        static partial void GamePrefabs();
        static partial void MainScene();
        static partial void GameScene();
        static partial void CloudServerScene();
        static partial void CloudClientScene();
        static partial void SingleLocalScene();
        /// <summary>The parents' area objects under the main scene's UI root (MainScene calls it).</summary>
        static partial void ParentObjects(GameObject uiRoot);
        /// <summary>ParentManager's inspector values on the manager prefab (ManagerPrefabs calls it).</summary>
        static partial void ParentManagerSetup(ParentManager manager);
    }
}
