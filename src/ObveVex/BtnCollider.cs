/*
 * A trigger on wrist-menu buttons. When one of the two interactor colliders enters, it toggles the
 * menu entry named by relatedText, plays a hand-tap sound and vibrates the touching hand's
 * controller. A static frame counter shared by all buttons debounces presses, so one touch cannot
 * toggle several entries in quick succession. Every entering collider causes a haptic pulse, and a
 * gun or gun laser toggles Physics on the PhysicsToggle button. The static helpers wrap the same
 * calls one by one.
 */
using UnityEngine;
using ObveVex.UI;
using Photon.Pun;
using Photon.Realtime;
using ExitGames.Client.Photon;
using System;

namespace ObveVex
{
    class BtnCollider : MonoBehaviour
    {
        /// <summary>
        /// Static, so one cooldown covers every button instance. It holds the frame of the last
        /// accepted press and starts at 0.
        /// </summary>
        public static int framePressCooldown;
        public string relatedText;

        public static int GetFrameCount()
        {
            return Time.frameCount;
        }

        public static int GetFramePressCooldown()
        {
            return framePressCooldown;
        }

        public static string GetName(UnityEngine.Object target)
        {
            return target.name;
        }

        public static bool AreEqual(string left, string right)
        {
            return left == right;
        }

        public static GorillaTagger GetTagger()
        {
            return GorillaTagger.Instance;
        }

        public static VRRig GetOfflineRig(GorillaTagger tagger)
        {
            return tagger.offlineVRRig;
        }

        public static void PlayHandTap(VRRig rig, int soundIndex, bool isLeftHand, float volume)
        {
            rig.PlayHandTapLocal(soundIndex, isLeftHand, volume);
        }

        public static void StartVibration(GorillaTagger tagger, bool forLeftController, float amplitude, float duration)
        {
            tagger.StartVibration(forLeftController, amplitude, duration);
        }

        public static string GetRelatedText(BtnCollider button)
        {
            return button.relatedText;
        }

        public static void ToggleButton(string buttonText)
        {
            WristMenu.Toggle(buttonText);
        }

        public void OnTriggerEnter(Collider collider)
        {
            // Fires for any entering collider before any filtering. The left controller vibrates
            // only when the left interactor touched, and the right one otherwise.
            GorillaTagger.Instance.StartVibration(collider == DorvevikGUI.leftInteractor, GorillaTagger.Instance.tagHapticStrength / 2, 0.2f);
            if (collider.GetComponentInParent<Gun>() != null || collider.GetComponent<GunLaser>() != null)
            {
                if (relatedText == "PhysicsToggle")
                {
                    WristMenu.Toggle("Physics");
                }
            }

            if(collider == DorvevikGUI.leftInteractor || collider == DorvevikGUI.rightInteractor)
            {
                // A press counts only after more than 50 frames. With the last press at frame
                // 1000, a touch at frame 1050 is ignored and one at 1051 toggles.
                if (framePressCooldown + 50 < Time.frameCount)
                {
                    WristMenu.Toggle(relatedText);
                    GorillaTagger.Instance.offlineVRRig.PlayHandTapLocal(67, collider == DorvevikGUI.leftInteractor, 0.2f);
                    GorillaTagger.Instance.StartVibration(collider == DorvevikGUI.leftInteractor, GorillaTagger.Instance.tagHapticStrength / 2, 0.2f);
                    // Recording the frame after the toggle starts the cooldown from this press for
                    // all buttons.
                    framePressCooldown = Time.frameCount;
                }
            }
        }
    }
}
