/*
 * Marks a gun: a collider under it that touches the PhysicsToggle button toggles Physics.
 */
using UnityEngine;

namespace ObveVex
{
    public class Gun : MonoBehaviour { }
}
