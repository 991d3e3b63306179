/*
 * The wrist menu: the on and off state of every entry, and its buttons. Each entry gets a cube on
 * the left hand with a BtnCollider, and each hand a small fingertip sphere that presses them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ObveVex.UI
{
    public class WristMenu : MonoBehaviour
    {
        public static readonly string[] menuEntries = { "PhysicsToggle" };
        public static readonly Dictionary<string, GameObject> buttons = new Dictionary<string, GameObject>();
        private static readonly Dictionary<string, bool> states = new Dictionary<string, bool>();
        public static GameObject menu;

        /// <summary>
        /// An entry that was never toggled is off.
        /// </summary>
        public static bool IsOn(string entry)
        {
            return states.TryGetValue(entry, out bool on) && on;
        }

        public static void Toggle(string entry)
        {
            states[entry] = !IsOn(entry);
        }

        /// <summary>
        /// The cubes come from GameObject.CreatePrimitive, so MenuFixer gives them the game's shader.
        /// </summary>
        public static void Build()
        {
            menu = new GameObject("WristMenu");
            menu.transform.parent = GorillaTagger.Instance.leftHandTransform;
            menu.transform.localPosition = new Vector3(0, 0.1f, 0);
            for (int i = 0; i < menuEntries.Length; i++)
            {
                GameObject button = GameObject.CreatePrimitive(PrimitiveType.Cube);
                button.name = menuEntries[i];
                button.transform.parent = menu.transform;
                button.transform.localPosition = new Vector3(0, 0, i * 0.06f);
                button.transform.localScale = new Vector3(0.01f, 0.05f, 0.05f);
                button.AddComponent<BtnCollider>().relatedText = menuEntries[i];
                buttons[menuEntries[i]] = button;
            }
            DorvevikGUI.leftInteractor = Fingertip(GorillaTagger.Instance.leftHandTransform);
            DorvevikGUI.rightInteractor = Fingertip(GorillaTagger.Instance.rightHandTransform);
        }

        private static Collider Fingertip(Transform hand)
        {
            GameObject tip = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            tip.transform.parent = hand;
            tip.transform.localPosition = new Vector3(0, -0.1f, 0);
            tip.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
            return tip.GetComponent<Collider>();
        }
    }
}
