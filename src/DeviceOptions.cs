using UnityEngine;

/// <summary>
/// Tells the device family from the screen's aspect ratio: 4:3 is an iPad, 3:2 an iPhone 4.
/// </summary>
public static class DeviceOptions
{
    public static bool IsIpad()
    {
        return HasAspectRatio(4f / 3f);
    }

    public static bool IsIphone4()
    {
        return HasAspectRatio(3f / 2f);
    }

    private static bool HasAspectRatio(float ratio)
    {
        float longSide = Mathf.Max(Screen.width, Screen.height);
        float shortSide = Mathf.Min(Screen.width, Screen.height);
        return Mathf.Abs(longSide / shortSide - ratio) < 0.01f;
    }
}
