/*
 * Shared enums for error codes, UI direction, styles and resource keys, plus the attribute that
 * names the resource string for an enum value.
 */
using System;

namespace RST.Types
{
    public enum ErrorCode
    {
        [Localization("ErrorExceptionCatched")]
        ExceptionCatched,
        AlreadyRunning,
        [Localization("ErrorServiceUnavailable")]
        ServiceUnavailable,
        [Localization("ErrorIncompatibleVersion")]
        IncompatibleVersion,
        [Localization("ErrorActionFailed")]
        ActionFailed,
    }

    public enum FlowUiDirection
    {
        /// <summary>
        /// MainViewModel passes on ToString of this value, so renaming a member changes that
        /// string.
        /// </summary>
        LeftToRight,
        RightToLeft,
    }

    public enum StyleEnum
    {
        Normal,
        HighContrast,
    }

    public enum ResourceKeys
    {
        AppNotifications,
        BurnAppNotificationOFF,
        ErrorHeader,
    }

    /// <summary>
    /// Names the resource string that shows an enumeration value to the user.
    /// </summary>
    public class LocalizationAttribute : Attribute
    {
        public LocalizationAttribute(string key)
        {
            Key = key;
        }

        public string Key { get; }
    }
}
