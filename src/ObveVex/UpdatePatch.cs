/*
 * Runs after every player physics step: the first call builds one persistent object carrying the
 * menu, rig, mod, ghost and notification components, then every call runs the mod loader.
 */
using BepInEx;
using dark.efijiPOIWikjek;
using ExitGames.Client.Photon;
using GorillaLocomotion;
using HarmonyLib;
using ObveVex.Backend;
using ObveVex.UI;
using UnityEngine;

namespace ObveVex
{
    [HarmonyPatch(typeof(Player), "FixedUpdate")]
    class UpdatePatch
    {
        /// <summary>
        /// Set only after Init returns, so components are added once; if Init throws, the flag
        /// stays false.
        /// </summary>
        private static bool alreadyInit;
        public static GameObject Gameobject;

        public static void Postfix()
        {
            if (!alreadyInit)
            {
                Init();
                alreadyInit = true;
            }
            Load();
        }

        public static void Init()
        {
            Gameobject = new GameObject();
            // Keeps the object and its components alive across scene loads.
            Object.DontDestroyOnLoad(Gameobject);

            Gameobject.AddComponent<Plugin>();
            Gameobject.AddComponent<WristMenu>();
            Gameobject.AddComponent<RigShit>();
            Gameobject.AddComponent<Mods>();
            Gameobject.AddComponent<GhostPatch>();
            Gameobject.AddComponent<GTAG_NotificationLib.NotifiLib>();
        }

        public static void Load()
        {
            Mods.Load();
        }
    }
}
