/*
 * Runs on every player physics step: builds the wrist menu where it is not there yet, and colours
 * each button green when its entry is on and red when it is off.
 */
using ObveVex.UI;
using UnityEngine;

namespace dark.efijiPOIWikjek
{
    public class Mods : MonoBehaviour
    {
        public static void Load()
        {
            if (WristMenu.menu == null)
                WristMenu.Build();

            foreach (var button in WristMenu.buttons)
                button.Value.GetComponent<Renderer>().material.color = WristMenu.IsOn(button.Key) ? Color.green : Color.red;
        }
    }
}
