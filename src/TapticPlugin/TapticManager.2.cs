using UnityEngine;

#if UNITY_IOS
#endif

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
