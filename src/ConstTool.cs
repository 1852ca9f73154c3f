/// <summary>
/// Keeps the names of physics layers as string constants and turns each one into a layer index by
/// looking the name up again on every property read. Nothing is cached. Each constant must match a
/// layer defined in the project settings exactly, because a mismatch quietly gives -1 rather than
/// an error.
/// </summary>
public class LayersName
{
    public const string ExhibitionVehicle = "ExhibitionVehicle";
    public const string DriveVehicle = "DriveVehicle";
    public const string MiniMap = "MiniMap";
    public const string Building = "Building";
    public const string Traffic = "Traffic";
    public const string TrafficSenor = "TrafficSenor";
    public const string TrafficDetection = "TrafficDetection";
    public const string Prop = "Prop";
    public const string Mission = "Mission";

    /// <summary>
    /// Each Layer… property returns an index, not a mask. For example, a layer in slot 8 gives 8
    /// and its mask is 1 &lt;&lt; 8 = 256; an undefined name gives -1.
    /// </summary>
    public static int LayerExhibitionVehicle
    {
        get { return GetLayer(ExhibitionVehicle); }
    }

    public static int LayerDriveVehicle
    {
        get { return GetLayer(DriveVehicle); }
    }

    public static int LayerMiniMap
    {
        get { return GetLayer(MiniMap); }
    }

    public static int LayerBuilding
    {
        get { return GetLayer(Building); }
    }

    public static int LayerTraffic
    {
        get { return GetLayer(Traffic); }
    }

    public static int LayerTrafficSenor
    {
        get { return GetLayer(TrafficSenor); }
    }

    public static int LayerTrafficDetection
    {
        get { return GetLayer(TrafficDetection); }
    }

    public static int LayerProp
    {
        get { return GetLayer(Prop); }
    }

    public static int LayerMission
    {
        get { return GetLayer(Mission); }
    }

    /// <summary>
    /// Returns the layer index, not a bitmask, and -1 for an unknown name; shift 1 by it to build
    /// a mask.
    /// </summary>
    static int GetLayer(string layerName)
    {
        return UnityEngine.LayerMask.NameToLayer(layerName);
    }
}

/// <summary>
/// Tag string constants. Each value must match a tag defined in the project exactly. MiniMap also
/// appears here, as a tag separate from the layer of the same name.
/// </summary>
public class Tags
{
    public const string Untagged = "Untagged";
    public const string Player = "Player";
    public const string CityConfig = "CityConfig";
    public const string TaskTrigger = "TaskTrigger";
    public const string ImpactItem = "ImpactItem";
    public const string MapLeftBottom = "MapLeftBottom";
    public const string MapRightTop = "MapRightTop";
    public const string MiniMap = "MiniMap";

    public const string PlayerVehicleBodyCollider = "PlayerVehicleBodyCollider";
    public const string TrafficVehicleBodyCollider = "TrafficVehicleBodyCollider";

    public const string CrossArea = "CrossArea";
    public const string CrossPathfinderCollider = "CrossPathfinderCollider";
    public const string TrafficLightWaitArea = "TrafficLightWaitArea";
    public const string TrafficLightProofArea = "TrafficLightProofArea";
    public const string TrafficLightRateLimitCollider = "TrafficLightRateLimitCollider";
    public const string TrafficVehicle = "TrafficVehicle";
}
