/*
 * Sets up the mod's loader by filling two function-pointer tables from the static constructor.
 * Their entries wrap creating a GameObject, reading the stored object, adding the Plugin component
 * to it, and marking an object to survive scene loads.
 */
using System;
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;
using ExitGames.Client.Photon;
using Valve.VR;
using Photon.Realtime;
using BepInEx;
using ObveVex;
namespace Loading
{
	public partial class Loader:MonoBehaviour
	{	
		/// <summary>
		/// Runs once, before the first access to any static member of Loader, so both tables exist
		/// by the time that member uses them.
		/// </summary>
		static Loader()
		{
			InitBehaviourCallTable();
			InitLoaderCallTable();
		}
		private static unsafe void InitLoaderCallTable()
		{
			LoaderCallTable = new IntPtr[4];
			LoaderCallTable[0] = (IntPtr)(delegate*<GameObject>)(&CreateGameObject);
			LoaderCallTable[1] = (IntPtr)(delegate*<GameObject>)(&GetLoaderObject);
			LoaderCallTable[2] = (IntPtr)(delegate*<GameObject, Plugin>)(&AddPlugin);
			LoaderCallTable[3] = (IntPtr)(delegate*<UnityEngine.Object, void>)(&KeepOnLoad);
		}
		private static unsafe void InitBehaviourCallTable()
		{
			BehaviourCallTable = new IntPtr[1];
			// The single entry requires a MonoBehaviour argument.
			BehaviourCallTable[0] = (IntPtr)(delegate*<MonoBehaviour, void>)(&BaseConstructor);
		}
		private static GameObject gameobject;
		public static bool loaded;
		private static IntPtr[] LoaderCallTable;
		private static IntPtr[] BehaviourCallTable;
		public static GameObject CreateGameObject() => new GameObject();
		public static GameObject GetLoaderObject() => gameobject;
		public static Plugin AddPlugin(GameObject obj) => obj.AddComponent<Plugin>();
		/// <summary>
		/// DontDestroyOnLoad keeps the object through scene loads, and Unity applies it only to
		/// root objects or to a component's root object.
		/// </summary>
		public static void KeepOnLoad(UnityEngine.Object obj) => UnityEngine.Object.DontDestroyOnLoad(obj);
		/// <summary>
		/// The injector's entry: makes the kept object that carries Plugin, once.
		/// </summary>
		public static unsafe void Load()
		{
			if (loaded)
				return;
			gameobject = ((delegate*<GameObject>)LoaderCallTable[0])();
			((delegate*<GameObject, Plugin>)LoaderCallTable[2])(((delegate*<GameObject>)LoaderCallTable[1])());
			((delegate*<UnityEngine.Object, void>)LoaderCallTable[3])(((delegate*<GameObject>)LoaderCallTable[1])());
			loaded = true;
		}
		// Stands for the MonoBehaviour base constructor call, which C# makes by itself; nothing calls it.
		private static void BaseConstructor(MonoBehaviour behaviour) { }
	}
}
