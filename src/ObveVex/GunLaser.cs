/*
 * Marks a gun's laser: its collider touching the PhysicsToggle button toggles Physics.
 */
using UnityEngine;

namespace ObveVex
{
    public class GunLaser : MonoBehaviour { }
}
