// Stand-in for the BepInEx mod loader: the plugin base class, the plugin attribute and the input wrapper over the engine's keys.
using System;
using UnityEngine;

namespace BepInEx
{
    public class BaseUnityPlugin : MonoBehaviour { }

    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string GUID, string Name, string Version) { }
    }

    public interface IInputSystem
    {
        bool GetKeyDown(KeyCode key);
    }

    public static class UnityInput
    {
        public static IInputSystem Current { get; } = new EngineInput();

        private class EngineInput : IInputSystem
        {
            public bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
        }
    }
}
