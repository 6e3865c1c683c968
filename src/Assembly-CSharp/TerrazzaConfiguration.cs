using System.Collections.Generic;
using UnityEngine;

public partial class TerrazzaController : MonoBehaviour
{
    public Terrazza[] Terrazzas;
    public Terrazzas actualTerrazzas;
    public TerrazzaPrefabs[] Prefabs;

    [Space(20)]
    public FabricModel defaultVerticalFabric;
    public FabricModel defaultSubFabric;
    public FabricModel defaultTopFabric;
    public UBE singleFrontUBE;

    public static TerrazzaController Instance;

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
        }
    }

    private void OnApplicationQuit()
    {
        Instance = null;
    }

    public void CreateDefaults()
    {
    }

    public void SelectProduct(int index)
    {
    }

    public void TerrazzaSetup(Terrazza terrazza, bool initialSetup)
    {
    }

    public void LoadExiting(Terrazza terrazza)
    {
    }

    public void ClearTerrazzas()
    {
    }

    public Vector3Int SetDefaultInVector(Vector3Int vector, string stringValue, int index, List<int> clampList)
    {
        return default;
    }

    public void Height(string value)
    {
    }

    public void FrontHeight(string value)
    {
    }

    public void BackHeatingHeight(string value)
    {
    }

    public void RoofGirder(int index)
    {
    }

    public void PillarType(int index)
    {
    }

    public void Model(int index)
    {
    }

    public void SelectHeating(int index)
    {
    }

    public void LedStripePillars(int index)
    {
    }

    public void VerticalsType(int index)
    {
    }

    public void VerticalsForm(int index)
    {
    }

    public void VerticalsFormPV(int index)
    {
    }

    public void ToggleSteelInGutter(bool isOn)
    {
    }

    public void Bearings(bool isOn)
    {
    }

    public void ShowLedDesign(bool isOn)
    {
    }

    public void SwitchLedDesign(bool isOn)
    {
    }

    public void LedStripeRoof(bool isOn)
    {
    }

    public void DecorSides(bool isOn)
    {
    }

    public void DecorRoof(bool isOn)
    {
    }

    public void DecorPillars(bool isOn)
    {
    }

    public void VertiPlus(bool isOn)
    {
    }

    public void LedColor(float value)
    {
    }

    public void EnablePillarSettings()
    {
    }

    public void ShowRoofVentIcons()
    {
    }

    // Reached by name: object[] { index, value }
    public void Widths(object[] message)
    {
    }

    public void BuildingDepths(object[] message)
    {
    }

    public void Depths(object[] message)
    {
    }

    public void PillarCount(object[] message)
    {
    }

    public void LeftRightPillar(object[] message)
    {
    }

    public void SetRoofFrames(object[] message)
    {
    }

    public void RoofOverhangs(object[] message)
    {
    }

    public void ShowLeds(object[] message)
    {
    }

    public void SwitchLeds(object[] message)
    {
    }

    public void HeatingsCountBack(object[] message)
    {
    }

    public void BearingsOffset(object[] message)
    {
    }

    public void WallHeights(object[] message)
    {
    }

    public void SelectVertical(object[] message)
    {
    }
}
