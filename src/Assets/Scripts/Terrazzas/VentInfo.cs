/// <summary>
/// Serializable flag for whether one vent is selected; RoofSystem.Set reads these by index.
/// </summary>
[System.Serializable]
public class VentInfo
{
    public bool selected;
}
