/*
 * Gathers in the inspector the parts of one terrazza system, such as roof, walls, toppers,
 * subbers, distributors and heating switchers. It has no logic of its own, and Space only puts
 * gaps between the field groups.
 */
using UnityEngine;

public class TerrazzaSystem : MonoBehaviour
{
    public TerrazzaPart[] parts;
    public RoofBarAdder roofBarAdder;
    public RoofSystem roof;
    public WallSystem walls;
    public Topper[] Toppers;
    public Subber[] Subbers;

    [Space(20)]
    public GameObject[] sObjects;
    public GameObject[] lObjects;
    public GameObject[] originaleObjects;
    public GameObject[] sempraObjects;

    [Space(20)]
    public Transform bearing;
    public Distributor distributedBearing;
    public Distributor distributedRoofBars;
    public Distributor[] distributedLeds;
    public Distributor[] distributedDesignLeds;
    public Distributor[] distributedHeatingsBack;
    public Distributor[] distributedHeatingsFront;

    [Space(20)]
    public Transform[] rotationPivots;
    public Dimensioning[] Dimensions;
    public HeatingSwitcher[] heatings;
    public Transform heatingBack;
}
