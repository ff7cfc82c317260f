namespace ChartboostSDK {
/// <summary>
/// Reasons a click failed. Internal covers anything not named above it.
/// </summary>
public enum CBClickError {
	UriInvalid,				// URI could not be parsed
	UriUnrecognized,		// URI could not be opened by the OS because the URI began with an unrecognized scheme
	AgeGateFailure,			// identify failure for the age gate
	Internal				// internal error
}
}
