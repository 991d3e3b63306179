/*
 * The fingertip colliders that press the wrist menu's buttons, set when the menu is built.
 */
using UnityEngine;

namespace ObveVex.UI
{
    public static class DorvevikGUI
    {
        public static Collider leftInteractor, rightInteractor;
    }
}
