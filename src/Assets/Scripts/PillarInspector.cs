using UnityEngine;

public class PillarInspector : MonoBehaviour
{
    public GameObject PillarUI;
    public InspectorItem[] PillarItems;

    public static PillarInspector Instance;

    // The pillar clicked: its system and its index there
    int system;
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
        for (int i = 0; i < PillarItems.Length; i++)
        {
            PillarItems[i].gameObject.SetActive(false);
        }

        PillarSet[] pillarSets = ProjectController.Instance.actualProject.terrazza.terrazzaPillars.pillarSets;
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
                PillarItems[1].SetInt(SideOffset, false, ProjectController.Instance.pillarSideOffsetClamped.Remove(pillar), "sideOffset", mm, actual.sideOffset.vector.z.ToString());
            }
        }
        if (actual.useDischarge.available)
        {
            PillarItems[2].gameObject.SetActive(true);
            PillarItems[2].SetToggle(UseDischarge, actual.useDischarge.selected, "useDischarge");
        }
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
        ProjectController.Instance.AddUndo();
        ActualPillar().useOffset.selected = isOn;
        ProjectController.Instance.RefreshTerrazza(true);
    }

    void SideOffset(string value)
    {
        if (!string.IsNullOrEmpty(value))
        {
            ProjectController.Instance.AddUndo();
            Pillar actual = ActualPillar();
            actual.sideOffset.vector = TerrazzaController.Instance.SetDefaultInVector(actual.sideOffset.vector, value, pillar, ProjectController.Instance.pillarSideOffsetClamped);
            ProjectController.Instance.RefreshTerrazza(true);
        }
    }

    void UseDischarge(bool isOn)
    {
        ProjectController.Instance.AddUndo();
        ActualPillar().useDischarge.selected = isOn;
        ProjectController.Instance.RefreshTerrazza(true);
    }

    Pillar ActualPillar()
    {
        return ProjectController.Instance.actualProject.terrazza.terrazzaPillars.pillarSets[system].pillars[pillar];
    }
}
