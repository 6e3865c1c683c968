/*
 * Builds the under-system inspector rows for a terrazza from a fixed pool of InspectorItem
 * objects. Set hides the whole pool, then Rows takes items in order through Next for each side's
 * type dropdowns and for the inputs of its chosen classic type. Finally Set asks
 * LanguageController to translate the new keys. Every row's handler goes through
 * TerrazzaController.Change, so edits record undo and trigger a refresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UbeInspector : MonoBehaviour
{
    public InspectorItem[] UbeItems;

    private readonly string[] underSystemKeys = { "left", "right", "front" };
    /// <summary>
    /// Count of pool items handed out since the last Set.
    /// </summary>
    private int used;

    public void Set(Terrazza terrazza)
    {
        used = 0;
        for (int i = 0; i < UbeItems.Length; i++)
        {
            UbeItems[i].gameObject.SetActive(false);
        }

        if (terrazza.ube != null)
        {
            for (int i = 0; i < terrazza.ube.underSystems.Length; i++)
            {
                Rows(terrazza.ube.underSystems[i], i);
            }
        }

        LanguageController.Instance.Refresh();
    }

    private void Rows(UnderSystem under, int system)
    {
        int lng = LanguageController.Instance.actualLng;
        // The side's counts are marked by their type
        List<int> countClamped = ProjectController.Instance.ubeCountClamped[system];

        // A dropdown appears only when there is more than one type to pick from.
        if (under.possibleClassics.Length > 1)
        {
            Choice(under.possibleClassics, UbeController.Instance.classicTypes[lng], under.classicType, underSystemKeys[system], type => under.classicType = type);
        }
        if (under.possibleLowers.Length > 1)
        {
            Choice(under.possibleLowers, UbeController.Instance.lowerTypes[lng], under.lowerType, "lowerPart", type => under.lowerType = type);
        }
        for (int i = 0; i < under.frontTypes.Length; i++)
        {
            int frontIndex = i;
            Choice(under.possibleBetweens, UbeController.Instance.frontTypes[lng], under.frontTypes[i], underSystemKeys[system], type => under.frontTypes[frontIndex] = type);
        }

        // Type 1 shows the classic count, type 2 the sevenTeens count and the stulp toggle, and
        // type 3 the fiftys count with per-element rows; any other type adds no inputs.
        switch (under.classicType)
        {
            case 1:
                Input(under.classics[0].count, false, ProjectController.Instance.ubeClassicCountClamped, system, null);
                break;
            case 2:
                // Marked at 2 in the side's list; the fiftys count is marked at 3 below.
                Input(under.sevenTeens[0].count, false, countClamped, 2, null);
                BoolValue stulp = under.sevenTeens[0].useStulp;
                if (stulp.available)
                {
                    Next().SetToggle(isOn => TerrazzaController.Instance.Change(terrazza => stulp.selected = isOn), stulp.selected, "useStulp");
                }
                break;
            case 3:
                Input(under.fiftys[0].count, false, countClamped, 3, null);
                for (int i = 0; i < under.fiftys[0].elements.Length; i++)
                {
                    WFiftyElement element = under.fiftys[0].elements[i];
                    string number = "# " + (i + 1);
                    // Marked by side and element
                    int clampIndex = i * underSystemKeys.Length + system;
                    Next().SetToggle(isOn => TerrazzaController.Instance.Change(terrazza => element.autoWidth = isOn), element.autoWidth, "autoWidth", number);
                    // The width is read-only while autoWidth is on.
                    Input(element.width, element.autoWidth, ProjectController.Instance.ubeElementWidthClamped, clampIndex, number + " [mm]");
                    Input(element.height, false, ProjectController.Instance.ubeElementHeightClamped, clampIndex, number + " [mm]");
                }
                break;
        }
    }

    // A dropdown of the possible types, by their names
    private void Choice(int[] possible, string[] names, int actual, string key, Action<int> select)
    {
        // Names are looked up by type. The initial selection is -1 when the actual type is not
        // among the possible ones.
        string[] options = Array.ConvertAll(possible, type => names[type]);
        // The dropdown's index maps back through possible: with possible {0, 2}, choosing the
        // second option selects type 2.
        Next().SetDropdown(index => TerrazzaController.Instance.Change(terrazza => select(possible[index])), options, Array.IndexOf(possible, actual), key);
    }

    // A typed value, marked once where it was clamped
    private void Input(ConditionsVector field, bool readOnly, List<int> clampList, int index, string unit)
    {
        // Remove reports whether the index was marked and unmarks it, so a clamp shows on the next
        // build only.
        Next().SetInt(value => Typed(field, value, clampList, index), readOnly, clampList.Remove(index), field.key, unit, field.vector.z.ToString());
    }

    private void Typed(ConditionsVector field, string value, List<int> clampList, int index)
    {
        if (!string.IsNullOrEmpty(value))
        {
            TerrazzaController.Instance.Change(terrazza => field.vector = TerrazzaController.Instance.SetDefaultInVector(field.vector, value, index, clampList));
        }
    }

    private InspectorItem Next()
    {
        // Throws once the pool runs out, so UbeItems must hold enough items for the largest set of
        // rows.
        InspectorItem item = UbeItems[used++];
        item.gameObject.SetActive(true);
        return item;
    }
}
