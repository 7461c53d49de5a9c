using UnityEngine;

/// <summary>
/// Sits on the car's "VehicleAudioList" and mutes or unmutes every car sound below it.
/// </summary>
public class VehicleAudioManager : MonoBehaviour
{
    public void VehicleSFXEnabler(bool condition)
    {
        // Inactive sources are included, so a sound switched on later keeps the setting.
        foreach (AudioSource audioSource in GetComponentsInChildren<AudioSource>(true))
        {
            audioSource.mute = !condition;
        }
    }
}
