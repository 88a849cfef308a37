using UnityEngine;

/// <summary>
/// Set by UIManager after refuelling, so that the level places the vehicle again.
/// </summary>
public class ObjectivesManagerScript : MonoBehaviour
{
    public static bool isVehicleNeedInstantiation;
}
