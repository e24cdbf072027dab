// Stand-in for the SteamVR plug-in: its settings, the haptic action and the laser pointer's hooks.
// The controller is a device: a host calls the pointer's methods with the Transform it points at,
// and haptic pulses are only recorded.
using System.Collections.Generic;

namespace Valve.VR
{
    public enum ETrackingUniverseOrigin
    {
        TrackingUniverseSeated = 0,
        TrackingUniverseStanding = 1,
        TrackingUniverseRawAndUncalibrated = 2
    }

    public enum SteamVR_Input_Sources
    {
        Any
    }

    public class SteamVR_Settings
    {
        public static SteamVR_Settings instance { get; } = new SteamVR_Settings();

        public ETrackingUniverseOrigin trackingSpace = ETrackingUniverseOrigin.TrackingUniverseStanding;
    }

    public static class SteamVR_Actions
    {
        public static SteamVR_Action_Vibration default_Haptic { get; } = new SteamVR_Action_Vibration();
    }

    public class SteamVR_Action_Vibration
    {
        /// <summary>
        /// Every pulse asked for, in order.
        /// </summary>
        public readonly List<HapticPulse> pulses = new List<HapticPulse>();

        public void Execute(float secondsFromNow, float durationSeconds, float frequency, float amplitude, SteamVR_Input_Sources inputSource)
        {
            pulses.Add(new HapticPulse(secondsFromNow, durationSeconds, frequency, amplitude, inputSource));
        }
    }

    public record HapticPulse(float SecondsFromNow, float Duration, float Frequency, float Amplitude, SteamVR_Input_Sources Source);
}

namespace Valve.VR.Extras
{
    public struct PointerEventArgs
    {
        public UnityEngine.Transform target;
    }

    /// <summary>
    /// The ray is cast by the device; a host calls these when it enters, clicks and leaves a target.
    /// </summary>
    public class SteamVR_LaserPointer : UnityEngine.MonoBehaviour
    {
        public virtual void OnPointerIn(PointerEventArgs e)
        {
        }

        public virtual void OnPointerClick(PointerEventArgs e)
        {
        }

        public virtual void OnPointerOut(PointerEventArgs e)
        {
        }
    }
}
