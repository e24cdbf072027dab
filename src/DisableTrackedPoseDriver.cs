using UnityEngine;

/// <summary>
/// Turns off the tracked pose driver on this object so that a script setting a fixed pose is not
/// overwritten by the headset pose.
/// </summary>
public class DisableTrackedPoseDriver : MonoBehaviour
{
    private UnityEngine.SpatialTracking.TrackedPoseDriver trackedPoseDriver;

    void Start()
    {
        // Find the TrackedPoseDriver component on the same GameObject
        trackedPoseDriver = GetComponent<UnityEngine.SpatialTracking.TrackedPoseDriver>();

        // If no driver is found, only a warning is logged and tracking can still move the object.
        if (trackedPoseDriver != null)
        {
            // Disable the TrackedPoseDriver to stop it from overriding the position/rotation
            trackedPoseDriver.enabled = false;
            Debug.Log("Tracked Pose Driver disabled!");
        }
        else
        {
            Debug.LogWarning("No Tracked Pose Driver found on this GameObject.");
        }
    }
}
