/*
 * Declares two three-member enums whose members take the default values zero to two.
 */
using UnityEngine;

namespace TapticPlugin
{
    public enum ImpactFeedback
    {
        Light,
        Medium,
        Heavy
    }

    public enum NotificationFeedback
    {
        Success,
        Warning,
        Error
    }
}
