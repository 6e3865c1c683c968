/*
 * Holds inspector-assigned references for one awning model: transform groups for scaling, moving,
 * centring, depth and rotation, wall and front handles, fabric, LED, roof, front-low and volant
 * parts, a fabric roll and heating components, plus two float offsets. It declares no methods,
 * only data.
 */
using UnityEngine;

public class AwningVariables : MonoBehaviour
{
    public Transform[] ScaleWithParts;
    public Transform[] MoveWithParts;
    public Transform[] CenterParts;
    public Transform[] ScaleDepthParts;
    public Transform[] MoveDepthParts;
    public Transform[] RotaryParts;
    public Transform RotaryPivot;
    public Transform[] LeftOffsets;
    [Space(20)]
    public Transform WallHandleLeft;
    public Transform FrontHandleLeft;
    public Transform WallHandleRight;
    public Transform FrontHandleRight;
    [Space(20)]
    public Transform[] FabricPositions;
    [Space(20)]
    public GameObject[] LedBars;
    public Transform LedParent;
    public Transform LedBar;
    public float ledBarOffset;
    [Space(20)]
    public GameObject[] RoofParts;
    public Variant[] Variants;
    public Renderer[] FrontLowRenderers;
    [Space(20)]
    public Transform VolantStandard;
    public Renderer StandardRenderer;
    public VolantPlusSetter[] VolantPlusSetters;
    [Space(20)]
    public Transform FabricRoll;
    public float fabricRollOffset;
    [Space(20)]
    public Distributor HeatingsBack;
    public HeatingSwitcher[] Heatings;


}

/// <summary>
/// Serializable so each Variant's Parts array is edited inline as an element of Variants.
/// </summary>
[System.Serializable]
public class Variant
{
    public GameObject[] Parts;
}
