/*
 * The menu's plugin. The mod loader, the injector's Loader and UpdatePatch each add one; the first
 * to wake applies the assembly's Harmony patches, and the later ones leave them as they are.
 */
using System.Reflection;
using BepInEx;
using HarmonyLib;

namespace ObveVex
{
    [BepInPlugin(PluginInfo.GUID, PluginInfo.Name, PluginInfo.Version)]
    public class Plugin : BaseUnityPlugin
    {
        /// <summary>
        /// Once per process: patching again would run every postfix twice, and so show every notice
        /// twice.
        /// </summary>
        private static bool patched;

        private void Awake()
        {
            if (patched)
                return;
            new Harmony(PluginInfo.GUID).PatchAll(Assembly.GetExecutingAssembly());
            patched = true;
        }
    }
}
