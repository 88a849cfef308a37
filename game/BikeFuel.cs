using UnityEngine;

/// <summary>
/// The fuel values that UIManager hands to the level: the objective sound, and double fuel with
/// its power after a rewarded video.
/// </summary>
public class BikeFuel : MonoBehaviour
{
    public static AudioClip objectiveCollectAudioClip;
    public static bool doubleFuel;
    public static float powerShift;
}
