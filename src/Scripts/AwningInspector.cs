/*
 * Fills the awning inspector from an Awning, one section per header: basic sizes, color and
 * fabric, add-ons and the volant. Set gives each InspectorItem its current value, a text key and a
 * callback into AwningsController, VolantController or the local SelectLed, and shows only the
 * items this awning offers. It then shows the available headers, passes the same flags to
 * InspectorSwitcher, switches sections and refreshes language texts. IsClamped consumes entries
 * from lists shared through ProjectController, so each clamp flag reaches a field only once.
 */
using System.Collections.Generic;
using UnityEngine;

public class AwningInspector : MonoBehaviour
{
    public AwningsController AwningsControllerScript;
    public InspectorSwitcher InspectorSwitcherScript;
    [Space(20)]
    public GameObject[] Headers;
    [Space(20)]
    public InspectorItem[] BasicItems;
    public InspectorItem[] ColorItems;
    public InspectorItem[] AddOnItems;
    public InspectorItem[] VolantItems;

    readonly string mm = "# [mm]";
    readonly string degree = "# [°]";
    readonly string[] variants = new string[] { "I 2000", "K 2000" };

    public void Set(Awning awning)
    {
        // One flag per header; only indices 0 to 3 are set, so Headers needs at least four
        // entries, and any extra header stays hidden.
        bool[] newAvailables = new bool[Headers.Length];

        //Basics
        newAvailables[0] = true;
        List<int> clamped = ProjectController.Instance.basicsClamped;
        // Entries 1, 2, 4 and 6 of basicsClamped are checked for width, projection, height and
        // inclination; a found entry is removed, so its flag is shown on this Set only.
        BasicItems[0].SetInt(AwningsControllerScript.Width, false, IsClamped(clamped, 1), "width", mm, awning.width.z.ToString());
        BasicItems[1].SetInt(AwningsControllerScript.Extend, false, IsClamped(clamped, 2), "projection", mm, awning.ext.z.ToString());
        BasicItems[2].SetInt(AwningsControllerScript.Height, false, IsClamped(clamped, 4), "height", mm, awning.height.z.ToString());
        BasicItems[3].SetInt(AwningsControllerScript.Angle, false, IsClamped(clamped, 6), "inclination", degree, awning.angle.z.ToString());
        BasicItems[4].SetSlider(AwningsControllerScript.InOut, awning.ext.z, awning.inOut, "previewState");
        SetNextSelectors(new List<InspectorItem> { BasicItems[0], BasicItems[1], BasicItems[2], BasicItems[3] });

        //Color and fabric
        newAvailables[1] = true;
        ColorItems[0].SetColorButton(0, awning.color, "color");
        ColorItems[1].SetFabricButton(0, -1, awning.fabric, ProjectController.Instance.FabricMaterials[0].mainTexture, "fabricTexture");

        //Addition
        newAvailables[2] = true;
        for (int i = 0; i < AddOnItems.Length; i++)
        {
            // Every add-on is hidden first so items shown for an earlier awning don't stay
            // visible; only those this awning offers are shown again.
            AddOnItems[i].gameObject.SetActive(false);
        }
        if (awning.led.available)
        {
            AddOnItems[0].gameObject.SetActive(true);
            AddOnItems[0].SetToggle(SelectLed, awning.led.selected, "useLED");
        }
        if (awning.roof.available)
        {
            AddOnItems[1].gameObject.SetActive(true);
            AddOnItems[1].SetToggle(AwningsControllerScript.SelectRoof, awning.roof.selected, "roof");
        }
        if (awning.index == 3)
        {
            AddOnItems[2].gameObject.SetActive(true);
            AddOnItems[2].SetDropdown(AwningsControllerScript.SwitchIKN, variants, awning.type, "productModel");
        }
        // One heating name per allowed type, taken from tempuraTypes in the current language; e.g.
        // allowedTypes {0, 2} with type 2 gives two names and selected index 1, while a type
        // missing from the list gives -1.
        string[] options = new string[awning.heating.allowedTypes.Length];
        for (int j = 0; j < options.Length; j++)
        {
            options[j] = AwningsControllerScript.tempuraTypes[LanguageController.Instance.actualLng][awning.heating.allowedTypes[j]];
        }
        AddOnItems[3].gameObject.SetActive(true);
        AddOnItems[3].SetDropdown(AwningsControllerScript.SelectHeating, options, System.Array.IndexOf(awning.heating.allowedTypes, awning.heating.type), "heatingSystem");
        if (awning.heating.type > 0)
        {
            bool clamp = IsClamped(ProjectController.Instance.heatingsBackClamped, 0);
            AddOnItems[4].gameObject.SetActive(true);
            AddOnItems[4].SetInt(AwningsControllerScript.HeatingCount, false, clamp, awning.heating.backCounts[0].key, null, awning.heating.backCounts[0].vector.z.ToString());
        }

        //Volant
        AwningVolant volant = awning.volant;
        newAvailables[3] = volant.available;
        for (int i = 0; i < VolantItems.Length; i++)
        {
            // Item 0 shows whenever the volant is available, the rest only for type 5; e.g. type 2
            // shows item 0 alone.
            VolantItems[i].gameObject.SetActive(volant.available && (i == 0 || volant.type == 5));
        }
        if (volant.available)
        {
            VolantItems[0].SetVoidButton(VolantController.Instance.ShowMenu, VolantController.Instance.VolantSprites[volant.type], null, "volantType", VolantController.Instance.volantKeys[volant.type], null);
        }
        if (volant.available && volant.type == 5)
        {
            VolantItems[1].SetFabricButton(1, -1, volant.fabric, ProjectController.Instance.PlusFrontMaterials[0].mainTexture, "fabricTexture");
            string[] heights = new string[volant.possibleExt.Length];
            for (int j = 0; j < heights.Length; j++)
            {
                // Millimetres become a metre label, e.g. 1500 gives "1.5m"; float.ToString uses
                // the current culture, so the separator may be a comma.
                heights[j] = (volant.possibleExt[j] / 1000f).ToString() + "m";
            }
            VolantItems[2].SetDropdown(VolantController.Instance.SwitchExtend, heights, volant.ext, "volantHeight");
            VolantItems[3].SetSlider(VolantController.Instance, "IndexInOut", volant.possibleExt[volant.ext], volant.inOut, 0, "previewState");
        }

        for (int i = 0; i < Headers.Length; i++)
        {
            Headers[i].SetActive(newAvailables[i]);
        }
        InspectorSwitcherScript.SetAvailables(newAvailables);
        InspectorSwitcherScript.Switch();
        LanguageController.Instance.Refresh();
    }

    private void SelectLed(bool isOn)
    {
        // Undo is recorded before the change; the value goes to the current project's awning, not
        // to the awning last passed to Set.
        ProjectController.Instance.AddUndo();
        ProjectController.Instance.actualProject.awning.led.selected = isOn;
        ProjectController.Instance.RefreshAwning(true);
    }

    private void SetNextSelectors(List<InspectorItem> inspectorItems)
    {
        for (int i = 0; i < inspectorItems.Count; i++)
        {
            // Next is (i + 1) % n and previous is (i + n - 1) % n; adding n keeps the index
            // non-negative, so with four items, item 0's previous is item 3.
            inspectorItems[i].SelectNext(inspectorItems[(i + 1) % inspectorItems.Count], inspectorItems[(i + inspectorItems.Count - 1) % inspectorItems.Count]);
        }
    }

    private bool IsClamped(List<int> clampedList, int index)
    {
        // The shared list is changed here; Remove drops only the first match, so an index listed
        // twice returns true again on a later call.
        if (clampedList.Contains(index))
        {
            clampedList.Remove(index);
            return true;
        }
        return false;
    }
}
