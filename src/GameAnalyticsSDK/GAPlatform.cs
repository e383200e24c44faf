using System;

namespace GameAnalyticsSDK
{
    /// <summary>
    /// Enum for platform identification.
    /// </summary>
    public enum GAPlatform
    {
        // Unknown platform
        None,

        // iOS platform
        iOS,

        // Android platform
        Android
    }

    /// <summary>
    /// Enum for signup platform identification.
    /// </summary>
    public enum GAPlatformSignUp
    {
        // iOS platform
        iOS,

        // Android platform
        Android
    }
}
