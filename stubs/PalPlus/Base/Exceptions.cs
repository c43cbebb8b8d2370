// Stand-in for Telbezo.Palplus.Base.Exceptions of the robot vendor's base library (not available
// here). Written from the throws and catches in part 013: every error of the robot API is a
// PalException carrying an error code and a localization key with its arguments.
namespace Telbezo.Palplus.Base.Exceptions
{
    using System;

    /// <summary>
    /// Error codes of the robot API (their numbers are the ErrorCodeId of an exception).
    /// </summary>
    public enum PalError
    {
        NoError = 0,
        UnspecifiedRuntimeError = 1,
        ActivityCallPlugInFunctionError = 2,
        ResourceNotAvailable = 3,
        InvalidResource = 4,
        AmbiguousResource = 5,
        AccessDenied = 6,
        OperationFailed = 7,
        InvalidOperation = 8,
        InvalidState = 9,
        IllegalState = 10,
        ActivityAborted = 11,
    }

    [Serializable]
    public class PalException : Exception
    {
        private static readonly object[] NoArguments = new object[0];

        public PalException(string message)
            : this(message, PalError.UnspecifiedRuntimeError, null, null, null)
        {
        }

        public PalException(string message, Exception innerException)
            : this(message, PalError.UnspecifiedRuntimeError, innerException, null, null)
        {
        }

        public PalException(string message, PalError errorCode, Exception innerException, string localizationKey, object[] localizationArguments)
            : base(message, innerException)
        {
            this.Reason = errorCode;
            this.LocalizationKey = localizationKey;
            this.LocalizationArguments = localizationArguments ?? NoArguments;
        }

        public PalError Reason { get; private set; }

        public int ErrorCodeId
        {
            get { return (int)this.Reason; }
        }

        public string LocalizationKey { get; private set; }

        public object[] LocalizationArguments { get; private set; }
    }

    [Serializable]
    public class PalPlusApiException : PalException
    {
        public PalPlusApiException(string message) : base(message) { }

        public PalPlusApiException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class PalResourceNotAvailableException : PalException
    {
        public PalResourceNotAvailableException(string message)
            : base(message, PalError.ResourceNotAvailable, null, null, null) { }

        public PalResourceNotAvailableException(string message, Exception innerException, string localizationKey, params object[] localizationArguments)
            : base(message, PalError.ResourceNotAvailable, innerException, localizationKey, localizationArguments) { }
    }

    [Serializable]
    public class PalInvalidResourceException : PalException
    {
        public PalInvalidResourceException(string message)
            : base(message, PalError.InvalidResource, null, null, null) { }

        public PalInvalidResourceException(string message, Exception innerException)
            : base(message, PalError.InvalidResource, innerException, null, null) { }
    }

    [Serializable]
    public class PalAmbiguousResourceException : PalException
    {
        public PalAmbiguousResourceException(string message)
            : base(message, PalError.AmbiguousResource, null, null, null) { }

        public PalAmbiguousResourceException(string message, Exception innerException, string localizationKey, object[] localizationArguments)
            : base(message, PalError.AmbiguousResource, innerException, localizationKey, localizationArguments) { }
    }

    [Serializable]
    public class PalAccessDeniedException : PalException
    {
        public PalAccessDeniedException(string message)
            : base(message, PalError.AccessDenied, null, null, null) { }
    }

    [Serializable]
    public class PalOperationFailedException : PalException
    {
        public PalOperationFailedException(string message)
            : base(message, PalError.OperationFailed, null, null, null) { }

        public PalOperationFailedException(string message, Exception innerException)
            : base(message, PalError.OperationFailed, innerException, null, null) { }

        public PalOperationFailedException(string message, PalError errorCode, Exception innerException, string localizationKey, object[] localizationArguments)
            : base(message, errorCode, innerException, localizationKey, localizationArguments) { }
    }

    [Serializable]
    public class PalInvalidOperationException : PalException
    {
        public PalInvalidOperationException(string message)
            : base(message, PalError.InvalidOperation, null, null, null) { }

        public PalInvalidOperationException(string message, PalError errorCode, Exception innerException, string localizationKey, object[] localizationArguments)
            : base(message, errorCode, innerException, localizationKey, localizationArguments) { }
    }

    [Serializable]
    public class PalInvalidStateException : PalException
    {
        public PalInvalidStateException(string message)
            : base(message, PalError.InvalidState, null, null, null) { }
    }

    [Serializable]
    public class PalIllegalStateException : PalException
    {
        public PalIllegalStateException(string message)
            : base(message, PalError.IllegalState, null, null, null) { }
    }

    /// <summary>
    /// An activity that failed while running on the robot.
    /// </summary>
    [Serializable]
    public class PalActivityRuntimeError : PalException
    {
        public PalActivityRuntimeError(string message, PalError reason, Exception innerException)
            : base(message, reason, innerException, null, null) { }

        public PalActivityRuntimeError(string message, PalError reason, string localizationKey, object[] localizationArguments)
            : base(message, reason, null, localizationKey, localizationArguments) { }

        public PalActivityRuntimeError(string message, PalError reason, Exception innerException, string localizationKey, object[] localizationArguments)
            : base(message, reason, innerException, localizationKey, localizationArguments) { }
    }

    /// <summary>
    /// The robot aborted an activity on its own.
    /// </summary>
    [Serializable]
    public class PalIntrinsicAbortActivityException : PalException
    {
        public PalIntrinsicAbortActivityException()
            : base("The activity was aborted by the robot.", PalError.ActivityAborted, null, null, null) { }
    }

    /// <summary>
    /// A user aborted an activity.
    /// </summary>
    [Serializable]
    public class PalUserAbortActivityException : PalException
    {
        public PalUserAbortActivityException()
            : base("The activity was aborted by the user.", PalError.ActivityAborted, null, null, null) { }
    }
}
