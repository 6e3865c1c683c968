/*
 * Inspector panel for the pillar picked in the scene. Select stores the system and pillar index
 * and calls BuildUI, which rebuilds up to three rows from the current project data. Each row's
 * callback edits the pillar through TerrazzaController.Change. Only one instance survives; Awake
 * destroys any later copy.
 */
using UnityEngine;

public class PillarInspector : MonoBehaviour
{
    public GameObject PillarUI;
    public InspectorItem[] PillarItems;

    public static PillarInspector Instance;

    // The pillar clicked: its system and its index there
    int system;
    /// <summary>
    /// -1 means no pillar is selected, and BuildUI then shows nothing.
    /// </summary>
    int pillar = -1;

    readonly string mm = "# [mm]";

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

    // The settings of the selected pillar: its offset and its discharge
    public void BuildUI()
    {
        // All rows are hidden first, so the rows a pillar does not support stay hidden.
        for (int i = 0; i < PillarItems.Length; i++)
        {
            PillarItems[i].gameObject.SetActive(false);
        }

        PillarSet[] pillarSets = ProjectController.Instance.actualProject.terrazza.terrazzaPillars.pillarSets;
        // The stored indices may outlast the data; if a set drops from 4 pillars to 2 while pillar
        // 3 is selected, the panel stays empty.
        if (pillar < 0 || system >= pillarSets.Length || pillar >= pillarSets[system].count.vector.z)
        {
            return;
        }

        Pillar actual = pillarSets[system].pillars[pillar];
        if (actual.useOffset.available)
        {
            PillarItems[0].gameObject.SetActive(true);
            PillarItems[0].SetToggle(UseOffset, actual.useOffset.selected, "pillarOffset");
            if (actual.useOffset.selected)
            {
                PillarItems[1].gameObject.SetActive(true);
                // Remove reports whether this pillar was recorded as clamped and clears that
                // record, so the mark shows for this build only.
                PillarItems[1].SetInt(SideOffset, false, ProjectController.Instance.pillarSideOffsetClamped.Remove(pillar), "sideOffset", mm, actual.sideOffset.vector.z.ToString());
            }
        }
        if (actual.useDischarge.available)
        {
            PillarItems[2].gameObject.SetActive(true);
            PillarItems[2].SetToggle(UseDischarge, actual.useDischarge.selected, "useDischarge");
        }
        // Refresh is called once, after all rows have registered their language entries.
        LanguageController.Instance.Refresh();
    }

    public void Select(object[] message)
    {
        system = (int)message[0];
        pillar = (int)message[1];
        BuildUI();
    }

    void UseOffset(bool isOn)
    {
        // ActualPillar runs inside the change, so it resolves the pillar from the stored indices
        // at the time the change is applied.
        TerrazzaController.Instance.Change(terrazza => ActualPillar().useOffset.selected = isOn);
    }

    void SideOffset(string value)
    {
        // An empty field is ignored and leaves the offset unchanged.
        if (!string.IsNullOrEmpty(value))
        {
            Pillar actual = ActualPillar();
            TerrazzaController.Instance.Change(terrazza => actual.sideOffset.vector = TerrazzaController.Instance.SetDefaultInVector(actual.sideOffset.vector, value, pillar, ProjectController.Instance.pillarSideOffsetClamped));
        }
    }

    void UseDischarge(bool isOn)
    {
        TerrazzaController.Instance.Change(terrazza => ActualPillar().useDischarge.selected = isOn);
    }

    Pillar ActualPillar()
    {
        return ProjectController.Instance.actualProject.terrazza.terrazzaPillars.pillarSets[system].pillars[pillar];
    }
}
