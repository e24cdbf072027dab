using UnityEngine;
using Valve.VR; 

/// <summary>
/// Pins the object it is on to a set pose every frame, so head tracking cannot move the view.
/// </summary>
public class restrictHMD : MonoBehaviour
{
    public Vector3 fixedPosition = new Vector3(0, 1.6f, 0); // fixed y height 
    public Vector3 fixedRotation = Vector3.zero; // Level horizon

    void Start()
    {
        // Set tracking space to Seated if using SteamVR
        SteamVR_Settings.instance.trackingSpace = Valve.VR.ETrackingUniverseOrigin.TrackingUniverseSeated;
    }

    /// <summary>
    /// LateUpdate runs after Update, so this pose is applied over any pose written earlier in the
    /// frame.
    /// </summary>
    void LateUpdate()
    {
        // Force the HMD (main camera) to a fixed position and orientation.
        transform.position = fixedPosition;
        transform.rotation = Quaternion.Euler(fixedRotation);
    }
}
