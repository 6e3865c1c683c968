/*
 * Applies UI edits to the terrazza settings of the project held by ProjectController.Instance. It
 * also holds option label tables for the UI. Each handler follows the same order: it records an
 * undo step, writes the new value into actualProject.terrazza, then calls RefreshTerrazza(true).
 * Undo must come before the write so the step keeps the state as it was before the change. The two
 * text handlers skip all three steps when the input is null or empty.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public partial class TerrazzaController : MonoBehaviour
{
    readonly int[] maxOverallWidths = new int[] { 14000, 7000, 7000, 6000, 14000 };
    public readonly string[] categoryNames = new string[] { "Terrazza Originale", "Terrazza Sempra", "Terrazza Pure" };
    /// <summary>
    /// Each inner row holds the same options in one language (English, German, French, Dutch). An
    /// option index therefore means the same choice in every row: index 1 is "round", "rund",
    /// "rond" and "rond".
    /// </summary>
    public readonly string[][] postDesignOptions = new string[][] {
        new string[] { "square", "round" },
        new string[] { "eckig", "rund" },
        new string[] { "carré", "rond" },
        new string[] { "hoekig", "rond" }
    };
    public readonly string[][] vertitexTypeOptions = new string[][] {
        new string[] { "Zip", "Rail", "Rope" },
        new string[] { "Zip", "Schiene", "Seil" },
        new string[] { "Zip", "Rail", "Câble" },
        new string[] { "Zip", "Rail", "Kabel" }
    };
    public readonly string[][] vertitexFormOptions = new string[][] {
        new string[] { "square", "round" },
        new string[] { "eckig", "rund" },
        new string[] { "carré", "rond" },
        new string[] { "hoekig", "rond" }
    };
    /// <summary>
    /// In this table and in tempuraTypes, index 0 is the "none" choice in every language row.
    /// </summary>
    public readonly string[][] pillarLEDOptions = new string[][] {
        new string[] { "None", "400 mm below", "1,600 mm at top" },
        new string[] { "Keine", "400 mm unten", "1600 mm oben" },
        new string[] { "Aucun", "400 mm en bas", "1600 mm en haut" },
        new string[] { "Geen", "400 mm onder", "1600 mm boven" }
    };
    public readonly string[][] tempuraTypes = new string[][] {
        new string[] { "None", "Tempura", "Tempura Quadra" },
        new string[] { "Keine", "Tempura", "Tempura Quadra" },
        new string[] { "Aucun", "Tempura", "Tempura Quadra" },
        new string[] { "Geen", "Tempura", "Tempura Quadra" }
    };

    public readonly int[] frontGutterOffsets = new int[] { 175, 232, 0, 0, 190 };

    /// <summary>
    /// message[0] must be a boxed int and message[1] a boxed bool. An unbox cast of any other type
    /// throws before the undo step is recorded.
    /// </summary>
    public void SelectRiegel(object[] message)
    {
        int index = (int)message[0];
        bool isOn = (bool)message[1];
        ProjectController.Instance.AddUndo();
        ProjectController.Instance.actualProject.terrazza.specials[index].selected = isOn;
        ProjectController.Instance.RefreshTerrazza(true);
    }

    /// <summary>
    /// The typed text goes to SetDefaultInVector with index 0 and the roofExtendClamped setting,
    /// and the result replaces the roof extend vector.
    /// </summary>
    public void RoofExtend(string value)
    {
        // Null or empty text leaves the project as it is and adds no undo entry.
        if (!string.IsNullOrEmpty(value))
        {
            ProjectController.Instance.AddUndo();
            Terrazza terrazza = ProjectController.Instance.actualProject.terrazza;
            terrazza.shadowing.roof.extend.vector = SetDefaultInVector(terrazza.shadowing.roof.extend.vector, value, 0, ProjectController.Instance.roofExtendClamped);
            ProjectController.Instance.RefreshTerrazza(true);
        }
    }

    public void ShowHousing(bool isOn)
    {
        ProjectController.Instance.AddUndo();
        ProjectController.Instance.actualProject.terrazza.addOns.housing.selected = isOn;
        ProjectController.Instance.RefreshTerrazza(true);
    }

    public void ExtraColor(bool isOn)
    {
        ProjectController.Instance.AddUndo();
        ProjectController.Instance.actualProject.terrazza.shadowing.roof.extraColor.selected = isOn;
        ProjectController.Instance.RefreshTerrazza(true);
    }
    /// <summary>
    /// The same index picks the transport profile and is also passed to SetDefaultInVector. For
    /// example, index 2 updates transportProfiles[2] with index 2 and the transportProfilesClamped
    /// setting.
    /// </summary>
    public void TransportProfileCount(object[] message)
    {
        int index = (int)message[0];
        string value = (string)message[1];

        if (!string.IsNullOrEmpty(value))
        {
            ProjectController.Instance.AddUndo();
            ProjectController.Instance.actualProject.terrazza.shadowing.roof.transportProfiles[index].vector = SetDefaultInVector(ProjectController.Instance.actualProject.terrazza.shadowing.roof.transportProfiles[index].vector, value, index, ProjectController.Instance.transportProfilesClamped);
            ProjectController.Instance.RefreshTerrazza(true);
        }
    }
}
