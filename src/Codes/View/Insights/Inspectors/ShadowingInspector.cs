/*
 * Fills the shadowing inspector panel for one terrazza. Set goes through five sections in a fixed
 * order: vertical screens, the PlazaViva combination, subs, tops and roof. For each it decides
 * from the shadowing data whether the section's header and content are shown, and it activates and
 * configures the matching InspectorItem rows with controller method names, indices and label keys.
 * The visibility of every section is collected into a flag array and handed to the
 * InspectorSwitcher before it switches. Extend-clamp flags held in ProjectController lists are
 * read and removed as their rows are built.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using TMPro;
using UnityEngine.UI;

public class ShadowingInspector : MonoBehaviour
{
    public InspectorSwitcher InspectorSwitcherScript;
    /// <summary>
    /// Unit label passed as the suffix of the roof extend integer field.
    /// </summary>
    private readonly string mm = "# [mm]";
    private readonly string[] roofLabelKeys = { "nrOfRoofsegments", "pergotexSegmentWidth", "nrOfroofFramesPergotex2", "previewState", "pergotexSegmentWidth", "nrOfroofFramesPergotex2", "previewState" };
    /// <summary>
    /// Headers and Contents are paired by index: 0 vertical screens, 1 PlazaViva combi, 2 subs, 3
    /// tops, 4 roof. Set addresses indices 0 to 4 directly, so both arrays need at least five
    /// entries.
    /// </summary>
    [Space(20)]
    public GameObject[] Headers;
    public GameObject[] Contents;
    /// <summary>
    /// The position of a row in these arrays fixes its role. Set switches on the index, or derives
    /// it from the element number, so reordering rows in the scene changes which control each row
    /// receives.
    /// </summary>
    [Space(20)]
    public InspectorItem[] RoofItems;
    public InspectorItem[] VerticalItems;
    public InspectorItem[] PlazaVivaItems;
    public InspectorItem[] SubItems;
    public InspectorItem[] TopItems;

    /// <summary>
    /// Rebuilds the whole panel on every call. Each shown section first hides its rows and then
    /// reactivates only those whose condition holds, so rows left over from an earlier terrazza or
    /// state do not remain visible.
    /// </summary>
    public void Set(Terrazza terrazza)
    {
        Shadowing shadowing = terrazza.shadowing;
        // Sized from Headers so it lines up with the switcher's tabs. Each of the five sections
        // writes its own slot whether it ends up hidden or shown.
        bool[] _available = new bool[Headers.Length];

        // A null verticals array means the terrazza has no vertical screens, so section 0 is
        // hidden and none of its rows are touched.
        if (shadowing.verticals == null)
        {
            Headers[0].gameObject.SetActive(false);
            Contents[0].gameObject.SetActive(false);

            _available[0] = false;
        }
        else
        {
            Headers[0].gameObject.SetActive(true);
            Contents[0].gameObject.SetActive(true);

            _available[0] = true;

            // Clears every vertical row before the switch below re-enables the ones that apply.
            for (int i = 0; i < VerticalItems.Length; i++)
            {
                VerticalItems[i].gameObject.SetActive(false);
            }
            // This offset is subtracted from every vertical slider height below.
            float _sliderOffset = ShadowingController.Instance.verticalSliderOffset;

            // Cases 0 to 3 and 6 to 11 index verticals 0, 1 and 2 without a length check, so a
            // non-null array must have at least three entries. Only entry 3 is guarded by a length
            // test.
            for (int i = 0; i < VerticalItems.Length; i++)
            {
                bool _free = false;

                switch (i)
                {
                    case 0:
                        // Cases 0 and 1 show their dropdown only when more than one type or form
                        // is possible. With a single option the row stays hidden.
                        if (terrazza.shadowing.verticals[2].possibleTypes.Length > 1)
                        {
                            VerticalItems[i].gameObject.SetActive(true);
                            VerticalItems[i].SetDropdown(TerrazzaController.Instance.VerticalsType, TerrazzaController.Instance.vertitexTypeOptions[LanguageController.Instance.actualLng], shadowing.verticals[0].type, "guides");
                        }
                        break;
                    case 1:
                        if (terrazza.shadowing.verticals[2].possibleForms.Length > 1)
                        {
                            VerticalItems[i].gameObject.SetActive(true);
                            VerticalItems[i].SetDropdown(TerrazzaController.Instance.VerticalsForm, TerrazzaController.Instance.vertitexFormOptions[LanguageController.Instance.actualLng], shadowing.verticals[0].form, "cassette");
                        }
                        break;
                    case 2:
                        if (shadowing.verticals[2].available)
                        {
                            if (TerrazzaController.Instance.actualTerrazzas.singleFront)
                            {
                                // For a single front, all width segments are added up. For
                                // example, widths of 3500 and 3000 give 6500, which exceeds 6000,
                                // so the row is marked free if vertical 2 is also selected.
                                int _frontWidth = 0;
                                for (int j = 0; j < terrazza.widths.Length; j++)
                                {
                                    _frontWidth += terrazza.widths[j].vector.z;
                                }
                                // The non-short-circuit & evaluates both sides. The result is true
                                // only when the width is over 6000 and vertical 2 is selected.
                                _free = _frontWidth > 6000 & shadowing.verticals[2].selected;
                            }
                            else
                            {
                                // Without a single front, only the first width segment decides.
                                _free = terrazza.widths[0].vector.z > 6000 & shadowing.verticals[2].selected;
                            }

                            VerticalItems[i].gameObject.SetActive(true);
                            // The index argument 2 tells SelectVertical which vertical this toggle
                            // controls. The free flag computed above goes in as a named argument.
                            VerticalItems[i].SetToggle(TerrazzaController.Instance, "SelectVertical", 2, shadowing.verticals[2].selected, shadowing.verticals[2].key, free: _free);
                        }
                        break;
                    case 3:
                        if (shadowing.verticals[2].selected)
                        {
                            VerticalItems[i].gameObject.SetActive(true);
                            // The height argument is front height minus wall 1 minus the slider
                            // offset. For example, 2500 − 300 − 100 gives 2100.
                            VerticalItems[i].SetSlider(ShadowingController.Instance, "VerticalsInOut", terrazza.heightFront.vector.z - terrazza.walls[1].vector.z - _sliderOffset, shadowing.verticals[2].inOut, 2, "vertitexHeightPreview");
                        }
                        break;
                    case 4:
                        if (shadowing.verticals.Length >= 4 && shadowing.verticals[3].available)
                        {
                            // Vertical 3 is measured against the second width segment, so whenever
                            // vertical 3 is available, widths needs at least two entries.
                            _free = terrazza.widths[1].vector.z > 6000 & shadowing.verticals[3].selected;

                            VerticalItems[i].gameObject.SetActive(true);
                            VerticalItems[i].SetToggle(TerrazzaController.Instance, "SelectVertical", 3, shadowing.verticals[3].selected, shadowing.verticals[3].key, free: _free);
                        }
                        break;
                    case 5:
                        if (shadowing.verticals.Length >= 4 && shadowing.verticals[3].selected)
                        {
                            VerticalItems[i].gameObject.SetActive(true);
                            VerticalItems[i].SetSlider(ShadowingController.Instance, "VerticalsInOut", terrazza.heightFront.vector.z - terrazza.walls[1].vector.z - _sliderOffset, shadowing.verticals[3].inOut, 3, "vertitexHeightPreview");
                        }
                        break;
                    case 6:
                        if (shadowing.verticals[0].available)
                        {
                            // Unlike the width-based checks above, this one does not require the
                            // vertical to be selected. It only compares the first depth plus the
                            // first building wall against 6000.
                            _free = terrazza.depths[0].vector.z + terrazza.bldgWalls[0].vector.z > 6000;

                            VerticalItems[i].gameObject.SetActive(true);
                            VerticalItems[i].SetToggle(TerrazzaController.Instance, "SelectVertical", 0, shadowing.verticals[0].selected, shadowing.verticals[0].key, free: _free);
                        }
                        break;
                    case 7:
                        if (shadowing.verticals[0].selected)
                        {
                            VerticalItems[i].gameObject.SetActive(true);
                            VerticalItems[i].SetSlider(ShadowingController.Instance, "VerticalsInOut", terrazza.heightFront.vector.z - terrazza.walls[0].vector.z - _sliderOffset, shadowing.verticals[0].inOut, 0, "vertitexHeightLeftPreview");
                        }
                        break;
                    case 8:
                        if (shadowing.verticals[1].available)
                        {
                            // Both branches take the last element of their array. With a single
                            // entry that is index 0. For example, depths {4000, 2500} and
                            // bldgWalls {300} give 2800, which is not free.
                            int _depth = 0;
                            if (terrazza.depths.Length > 1)
                            {
                                _depth = terrazza.depths[terrazza.depths.Length - 1].vector.z;
                            }
                            else
                            {
                                _depth = terrazza.depths[0].vector.z;
                            }
                            if (terrazza.bldgWalls.Length > 1)
                            {
                                _depth += terrazza.bldgWalls[terrazza.bldgWalls.Length - 1].vector.z;
                            }
                            else
                            {
                                _depth += terrazza.bldgWalls[0].vector.z;
                            }

                            _free = _depth > 6000;

                            VerticalItems[i].gameObject.SetActive(true);
                            VerticalItems[i].SetToggle(TerrazzaController.Instance, "SelectVertical", 1, shadowing.verticals[1].selected, shadowing.verticals[1].key, free: _free);
                        }
                        break;
                    case 9:
                        if (shadowing.verticals[1].selected)
                        {
                            VerticalItems[i].gameObject.SetActive(true);
                            // Verticals 2, 0 and 1 use walls 1, 0 and 2 respectively for their
                            // slider heights. Each also has its own preview key.
                            VerticalItems[i].SetSlider(ShadowingController.Instance, "VerticalsInOut", terrazza.heightFront.vector.z - terrazza.walls[2].vector.z - _sliderOffset, shadowing.verticals[1].inOut, 1, "vertitexHeightPreviewRightSide");
                        }
                        break;
                    case 10:
                        // The fabric row is shown whenever the vertical section is shown. The
                        // first vertical material's texture serves as its swatch.
                        VerticalItems[i].gameObject.SetActive(true);
                        VerticalItems[i].SetFabricButton(1, -1, terrazza.shadowing.verticalFabric.fabric, ProjectController.Instance.VerticalMaterials[0].mainTexture, "fabricTexture");
                        break;
                    case 11:
                        if (terrazza.shadowing.verticals[2].plus.available)
                        {
                            VerticalItems[i].gameObject.SetActive(true);
                            VerticalItems[i].SetToggle(TerrazzaController.Instance.VertiPlus, terrazza.shadowing.verticals[0].plus.selected, "VertiPlus");
                        }
                        break;
                }
            }
        }

        // The PlazaViva section exists only for a terrazza with cat 3 and index 0. Every other
        // terrazza hides it in the else branch.
        if (terrazza.cat == 3 && terrazza.index == 0)
        {
            // A negative combi means no combination is chosen, so the section is hidden.
            if (shadowing.pvCombi.combi < 0)
            {
                Headers[1].gameObject.SetActive(false);
                Contents[1].gameObject.SetActive(false);

                _available[1] = false;
            }
            else
            {
                Headers[1].gameObject.SetActive(true);
                Contents[1].gameObject.SetActive(true);

                _available[1] = true;

                // The loop starts at 1, so row 0 keeps whatever active state it already has. Case
                // 0 configures that row but never activates or hides it.
                for (int i = 1; i < PlazaVivaItems.Length; i++)
                {
                    PlazaVivaItems[i].gameObject.SetActive(false);
                }
                // All PlazaViva sliders share this height, which is the front height minus a fixed
                // 115. For example, 2500 gives 2385.
                float _maxHeight = terrazza.heightFront.vector.z - 115;
                
                for (int i = 0; i < PlazaVivaItems.Length; i++)
                {
                    switch (i)
                    {
                        case 0:
                            // The combi value indexes both PlazaVivaCombis and combiKeys, so it
                            // must be a valid index into each list.
                            PlazaVivaItems[i].SetVoidButton(ShadowingController.Instance.ShowCombiMenu, ShadowingController.Instance.PlazaVivaCombis[shadowing.pvCombi.combi], null, "plazaVivaCombis", ShadowingController.Instance.combiKeys[shadowing.pvCombi.combi], null);
                            break;
                        case 1:
                            // Combi 0 shows only the combination button. Any other non-negative
                            // combi adds the form dropdown and the fabric row.
                            if (shadowing.pvCombi.combi != 0)
                            {
                                PlazaVivaItems[i].gameObject.SetActive(true);
                                PlazaVivaItems[i].SetDropdown(TerrazzaController.Instance.VerticalsFormPV, TerrazzaController.Instance.vertitexFormOptions[LanguageController.Instance.actualLng], shadowing.pvCombi.form, "cassette");
                            }
                            break;
                        case 2:
                            if (shadowing.pvCombi.combi != 0)
                            {
                                PlazaVivaItems[i].gameObject.SetActive(true);
                                PlazaVivaItems[i].SetFabricButton(1, -1, terrazza.shadowing.verticalFabric.fabric, ProjectController.Instance.VerticalMaterials[0].mainTexture, "fabricTexture");
                            }
                            break;
                        case 3:
                            // Each slider is tied to a set of combis. The index-2 slider appears
                            // for 1, 3, 4, 7 and 8, the index-0 slider for 1, 2, 3 and 5, and the
                            // index-1 slider for 1, 2, 4 and 6. So combi 2 shows the left and
                            // right sliders but not this one.
                            if (shadowing.pvCombi.combi == 1 || shadowing.pvCombi.combi == 3 || shadowing.pvCombi.combi == 4 || shadowing.pvCombi.combi == 7 || shadowing.pvCombi.combi == 8)
                            {
                                PlazaVivaItems[i].gameObject.SetActive(true);
                                // All three sliders read the same pvInOut value. They differ only
                                // in the side index (2, 0 or 1), the same numbering the vertical
                                // rows use.
                                PlazaVivaItems[i].SetSlider(ShadowingController.Instance, "VerticalsInOut", _maxHeight, ShadowingController.Instance.pvInOut, 2, "vertitexHeightPreview");
                            }
                            break;
                        case 4:
                            if (shadowing.pvCombi.combi == 1 || shadowing.pvCombi.combi == 2 || shadowing.pvCombi.combi == 3 || shadowing.pvCombi.combi == 5)
                            {
                                PlazaVivaItems[i].gameObject.SetActive(true);
                                PlazaVivaItems[i].SetSlider(ShadowingController.Instance, "VerticalsInOut", _maxHeight, ShadowingController.Instance.pvInOut, 0, "vertitexHeightPreviewLeftSide");
                            }
                            break;
                        case 5:
                            if (shadowing.pvCombi.combi == 1 || shadowing.pvCombi.combi == 2 || shadowing.pvCombi.combi == 4 || shadowing.pvCombi.combi == 6)
                            {
                                PlazaVivaItems[i].gameObject.SetActive(true);
                                PlazaVivaItems[i].SetSlider(ShadowingController.Instance, "VerticalsInOut", _maxHeight, ShadowingController.Instance.pvInOut, 1, "vertitexHeightPreviewRightSide");
                            }
                            break;
                    }
                }
            }
        }
        else
        {
            Headers[1].gameObject.SetActive(false);
            Contents[1].gameObject.SetActive(false);

            _available[1] = false;
        }

        // A null subs array hides section 2.
        if (shadowing.subs == null)
        {
            Headers[2].gameObject.SetActive(false);
            Contents[2].gameObject.SetActive(false);

            _available[2] = false;
        }
        else
        {
            Headers[2].gameObject.SetActive(true);
            Contents[2].gameObject.SetActive(true);

            _available[2] = true;

            // The last SubItems entry is reserved for the fabric button. It is excluded from both
            // loops and configured after them.
            int _length = SubItems.Length - 1;
            for (int i = 0; i < _length; i++)
            {
                SubItems[i].gameObject.SetActive(false);
            }

            // Each sub owns four consecutive rows. Row 4j is its select toggle, 4j+1 its LED
            // toggle, 4j+2 the LED on/off switch, and 4j+3 its height slider. For example, sub 1
            // uses rows 4 to 7.
            for (int i = 0; i < _length; i++)
            {
                for (int j = 0; j < terrazza.shadowing.subs.Length; j++)
                {
                    // The else-if chain lets each row match at most one role for a given sub. The
                    // later rows of a sub appear only if the sub is selected, and the LED switch
                    // also needs the LED selected.
                    if (i == j * 4)
                    {
                        SubItems[i].gameObject.SetActive(true);
                        SubItems[i].SetToggle(ShadowingController.Instance, "SelectSubber", j, terrazza.shadowing.subs[j].selected, terrazza.shadowing.subs[j].key);
                    }
                    else if (i == j * 4 + 1 && terrazza.shadowing.subs[j].selected)
                    {
                        SubItems[i].gameObject.SetActive(true);
                        SubItems[i].SetToggle(ShadowingController.Instance, "SelectLed", j, terrazza.shadowing.subs[j].led.selected, terrazza.shadowing.subs[j].led.key);
                    }
                    else if (i == j * 4 + 2 && terrazza.shadowing.subs[j].selected && terrazza.shadowing.subs[j].led.selected)
                    {
                        SubItems[i].gameObject.SetActive(true);
                        SubItems[i].SetToggle(ShadowingController.Instance, "SwitchLed", j, terrazza.shadowing.subs[j].led.isOn, "switchLED");
                    }
                    else if (i == j * 4 + 3 && terrazza.shadowing.subs[j].selected)
                    {
                        SubItems[i].gameObject.SetActive(true);
                        // Sub sliders pass the y component of inOut where the vertical sliders
                        // pass their computed height, and the z component as the current value.
                        SubItems[i].SetSlider(ShadowingController.Instance, "SubsInOut", terrazza.shadowing.subs[j].inOut.vector.y, terrazza.shadowing.subs[j].inOut.vector.z, j, "vertitexHeightPreview");
                    }
                }
            }

            // The fabric row is configured but not activated here. Since the clearing loop stops
            // before it, it keeps its earlier active state.
            SubItems[_length].SetFabricButton(2, -1, terrazza.shadowing.subFabric.fabric, ProjectController.Instance.SubMaterials[0].mainTexture, "fabricTexture");
        }

        if (shadowing.tops == null)
        {
            Headers[3].gameObject.SetActive(false);
            Contents[3].gameObject.SetActive(false);

            _available[3] = false;
        }
        else
        {
            Headers[3].gameObject.SetActive(true);
            Contents[3].gameObject.SetActive(true);

            _available[3] = true;

            // Like the subs, the last TopItems entry holds the fabric button, and the rows before
            // it are cleared first.
            int _length = TopItems.Length - 1;
            for (int i = 0; i < _length; i++)
            {
                TopItems[i].gameObject.SetActive(false);
            }

            // Each top owns three consecutive rows: 3j is the select toggle, 3j+1 the extend field
            // and 3j+2 the height slider. The last two appear only while the top is selected.
            for (int i = 0; i < _length; i++)
            {
                for (int j = 0; j < terrazza.shadowing.tops.Length; j++)
                {
                    if (i == j * 3)
                    {
                        TopItems[i].gameObject.SetActive(true);
                        TopItems[i].SetToggle(ShadowingController.Instance, "SelectTopper", j, terrazza.shadowing.tops[j].selected, terrazza.shadowing.tops[j].key);
                    }
                    else if (i == j * 3 + 1 && terrazza.shadowing.tops[j].selected)
                    {
                        // A pending clamp flag for this top is removed as soon as it is read, so
                        // the clamp reaches the field only on this rebuild and not on later ones.
                        bool _clamp = false;
                        if (ProjectController.Instance.topExtendClamped.Contains(j))
                        {
                            _clamp = true;
                            ProjectController.Instance.topExtendClamped.Remove(j);
                        }

                        TopItems[i].gameObject.SetActive(true);
                        // The current extend value goes in as the text of the z component. The
                        // index travels in an object array for the named TopsExtend method.
                        TopItems[i].SetInt(ShadowingController.Instance, "TopsExtend", new object[] { j }, false, _clamp, "pvOverhang", null, terrazza.shadowing.tops[j].extend.vector.z.ToString());
                    }
                    else if (i == j * 3 + 2 && terrazza.shadowing.tops[j].selected)
                    {
                        TopItems[i].gameObject.SetActive(true);
                        TopItems[i].SetSlider(ShadowingController.Instance, "TopsInOut", terrazza.shadowing.tops[j].inOut.vector.y, terrazza.shadowing.tops[j].inOut.vector.z, j, "vertitexHeightPreview");
                    }
                }
            }

            // Like the subs, the tops fabric row is set up without being activated, using the
            // first top material's texture.
            TopItems[_length].SetFabricButton(3, -1, terrazza.shadowing.topFabric.fabric, ProjectController.Instance.TopMaterials[0].mainTexture, "fabricTexture");
        }

        // The roof section is handled only for cat 99 terrazzas, and only if the roof reports
        // itself available.
        if (terrazza.cat == 99)
        {
            if (!shadowing.roof.available)
            {
                Headers[4].gameObject.SetActive(false);
                Contents[4].gameObject.SetActive(false);

                _available[4] = false;
            }
            else
            {
                Headers[4].gameObject.SetActive(true);
                Contents[4].gameObject.SetActive(true);

                _available[4] = true;

                // Unlike the other sections, the roof rows are not cleared first. Each case sets
                // its row's active state explicitly in every branch, except case 0, which always
                // shows its row.
                for (int i = 0; i < RoofItems.Length; i++)
                {
                    switch (i)
                    {
                        case 0:
                            RoofItems[i].gameObject.SetActive(true);
                            RoofItems[i].SetFabricButton(0, -1, terrazza.shadowing.roof.fabric, ProjectController.Instance.FabricMaterials[0].mainTexture, "fabricTexture");
                            break;
                        case 1:
                            if (shadowing.roof.extraColor.available)
                            {
                                RoofItems[i].gameObject.SetActive(true);
                                // A null target is passed with the current extra-colour choice and
                                // the label key.
                                RoofItems[i].SetToggle(null, shadowing.roof.extraColor.selected, "useShadowingBarColor");
                            }
                            else
                            {
                                RoofItems[i].gameObject.SetActive(false);
                            }
                            break;
                        case 2:
                            if (shadowing.roof.extraColor.available)
                            {
                                // The colour button is configured whenever extra colour is
                                // available, but it is visible only while that option is selected.
                                RoofItems[i].gameObject.SetActive(shadowing.roof.extraColor.selected);
                                RoofItems[i].SetColorButton(2, shadowing.roof.color, "shadowingBarColor");
                            }
                            else
                            {
                                RoofItems[i].gameObject.SetActive(false);
                            }
                            break;
                        case 3:
                            // Rows 3, 4, 5, 7 and 8 are only shown or hidden here and get no setup
                            // call. Row 3 depends on the y segment count, and the others on the z
                            // count being above 1.
                            if (shadowing.roof.segments.vector.y > 1)
                            {
                                RoofItems[i].gameObject.SetActive(true);
                            }
                            else
                            {
                                RoofItems[i].gameObject.SetActive(false);
                            }
                            break;
                        case 4:
                            if (shadowing.roof.segments.vector.z > 1)
                            {
                                RoofItems[i].gameObject.SetActive(true);
                            }
                            else
                            {
                                RoofItems[i].gameObject.SetActive(false);
                            }
                            break;
                        case 5:
                            if (shadowing.roof.segments.vector.z > 1)
                            {
                                RoofItems[i].gameObject.SetActive(true);
                            }
                            else
                            {
                                RoofItems[i].gameObject.SetActive(false);
                            }
                            break;
                        case 6:
                            RoofItems[i].gameObject.SetActive(true);
                            // The first roof slider is always shown. The second one, in case 9,
                            // appears only when there is more than one z segment.
                            RoofItems[i].SetSlider(ShadowingController.Instance, "RoofsInOut", terrazza.shadowing.roof.inOuts[0].vector.y, terrazza.shadowing.roof.inOuts[0].vector.z, 0, "vertitexBetweenPillarsHeightPreview");
                            break;
                        case 7:
                            if (shadowing.roof.segments.vector.z > 1)
                            {
                                RoofItems[i].gameObject.SetActive(true);
                            }
                            else
                            {
                                RoofItems[i].gameObject.SetActive(false);
                            }
                            break;
                        case 8:
                            if (shadowing.roof.segments.vector.z > 1)
                            {
                                RoofItems[i].gameObject.SetActive(true);
                            }
                            else
                            {
                                RoofItems[i].gameObject.SetActive(false);
                            }
                            break;
                        case 9:
                            if (shadowing.roof.segments.vector.z > 1)
                            {
                                RoofItems[i].gameObject.SetActive(true);
                                RoofItems[i].SetSlider(ShadowingController.Instance, "RoofsInOut", terrazza.shadowing.roof.inOuts[1].vector.y, terrazza.shadowing.roof.inOuts[1].vector.z, 1, "vertitexBetweenPillarsHeightPreview");
                            }
                            else
                            {
                                RoofItems[i].gameObject.SetActive(false);
                            }
                            break;
                        case 10:
                            if (terrazza.cat == 3)
                            {
                                bool _clamp = ProjectController.Instance.roofExtendClamped.Contains(0);
                                if (_clamp)
                                {
                                    ProjectController.Instance.roofExtendClamped.Remove(0);
                                }

                                RoofItems[i].gameObject.SetActive(true);
                                RoofItems[i].SetInt(TerrazzaController.Instance.RoofExtend, false, _clamp, terrazza.shadowing.roof.extend.key, mm, terrazza.shadowing.roof.extend.vector.z.ToString());
                            }
                            else
                            {
                                RoofItems[i].gameObject.SetActive(false);
                            }
                            break;
                    }
                }
            }
        }
        else
        {
            Headers[4].gameObject.SetActive(false);
            Contents[4].gameObject.SetActive(false);

            _available[4] = false;
        }

        // The switcher must receive the availability flags before Switch, so that it switches
        // using the sections just decided.
        InspectorSwitcherScript.SetAvailables(_available);
        InspectorSwitcherScript.Switch();

        // Called last, after every row has been given its label key for this terrazza.
        LanguageController.Instance.Refresh();
    }
}
