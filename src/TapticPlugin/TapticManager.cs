/*
 * Gives callers one static entry point for notification, impact and selection feedback, and for a
 * support check. Each public method converts its enum to an int and passes it to the private hook
 * with the matching name.
 */
using UnityEngine;

namespace TapticPlugin
{
    public static class TapticManager
    {
        public static void Notification(NotificationFeedback feedback)
        {
            _unityTapticNotification((int)feedback);
        }

        public static void Impact(ImpactFeedback feedback)
        {
            _unityTapticImpact((int)feedback);
        }

        public static void Selection()
        {
            _unityTapticSelection();
        }

        /// <summary>
        /// Returns whatever _unityTapticIsSupport returns, and here that is false.
        /// </summary>
        public static bool IsSupport()
        {
            return _unityTapticIsSupport();
        }

        private static void _unityTapticNotification(int type)
        {

        }

        private static void _unityTapticSelection()
        {

        }

        private static void _unityTapticImpact(int style)
        {

        }

        private static bool _unityTapticIsSupport()
        {
            return false;
        }
    }
}
