/*
 * Fills a tabbed inspector panel from one Terrazza so it shows only the settings that terrazza
 * actually has. Each section is a Headers/Contents pair chosen by index. Set shows or hides each
 * section from the terrazza's category (cat) and from which optional data is non-null, then binds
 * every visible InspectorItem to a controller member together with its current value, translation
 * key and unit. Clamp flags are read from lists on ProjectController and removed as they are read.
 * Groups of numeric items are linked into a cyclic next/previous chain by SetNextSelectors. Set
 * ends by passing the collected section availability to InspectorSwitcher, then calls Switch and a
 * language refresh, so those calls see the items only after they are fully configured.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Set reads each item array by fixed slot numbers, so the order of items assigned in each array
/// decides which setting a slot shows.
/// </summary>
public class TerrazzaInspector : MonoBehaviour {
    /// <summary>
    /// Target of most item bindings: SetInt and SetToggle receive this controller together with a
    /// member name string such as "Widths", plus the index argument for that member.
    /// </summary>
    public TerrazzaController TerrazzaControllerScript;
    public InspectorSwitcher InspectorSwitcherScript;
    [Space(20)]
    public GameObject[] Headers;
    public GameObject[] Contents;
    [Space(20)]
    public InspectorItem[] BasicItems;
    /// <summary>
    /// Slots 0-6: post design, steel in gutter, pillar count for set 0, left/right toggle for set
    /// 0, count and left/right for set 1, settings button.
    /// </summary>
    public InspectorItem[] PillarItems;
    public InspectorItem[] RoofframeItems;
    public InspectorItem ColorItem;
    public InspectorItem[] ExtensionItems;
    public InspectorItem[] ProductModelItems;
    /// <summary>
    /// Slot numbers in Set map to add-ons; slots with no matching case (15-17) are switched off at
    /// the start of the add-on pass and stay off.
    /// </summary>
    public InspectorItem[] AddOnItems;
    public InspectorItem[] WallItems;
    public InspectorItem[] RoofItems;
    public InspectorItem[] PergoTexItems;
    public Sprite AddSprite;
    public Sprite PillarSettingsSprite;

    /// <summary>
    /// Unit label strings passed to SetInt for millimetre and degree values; items without a unit
    /// get null instead.
    /// </summary>
    readonly string mm = "# [mm]";
    readonly string degree = "# [°]";
    /// <summary>
    /// Call again whenever the terrazza changes, because every item's value, visibility and clamp
    /// state is rebuilt from scratch here.
    /// </summary>
    public void Set(Terrazza terrazza) {
        // Rebuilds the separate pillar inspector only while its UI is open in the hierarchy, so an
        // open pillar panel keeps up with the new terrazza.
        if (PillarInspector.Instance.PillarUI.activeInHierarchy) {
            PillarInspector.Instance.BuildUI();
        }
        // One flag per section; section 0 (basics) is always offered, and every other flag is set
        // explicitly below before being handed to InspectorSwitcher.
        bool[] newAvailables = new bool[Headers.Length];
        newAvailables[0] = true;

        // Collects only the numeric basic items meant for keyboard-style navigation; pitch, roof
        // girder and both roof extend items are never added.
        List<InspectorItem> actualTopSelectors = new List<InspectorItem>();
        for (int i = 0; i < BasicItems.Length; i++) {
            // IsClamped removes the flag for index i even when the item ends up hidden, so a clamp
            // recorded for a missing width or depth is discarded here.
            bool clamp = IsClamped(ProjectController.Instance.basicsClamped, i);

            switch (i) {
                case 0:
                case 1:
                case 2:
                    // Index i exists only if Length is at least i+1; with two widths, slots 0 and
                    // 1 are shown and slot 2 is hidden.
                    if (terrazza.widths.Length >= i + 1) {
                        BasicItems[i].gameObject.SetActive(true);
                        // The displayed value is vector.z converted to text; key is the
                        // translation key and mm the unit label.
                        BasicItems[i].SetInt(TerrazzaControllerScript, "Widths", new System.Object[] { i }, false, clamp, terrazza.widths[i].key, mm, terrazza.widths[i].vector.z.ToString());
                        actualTopSelectors.Add(BasicItems[i]);
                    } else {
                        BasicItems[i].gameObject.SetActive(false);
                    }
                    break;
                case 3:
                case 4:
                case 5:
                    if (terrazza.bldgWalls != null) {
                        // A single building wall shows no building depth items at all; at least
                        // two walls are needed before any of slots 3-5 can appear.
                        if (terrazza.bldgWalls.Length > 1) {
                            // Length >= i-2 guards the access to index i-3 (slot 3 needs one wall,
                            // slot 5 needs three), and the && keeps vector.y from being read past
                            // the end; walls whose vector.y is not positive are hidden.
                            if (terrazza.bldgWalls.Length >= i - 2 && terrazza.bldgWalls[i - 3].vector.y > 0) {
                                BasicItems[i].gameObject.SetActive(true);
                                BasicItems[i].SetInt(TerrazzaControllerScript, "BuildingDepths", new System.Object[] { i - 3 }, false, clamp, terrazza.bldgWalls[i - 3].key, mm, terrazza.bldgWalls[i - 3].vector.z.ToString());
                                actualTopSelectors.Add(BasicItems[i]);
                            } else {
                                BasicItems[i].gameObject.SetActive(false);
                            }
                        } else {
                            BasicItems[i].gameObject.SetActive(false);
                        }
                    } else {
                        BasicItems[i].gameObject.SetActive(false);
                    }
                    break;
                case 6:
                case 7:
                case 8:
                    // Slot i reads depths[i-6], so Length >= i-5 guards it; slot 6 needs one depth
                    // and slot 8 needs three.
                    if (terrazza.depths.Length >= i - 5) {
                        BasicItems[i].gameObject.SetActive(true);
                        BasicItems[i].SetInt(TerrazzaControllerScript, "Depths", new System.Object[] { i - 6 }, false, clamp, terrazza.depths[i - 6].key, mm, terrazza.depths[i - 6].vector.z.ToString());
                        actualTopSelectors.Add(BasicItems[i]);
                    } else {
                        BasicItems[i].gameObject.SetActive(false);
                    }
                    break;
                case 9:
                    BasicItems[i].gameObject.SetActive(true);
                    // Height has no availability check and is always shown and chained.
                    BasicItems[i].SetInt(TerrazzaControllerScript.Height, false, clamp, terrazza.height.key, mm, terrazza.height.vector.z.ToString());
                    actualTopSelectors.Add(BasicItems[i]);
                    break;
                case 10:
                    BasicItems[i].gameObject.SetActive(true);
                    // The second flag is true only for category 2; pitch and overall extend, which
                    // have no target, also pass true in this position.
                    BasicItems[i].SetInt(TerrazzaControllerScript.FrontHeight, terrazza.cat == 2, clamp, terrazza.heightFront.key, mm, terrazza.heightFront.vector.z.ToString());
                    actualTopSelectors.Add(BasicItems[i]);
                    break;
                case 11:
                    // Pitch is hidden only for category 2, which is also the only category that
                    // passes true for the front height's second flag.
                    if (terrazza.cat != 2) {
                        BasicItems[i].gameObject.SetActive(true);
                        // Pitch is shown with one decimal place, e.g. 12.34 becomes "12.3"; no
                        // target is bound, so this item only shows the value.
                        BasicItems[i].SetInt(null, true, clamp, "roofPitch01", degree, string.Format("{0:0.0}", terrazza.pitch));
                    } else {
                        BasicItems[i].gameObject.SetActive(false);
                    }
                    break;
                case 12:
                    // A roof girder choice needs at least two types; with one type there is
                    // nothing to pick.
                    if (terrazza.roofGirder.types.Length > 1) {
                        // Starts at 0, so a terrazza with no depths counts as shallow and passes
                        // the 3000 check.
                        int maxDepth = 0;
                        for (int j = 0; j < terrazza.depths.Length; j++) {
                            maxDepth = Mathf.Max(maxDepth, terrazza.depths[j].vector.z);
                        }
                        // The largest depth decides; with depths 2500 and 3200 the maximum is 3200
                        // and the dropdown is hidden.
                        if (maxDepth <= 3000) {
                            BasicItems[i].gameObject.SetActive(true);
                            BasicItems[i].SetDropdown(TerrazzaControllerScript.RoofGirder, terrazza.roofGirder.types, terrazza.roofGirder.index, "roofGirder01", null);
                        } else {
                            BasicItems[i].gameObject.SetActive(false);
                        }
                    } else {
                        BasicItems[i].gameObject.SetActive(false);
                    }
                    break;
                case 13:
                    if (terrazza.cat == 3) {
                        // Replaces the clamp already taken from basicsClamped for slot 13 (that
                        // flag is still removed); this flag comes from roofExtendClamped index 0
                        // and is removed once read.
                        clamp = ProjectController.Instance.roofExtendClamped.Contains(0);
                        if (clamp) {
                            ProjectController.Instance.roofExtendClamped.Remove(0);
                        }
                        BasicItems[i].gameObject.SetActive(true);
                        // Bound through the controller singleton rather than
                        // TerrazzaControllerScript.
                        BasicItems[i].SetInt(TerrazzaController.Instance.RoofExtend, false, clamp, terrazza.shadowing.roof.extend.key, mm, terrazza.shadowing.roof.extend.vector.z.ToString());
                    } else {
                        BasicItems[i].gameObject.SetActive(false);
                    }
                    break;
                case 14:
                    // Overall extend appears for categories 3 and 4, while roof extend (slot 13)
                    // appears only for category 3.
                    if (terrazza.cat == 3 || terrazza.cat == 4) {
                        // Uses index 1 of roofExtendClamped, so the two roof extend items keep
                        // separate clamp flags.
                        clamp = ProjectController.Instance.roofExtendClamped.Contains(1);
                        if (clamp) {
                            ProjectController.Instance.roofExtendClamped.Remove(1);
                        }
                        BasicItems[i].gameObject.SetActive(true);
                        BasicItems[i].SetInt(null, true, clamp, terrazza.shadowing.roof.overall.key, mm, terrazza.shadowing.roof.overall.vector.z.ToString());
                    } else {
                        BasicItems[i].gameObject.SetActive(false);
                    }
                    break;
                default:
                    break;
            }
        }
        // Links width, building depth, depth and both heights into one navigation cycle in the
        // order they were added.
        SetNextSelectors(actualTopSelectors);

        // Category 3 gets no pillar section; only the header is toggled in this branch.
        if (terrazza.cat == 3) {
            newAvailables[1] = false;
            Headers[1].SetActive(false);
        } else {
            newAvailables[1] = true;

            Headers[1].SetActive(true);
            for (int i = 0; i < PillarItems.Length; i++) {
                if (terrazza.cat != 3) {
                    switch (i) {
                        case 0:
                            // Options come from postDesignOptions for the current language, and
                            // the selection is typeIndex.
                            if (terrazza.terrazzaPillars.types.Length > 1) {
                                PillarItems[i].gameObject.SetActive(true);
                                PillarItems[0].SetDropdown(TerrazzaControllerScript.PillarType, TerrazzaController.Instance.postDesignOptions[LanguageController.Instance.actualLng], terrazza.terrazzaPillars.typeIndex, "postDesign", null);
                            } else {
                                PillarItems[i].gameObject.SetActive(false);
                            }
                            break;
                        case 1:
                            // The steel-in-gutter toggle exists only when the terrazza marks that
                            // option as available.
                            if (terrazza.terrazzaPillars.steelInGutter.available) {
                                PillarItems[i].gameObject.SetActive(true);
                                PillarItems[i].SetToggle(TerrazzaControllerScript.ToggleSteelInGutter, terrazza.terrazzaPillars.steelInGutter.selected, "useSteel01", null, false);
                            } else {
                                PillarItems[i].gameObject.SetActive(false);
                            }
                            break;
                        case 2:
                            // Slot 2 always receives the count of pillar set 0, and its active
                            // state is left as it is; the second flag is true only for category 4.
                            PillarItems[i].SetInt(TerrazzaControllerScript, "PillarCount", new System.Object[] { 0 }, terrazza.cat == 4, IsClamped(ProjectController.Instance.pillarCountClamped, 0), terrazza.terrazzaPillars.pillarSets[0].count.key, null, terrazza.terrazzaPillars.pillarSets[0].count.vector.z.ToString());
                            break;
                        case 3:
                            //pillarType set line or left-right
                            if (terrazza.terrazzaPillars.pillarSets.Length == 2) {
                                if (terrazza.terrazzaPillars.pillarSets[0].useLeftRight.available) {
                                    PillarItems[i].gameObject.SetActive(true);
                                    // Passes the set index 0 to the "LeftRightPillar" member so
                                    // both sets share one controller member.
                                    PillarItems[i].SetToggle(TerrazzaControllerScript, "LeftRightPillar", 0, terrazza.terrazzaPillars.pillarSets[0].useLeftRight.selected, terrazza.terrazzaPillars.pillarSets[0].leftRightKey, null, false);
                                } else {
                                    PillarItems[i].gameObject.SetActive(false);
                                }
                            } else {
                                PillarItems[i].gameObject.SetActive(false);
                            }
                            break;
                        case 4:
                            if (terrazza.terrazzaPillars.pillarSets.Length == 2) {
                                PillarItems[i].gameObject.SetActive(true);
                                // Clamp for the second set uses index 1 of pillarCountClamped and
                                // is removed only when two sets exist.
                                PillarItems[i].SetInt(TerrazzaControllerScript, "PillarCount", new System.Object[] { 1 }, false, IsClamped(ProjectController.Instance.pillarCountClamped, 1), terrazza.terrazzaPillars.pillarSets[1].count.key, null, terrazza.terrazzaPillars.pillarSets[1].count.vector.z.ToString());
                            } else {
                                PillarItems[i].gameObject.SetActive(false);
                            }
                            break;
                        case 5:
                            if (terrazza.terrazzaPillars.pillarSets.Length == 2) {
                                if (terrazza.terrazzaPillars.pillarSets[1].useLeftRight.available) {
                                    PillarItems[i].gameObject.SetActive(true);
                                    PillarItems[i].SetToggle(TerrazzaControllerScript, "LeftRightPillar", 1, terrazza.terrazzaPillars.pillarSets[1].useLeftRight.selected, terrazza.terrazzaPillars.pillarSets[1].leftRightKey, null, false);
                                } else {
                                    PillarItems[i].gameObject.SetActive(false);
                                }
                            } else {
                                PillarItems[i].gameObject.SetActive(false);
                            }
                            break;
                        case 6:
                            PillarItems[i].gameObject.SetActive(true);
                            // Opens the pillar settings through EnablePillarSettings, with
                            // PillarSettingsSprite as its icon.
                            PillarItems[i].SetVoidButton(TerrazzaControllerScript.EnablePillarSettings, PillarSettingsSprite, null, "pillarSettings", "open", null);
                            break;
                        default:
                            break;
                    }
                } else {
                    PillarItems[i].gameObject.SetActive(false);
                }
            }
        }
        // A null roofFrames hides section 2; an empty array keeps the section visible but with
        // every item hidden.
        if (terrazza.roofFrames == null) {
            Headers[2].gameObject.SetActive(false);
            Contents[2].gameObject.SetActive(false);
            newAvailables[2] = false;
        } else {
            Headers[2].gameObject.SetActive(true);
            Contents[2].gameObject.SetActive(true);
            newAvailables[2] = true;
            for (int i = 0; i < RoofframeItems.Length; i++) {
                // The clamp is removed for every item slot, including slots beyond the terrazza's
                // frame count.
                bool clamp = IsClamped(ProjectController.Instance.roofFramesClamped, i);
                // Frames beyond RoofframeItems.Length get no item; item slots beyond the frame
                // count are hidden.
                if (i < terrazza.roofFrames.Length) {
                    RoofframeItems[i].gameObject.SetActive(true);
                    RoofframeItems[i].SetInt(TerrazzaControllerScript, "SetRoofFrames", new System.Object[] { i }, false, clamp, terrazza.roofFrames[i].key, null, terrazza.roofFrames[i].vector.z.ToString());
                } else {
                    RoofframeItems[i].gameObject.SetActive(false);
                }
            }
        }
        //Color
        newAvailables[3] = true;

        // The colour section is always offered and shows the terrazza's current colour.
        ColorItem.SetColorButton(0, terrazza.color, "color", null);

        // Section 4 and all its items are switched off on every call; nothing in Set turns them
        // back on.
        Headers[4].gameObject.SetActive(false);
        Contents[4].gameObject.SetActive(false);
        newAvailables[4] = false;
        for (int i = 0; i < ExtensionItems.Length; i++) {
            ExtensionItems[i].gameObject.SetActive(false);
        }
        // The model section appears only when there is more than one model to choose from.
        if (terrazza.model.types.Length > 1) {
            Headers[5].gameObject.SetActive(true);
            Contents[5].gameObject.SetActive(true);
            newAvailables[5] = true;
            // All overhang slots are hidden first so that switching away from model 1 leaves none
            // visible.
            for (int i = 1; i < ProductModelItems.Length; i++) {
                ProductModelItems[i].gameObject.SetActive(false);
            }
            ProductModelItems[0].SetDropdown(TerrazzaControllerScript.Model, terrazza.model.types, terrazza.model.index, "productModel", null);
            // Only model index 1 shows roof overhangs, one item per overhang at slot i+1;
            // ProductModelItems must then have more entries than roofOverhangs.
            if (terrazza.model.index == 1) {
                for (int i = 0; i < terrazza.model.roofOverhangs.Length; i++) {
                    ProductModelItems[i + 1].gameObject.SetActive(true);
                    // Read and removed inline, with the same effect as IsClamped on
                    // roofOverhangsClamped.
                    bool clamp = ProjectController.Instance.roofOverhangsClamped.Contains(i);
                    if (clamp) {
                        ProjectController.Instance.roofOverhangsClamped.Remove(i);
                    }
                    ProductModelItems[i + 1].SetInt(TerrazzaControllerScript, "RoofOverhangs", new System.Object[] { i }, false, clamp, terrazza.model.roofOverhangs[i].key, mm, terrazza.model.roofOverhangs[i].vector.z.ToString());
                }
            }
        } else {
            Headers[5].gameObject.SetActive(false);
            Contents[5].gameObject.SetActive(false);
            newAvailables[5] = false;
        }
        //Addition
        newAvailables[8] = true;
        // Receives only the heating back-count items; those are the only add-ons chained for
        // navigation.
        List<InspectorItem> addOnSelectors = new List<InspectorItem>();
        // Every add-on item starts hidden, which is why most cases below only ever activate and
        // need no else branch.
        for (int i = 0; i < AddOnItems.Length; i++) {
            AddOnItems[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < AddOnItems.Length; i++) {
            switch (i) {
                case 0:
                    // Slot 0 carries the bearings toggle; when it is selected, the offsets in
                    // slots 32-34 can appear.
                    if (terrazza.addOns.bearings.available) {
                        AddOnItems[i].gameObject.SetActive(true);
                        AddOnItems[i].SetToggle(TerrazzaControllerScript.Bearings, terrazza.addOns.bearings.selected, "twa", null, false);
                    } else {
                        AddOnItems[i].gameObject.SetActive(false);
                    }
                    break;
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                    // Each LED system j owns two slots: 1+2j for its show toggle and 2+2j for its
                    // on/off switch, so cases 1-8 cover systems 0 to 3.
                    if (terrazza.addOns.ledSystems != null) {
                        for (int j = 0; j < terrazza.addOns.ledSystems.Length; j++) {
                            if (terrazza.addOns.ledSystems[j].available) {
                                // The inner loop scans all systems for every slot and acts only on
                                // the j that maps to i; for example slot 3 is system 1's toggle
                                // and slot 4 its switch.
                                if (1 + j * 2 == i) {
                                    AddOnItems[i].gameObject.SetActive(true);
                                    AddOnItems[i].SetToggle(TerrazzaControllerScript, "ShowLeds", j, terrazza.addOns.ledSystems[j].selected, terrazza.addOns.ledSystems[j].key, null, false);
                                } else if (2 + j * 2 == i) {
                                    // The on/off switch appears only after its system is selected,
                                    // and always uses the shared "switchLED" key.
                                    if (terrazza.addOns.ledSystems[j].selected) {
                                        AddOnItems[i].gameObject.SetActive(true);
                                        AddOnItems[i].SetToggle(TerrazzaControllerScript, "SwitchLeds", j, terrazza.addOns.ledSystems[j].isOn, "switchLED", null, false);
                                    }
                                }
                            }
                        }
                    }
                    break;
                case 9:
                    // Slot 9 is the LED design toggle; slot 10, its on/off switch, checks only
                    // that the design is selected.
                    if (terrazza.addOns.ledDesign != null && terrazza.addOns.ledDesign.available) {
                        AddOnItems[i].gameObject.SetActive(true);
                        AddOnItems[i].SetToggle(TerrazzaControllerScript.ShowLedDesign, terrazza.addOns.ledDesign.selected, terrazza.addOns.ledDesign.key, null, false);
                    }
                    break;
                case 10:
                    if (terrazza.addOns.ledDesign != null && terrazza.addOns.ledDesign.selected) {
                        AddOnItems[i].gameObject.SetActive(true);
                        AddOnItems[i].SetToggle(TerrazzaControllerScript.SwitchLedDesign, terrazza.addOns.ledDesign.isOn, "switchLED", null, false);
                    }
                    break;
                case 11: {
                    if (terrazza.addOns.heating != null) {
                        AddOnItems[i].gameObject.SetActive(true);
                        // One option per allowed heating type, named through tempuraTypes for the
                        // current language.
                        string[] options = new string[terrazza.addOns.heating.allowedTypes.Length];
                        int actualIndex = 0;
                        for (int j = 0; j < terrazza.addOns.heating.allowedTypes.Length; j++) {
                            options[j] = TerrazzaController.Instance.tempuraTypes[LanguageController.Instance.actualLng][terrazza.addOns.heating.allowedTypes[j]];
                            if (terrazza.addOns.heating.type == terrazza.addOns.heating.allowedTypes[j]) {
                                // Finds the position of the current type within allowedTypes; with
                                // allowed {0, 2, 3} and type 2 this gives 1, and a type not in the
                                // list leaves 0.
                                actualIndex = j;
                            }
                        }
                        AddOnItems[i].SetDropdown(TerrazzaControllerScript.SelectHeating, options, actualIndex, "heatingSystem", null);
                    }
                    break;
                }
                case 12:
                case 13:
                case 14:
                    if (terrazza.addOns.heating != null) {
                        // Removed for index i-12 whenever heating exists, even when type is 0 and
                        // no item is shown.
                        bool clamp = IsClamped(ProjectController.Instance.heatingsBackClamped, i - 12);
                        if (terrazza.addOns.heating.type > 0) {
                            // The slot matches backCounts entry i-12, so slot 14 needs at least
                            // three back counts.
                            for (int j = 0; j < terrazza.addOns.heating.backCounts.Length; j++) {
                                if (j + 12 == i) {
                                    AddOnItems[i].gameObject.SetActive(true);
                                    AddOnItems[i].SetInt(TerrazzaControllerScript, "HeatingsCountBack", new System.Object[] { j }, false, clamp, terrazza.addOns.heating.backCounts[j].key, null, terrazza.addOns.heating.backCounts[j].vector.z.ToString());
                                    addOnSelectors.Add(AddOnItems[i]);
                                }
                            }
                        }
                    }
                    break;
                case 18:
                    if (terrazza.addOns.volant != null && terrazza.addOns.volant.available) {
                        AddOnItems[i].gameObject.SetActive(true);
                        // The button shows the sprite and key for the current volant type, and
                        // opens VolantController's menu.
                        AddOnItems[i].SetVoidButton(VolantController.Instance.ShowMenu, VolantController.Instance.VolantSprites[terrazza.addOns.volant.type], null, "volantType", VolantController.Instance.volantKeys[terrazza.addOns.volant.type], null);
                    }
                    break;
                case 19:
                    // Fabric, extension height and preview slider apply only to volant type 5.
                    if (terrazza.addOns.volant != null && terrazza.addOns.volant.available && terrazza.addOns.volant.type == 5) {
                        AddOnItems[i].gameObject.SetActive(true);
                        AddOnItems[i].SetFabricButton(1, -1, terrazza.addOns.volant.fabric, ProjectController.Instance.PlusFrontMaterials[0].mainTexture, "fabricTexture", null);
                    }
                    break;
                case 20: {
                    if (terrazza.addOns.volant != null && terrazza.addOns.volant.available && terrazza.addOns.volant.type == 5) {
                        AddOnItems[i].gameObject.SetActive(true);
                        string[] options = new string[terrazza.addOns.volant.possibleExt.Length];
                        for (int j = 0; j < options.Length; j++) {
                            // possibleExt values are in millimetres; multiplying by 0.001 gives
                            // metres, so 2500 becomes "2.5m".
                            options[j] = (terrazza.addOns.volant.possibleExt[j] * 0.001f).ToString() + "m";
                        }
                        // The selected entry is volant.ext, an index into the same possibleExt
                        // list.
                        AddOnItems[i].SetDropdown(VolantController.Instance.SwitchExtend, options, terrazza.addOns.volant.ext, "volantHeight", null);
                    }
                    break;
                }
                case 21:
                    if (terrazza.addOns.volant != null && terrazza.addOns.volant.available && terrazza.addOns.volant.type == 5) {
                        AddOnItems[i].gameObject.SetActive(true);
                        // Passes the extension chosen by ext and the current inOut value to
                        // VolantController's "IndexInOut" member.
                        AddOnItems[i].SetSlider(VolantController.Instance, "IndexInOut", terrazza.addOns.volant.possibleExt[terrazza.addOns.volant.ext], terrazza.addOns.volant.inOut, 0, "previewState", null, 0);
                    }
                    break;
                case 22:
                    // Fabric bars apply only to category 3; entry 0 is the top bar and entry 1 the
                    // bottom bar.
                    if (terrazza.cat == 3) {
                        if (terrazza.addOns.fabricBars[0].available) {
                            AddOnItems[i].gameObject.SetActive(true);
                            AddOnItems[i].SetToggle(TerrazzaControllerScript.actualTerrazzas.SetFabricBarTop, terrazza.addOns.fabricBars[0].selected, "distanceBarTop", null, false);
                        } else {
                            AddOnItems[i].gameObject.SetActive(false);
                        }
                    } else {
                        AddOnItems[i].gameObject.SetActive(false);
                    }
                    break;
                case 23:
                    if (terrazza.cat == 3) {
                        if (terrazza.addOns.fabricBars[1].available) {
                            AddOnItems[i].gameObject.SetActive(true);
                            AddOnItems[i].SetToggle(TerrazzaControllerScript.actualTerrazzas.SetFabricBarLow, terrazza.addOns.fabricBars[1].selected, "distanceBarBottom", null, false);
                        } else {
                            AddOnItems[i].gameObject.SetActive(false);
                        }
                    } else {
                        AddOnItems[i].gameObject.SetActive(false);
                    }
                    break;
                case 24:
                    // The roof vent button appears whenever roofVents is non-null, without an
                    // availability check.
                    if (terrazza.addOns.roofVents != null) {
                        AddOnItems[i].gameObject.SetActive(true);
                        AddOnItems[i].SetVoidButton(TerrazzaControllerScript.ShowRoofVentIcons, AddSprite, null, "useDL", null, null);
                    }
                    break;
                case 25:
                    if (terrazza.addOns.ledStripe != null && terrazza.addOns.ledStripe.roofAvailable) {
                        AddOnItems[i].gameObject.SetActive(true);
                        AddOnItems[i].SetToggle(TerrazzaControllerScript.LedStripeRoof, terrazza.addOns.ledStripe.roofSelected, "ledStripColor", null, false);
                    }
                    break;
                case 26:
                    // The pillar LED dropdown needs more than one possible type and uses
                    // pillarLEDOptions for the current language.
                    if (terrazza.addOns.ledStripe != null && terrazza.addOns.ledStripe.possibleTypes.Length > 1) {
                        AddOnItems[i].gameObject.SetActive(true);
                        AddOnItems[i].SetDropdown(TerrazzaControllerScript.LedStripePillars, TerrazzaController.Instance.pillarLEDOptions[LanguageController.Instance.actualLng], terrazza.addOns.ledStripe.type, "ledPostType", null);
                    }
                    break;
                case 27:
                    // The colour slider appears if either the roof stripe is selected or the
                    // pillar stripe type is above 0.
                    if (terrazza.addOns.ledStripe != null && (terrazza.addOns.ledStripe.roofSelected || terrazza.addOns.ledStripe.type > 0)) {
                        AddOnItems[i].gameObject.SetActive(true);
                        AddOnItems[i].SetColorSlider(TerrazzaControllerScript.LedColor, terrazza.addOns.ledStripe.colorValue, "chooseColor");
                    }
                    break;
                case 28:
                    if (terrazza.addOns.decor != null) {
                        AddOnItems[i].gameObject.SetActive(true);
                        // The decor button shows the sprite and key of the current material and
                        // opens the decor menu.
                        AddOnItems[i].SetVoidButton(ColorFabricController.Instance.CreateDecorMenu, ColorFabricController.Instance.DecorSprites[terrazza.addOns.decor.mat], null, "decorSelect", ColorFabricController.Instance.decorKeys[terrazza.addOns.decor.mat], null);
                    }
                    break;
                case 29:
                    // Slots 29-31 (side, roof and pillar decor toggles) need a material index
                    // above 0.
                    if (terrazza.addOns.decor != null && terrazza.addOns.decor.mat > 0) {
                        AddOnItems[i].gameObject.SetActive(true);
                        AddOnItems[i].SetToggle(TerrazzaController.Instance.DecorSides, terrazza.addOns.decor.decorSide.selected, "outerSupports", null, false);
                    }
                    break;
                case 30:
                    if (terrazza.addOns.decor != null && terrazza.addOns.decor.mat > 0) {
                        AddOnItems[i].gameObject.SetActive(true);
                        AddOnItems[i].SetToggle(TerrazzaController.Instance.DecorRoof, terrazza.addOns.decor.decorRoof.selected, "centreSupports", null, false);
                    }
                    break;
                case 31:
                    if (terrazza.addOns.decor != null && terrazza.addOns.decor.mat > 0) {
                        AddOnItems[i].gameObject.SetActive(true);
                        AddOnItems[i].SetToggle(TerrazzaController.Instance.DecorPillars, terrazza.addOns.decor.decorPillar.selected, "outerPosts", null, false);
                    }
                    break;
                case 32:
                case 33:
                case 34: {
                    // Slots 32-34 map to bearing centre j = i-32 and need bearings selected, a
                    // width at index j, and centers[j] set.
                    if (terrazza.addOns.bearings.selected) {
                        int j = i - 32;
                        if (terrazza.widths.Length > j && terrazza.addOns.bearings.centers[j]) {
                            // Unlike most slots, this clamp is removed only when the offset item
                            // is actually shown.
                            bool clamp = IsClamped(ProjectController.Instance.bearingsClamped, j);
                            AddOnItems[i].gameObject.SetActive(true);
                            AddOnItems[i].SetInt(TerrazzaControllerScript, "BearingsOffset", new System.Object[] { j }, false, clamp, terrazza.addOns.bearings.centerOffsets[j].key, null, terrazza.addOns.bearings.centerOffsets[j].vector.z.ToString());
                        }
                    }
                    break;
                }
                case 35: {
                    // The back heating height needs a heating type above 0 and uses index 0 of
                    // backHeatingsClamped.
                    if (terrazza.addOns.heating != null && terrazza.addOns.heating.type > 0) {
                        bool clamp = IsClamped(ProjectController.Instance.backHeatingsClamped, 0);
                        AddOnItems[i].gameObject.SetActive(true);
                        AddOnItems[i].SetInt(TerrazzaControllerScript.BackHeatingHeight, false, clamp, "montageWallHeightKey", null, terrazza.addOns.heating.backHeight.vector.z.ToString());
                    }
                    break;
                }
                case 36:
                    // Housing is offered only on category 3 and only for the terrazza whose index
                    // is 0.
                    if (terrazza.cat == 3 && terrazza.index == 0) {
                        if (terrazza.addOns.housing.available) {
                            AddOnItems[i].gameObject.SetActive(true);
                            AddOnItems[i].SetToggle(TerrazzaController.Instance.ShowHousing, terrazza.addOns.housing.selected, "xRoof", null, false);
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        // Links the visible heating back-count items into their own navigation cycle.
        SetNextSelectors(addOnSelectors);

        // A null walls array hides section 9; otherwise one height item per wall is shown and
        // chained.
        if (terrazza.walls == null) {
            Headers[9].gameObject.SetActive(false);
            Contents[9].gameObject.SetActive(false);
            newAvailables[9] = false;
        } else {
            Headers[9].gameObject.SetActive(true);
            Contents[9].gameObject.SetActive(true);
            newAvailables[9] = true;
            List<InspectorItem> currentSelectors = new List<InspectorItem>();
            for (int i = 0; i < WallItems.Length; i++) {
                WallItems[i].gameObject.SetActive(false);
            }
            // WallItems must have at least as many entries as walls, because each wall indexes its
            // slot directly.
            for (int i = 0; i < terrazza.walls.Length; i++) {
                WallItems[i].gameObject.SetActive(true);
                currentSelectors.Add(WallItems[i]);
                bool clamp = IsClamped(ProjectController.Instance.wallsClamped, i);
                WallItems[i].SetInt(TerrazzaControllerScript, "WallHeights", new System.Object[] { i }, false, clamp, terrazza.walls[i].key, mm, terrazza.walls[i].vector.z.ToString());
            }
            SetNextSelectors(currentSelectors);
        }
        // Category 3 gets the roof section with a fabric button and a slider from the first roof
        // inOut entry.
        if (terrazza.cat == 3) {
            Headers[6].gameObject.SetActive(true);
            Contents[6].gameObject.SetActive(true);
            newAvailables[6] = true;
            for (int i = 0; i < RoofItems.Length; i++) {
                switch (i) {
                    case 0:
                        RoofItems[i].gameObject.SetActive(true);
                        RoofItems[i].SetFabricButton(0, -1, terrazza.shadowing.roof.fabric, ProjectController.Instance.FabricMaterials[0].mainTexture, "fabricTexture", null);
                        break;
                    case 1:
                        RoofItems[i].gameObject.SetActive(true);
                        // Passes vector.y and vector.z of the first inOut entry, with 0 as the
                        // final argument.
                        RoofItems[i].SetSlider(ShadowingController.Instance, "RoofsInOut", terrazza.shadowing.roof.inOuts[0].vector.y, terrazza.shadowing.roof.inOuts[0].vector.z, 0, terrazza.shadowing.roof.inOuts[0].key, null, 0);
                        break;
                    default:
                        break;
                }
            }
        } else {
            Headers[6].gameObject.SetActive(false);
            Contents[6].gameObject.SetActive(false);
            newAvailables[6] = false;
        }
        // Category 4 gets the PergoTex section.
        if (terrazza.cat == 4) {
            Headers[7].gameObject.SetActive(true);
            Contents[7].gameObject.SetActive(true);
            newAvailables[7] = true;
            for (int i = 0; i < PergoTexItems.Length; i++) {
                switch (i) {
                    case 0:
                        PergoTexItems[i].gameObject.SetActive(true);
                        PergoTexItems[i].SetFabricButton(0, -1, terrazza.shadowing.roof.fabric, ProjectController.Instance.FabricMaterials[0].mainTexture, "fabricTexture", null);
                        break;
                    case 1:
                        PergoTexItems[i].gameObject.SetActive(true);
                        PergoTexItems[i].SetToggle(TerrazzaController.Instance.ExtraColor, terrazza.shadowing.roof.extraColor.selected, "shadowingBarColor", null, false);
                        break;
                    case 2:
                        // The bar colour button appears only when the extra colour toggle in slot
                        // 1 is on.
                        if (terrazza.shadowing.roof.extraColor.selected) {
                            PergoTexItems[i].gameObject.SetActive(true);
                            PergoTexItems[i].SetColorButton(2, terrazza.shadowing.roof.color, "useShadowingBarColor", null);
                        } else {
                            PergoTexItems[i].gameObject.SetActive(false);
                        }
                        break;
                    // Slots 3-5 are always hidden in this section.
                    case 3:
                        PergoTexItems[i].gameObject.SetActive(false);
                        break;
                    case 4:
                        PergoTexItems[i].gameObject.SetActive(false);
                        break;
                    case 5:
                        PergoTexItems[i].gameObject.SetActive(false);
                        break;
                    case 6:
                        PergoTexItems[i].gameObject.SetActive(true);
                        // Same slider as the roof section, except that the final argument is
                        // vector.x instead of 0.
                        PergoTexItems[i].SetSlider(ShadowingController.Instance, "RoofsInOut", terrazza.shadowing.roof.inOuts[0].vector.y, terrazza.shadowing.roof.inOuts[0].vector.z, 0, terrazza.shadowing.roof.inOuts[0].key, null, terrazza.shadowing.roof.inOuts[0].vector.x);
                        break;
                    default:
                        break;
                }
            }
        } else {
            Headers[7].gameObject.SetActive(false);
            Contents[7].gameObject.SetActive(false);
            newAvailables[7] = false;
        }
        // The switcher gets the full availability list before Switch is called, and texts are
        // refreshed after the items are set.
        InspectorSwitcherScript.SetAvailables(newAvailables);
        InspectorSwitcherScript.Switch();
        LanguageController.Instance.Refresh();
    }

    /// <summary>
    /// Makes a cycle: the first argument of SelectNext is the following item and the second the
    /// preceding one. With A, B, C, A gets (B, C), B gets (C, A) and C gets (A, B). Lists with zero
    /// or one item get no links.
    /// </summary>
    private void SetNextSelectors(List<InspectorItem> inspectorItems) {
        if (inspectorItems.Count > 1) {
            for (int i = 0; i < inspectorItems.Count; i++) {
                if (i == 0) {
                    inspectorItems[i].SelectNext(inspectorItems[i + 1], inspectorItems[inspectorItems.Count - 1]);
                } else if (i == inspectorItems.Count - 1) {
                    inspectorItems[i].SelectNext(inspectorItems[0], inspectorItems[i - 1]);
                } else {
                    inspectorItems[i].SelectNext(inspectorItems[i + 1], inspectorItems[i - 1]);
                }
            }
        }
    }
    /// <summary>
    /// Reports whether index is flagged and removes that flag, so each clamp shows once;
    /// List.Remove drops only the first match, so a duplicated index stays flagged for the next
    /// call.
    /// </summary>
    private bool IsClamped(List<int> clampedList, int index) {
        if (clampedList.Contains(index)) {
            clampedList.Remove(index);
            return true;
        }
        return false;
    }
}
