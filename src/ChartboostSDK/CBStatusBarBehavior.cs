namespace ChartboostSDK {
/// <summary>
/// Members take the values 0 to 2, ordered from least to most status bar handling.
/// </summary>
public enum CBStatusBarBehavior {
	Ignore,					// No change to iOS status bar behavior after a CB view session begins and closes	
	RespectButtons,			// Enable iOS status bar if needed after a CB view session begins and closes	
	Respect					// Ensure iOS Status Bar is shown at all times after a CB view session begins and closes	
}
}
