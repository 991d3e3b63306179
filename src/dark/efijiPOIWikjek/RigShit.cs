/*
 * A component that UpdatePatch puts on the menu's object; it holds nothing yet.
 */
using UnityEngine;

namespace dark.efijiPOIWikjek
{
    public class RigShit : MonoBehaviour { }
}
