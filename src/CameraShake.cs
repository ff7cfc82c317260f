/*
 * Positions the camera every frame. It shifts the camera down to make room for a banner ad unless
 * ads are removed, and it jitters the camera inside a square limit while the level-end shake is
 * on. Start records the resting position and the banner offset. Update builds a random offset,
 * then RearrangeGameHud writes the final position from levelShake, adsRemoved and that offset.
 * EnableRageCameraShake turns the shake on or off and puts the camera back when the shake stops.
 */
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    Vector3 cameraStartPos;
    bool levelShake;
    float bannerAdHeight;
    public float RandomLevelEndShakeCoordsLimitNumber;
    Vector3 rand;

    bool adsRemoved;

    void Start()
    {
        cameraStartPos = transform.position;
        bannerAdHeight = DeviceOptions.IsIpad() ? Constants.InGameSettings.BannerAdHeights[1] : Constants.InGameSettings.BannerAdHeights[0];
        // Stored heights are divided by 100 to give world units; for example, 90 becomes 0.9.
        bannerAdHeight /= 100f;

        adsRemoved = PlayerPrefs.GetInt(Constants.MenuSettings.AdsRemovedStr, 0) == 1 ? true : false;

        //needed for editor run
        if (!Constants.InGameSettings.MobileVersion)
            adsRemoved = true;
    }

    void RearrangeGameHud()
    {
        // Runs after the shake step in every Update, so this assignment sets where the camera ends
        // the frame. When a banner is shown, the shaken y drops by twice the banner height.
        if (!adsRemoved)
            transform.position = levelShake ? new Vector3(rand.x, rand.y - 2 * bannerAdHeight, cameraStartPos.z) : new Vector3(cameraStartPos.x, cameraStartPos.y - bannerAdHeight, cameraStartPos.z);
        else
            transform.position = levelShake ? rand : cameraStartPos;
    }

    void Update()
    {
		if (levelShake)
		{
			float bannerOffset = Constants.InGameSettings.MobileVersion ? bannerAdHeight : 0;
			rand = new Vector3(Random.Range(-RandomLevelEndShakeCoordsLimitNumber, RandomLevelEndShakeCoordsLimitNumber), Random.Range(-RandomLevelEndShakeCoordsLimitNumber + bannerOffset, RandomLevelEndShakeCoordsLimitNumber + bannerOffset), transform.position.z);
			
			transform.position = new Vector3 (transform.position.x + rand.x, transform.position.y + rand.y, transform.position.z);
			
			transform.position = new Vector3 (Mathf.Clamp (transform.position.x, -RandomLevelEndShakeCoordsLimitNumber, RandomLevelEndShakeCoordsLimitNumber), 
			                                  Mathf.Clamp (transform.position.y, -RandomLevelEndShakeCoordsLimitNumber, RandomLevelEndShakeCoordsLimitNumber), transform.position.z);
		}
        RearrangeGameHud();
    }

    public void EnableRageCameraShake(bool shakeFlag)
    {
        levelShake = shakeFlag;
		if (!levelShake)
        {
			transform.position = !adsRemoved ? new Vector3(cameraStartPos.x, cameraStartPos.y - bannerAdHeight / 100, cameraStartPos.z) : cameraStartPos;
        }
    }
}
