/*
 * Builds and updates a configurable roof structure from a Terrazza data object by sizing, moving,
 * coloring and toggling scene parts assigned in the inspector. The first call to Setup must pass
 * initialSetup as true, because only that call caches the transform used for recentering and wires
 * parts, materials, pillars and controllers. Each call then loops over the systems: it derives
 * placement, pitch, extend and heights, applies them to parts, pillars, lights, heatings, shading
 * add-ons and dimensions, and writes derived limits back into the Terrazza. Steps after the loop
 * join a single front, place vertical shading, switch specials, handle cat 3 and cat 4 extras, and
 * pass the results to ube. When CheckPergola changes the data, Setup calls itself again and
 * returns. The public setters change the project's Terrazza and ask ProjectController to refresh,
 * which leads back into Setup.
 */
using Newtonsoft.Json.Linq;
using System;
using UnityEngine;

/// <summary>
/// Every Terrazza array that is read per system (widths, bldgWalls, depths when more than one,
/// pillar sets, shading tops and subs) is indexed by the same index as Systems, so it needs at
/// least as many entries as Systems has.
/// </summary>
public class Terrazzas : MonoBehaviour
{
    // Serialized Fields in order of appearance in the inspector
    public TerrazzaSystem[] Systems;

    [Space(20)]
    public bool singleBack;

    /// <summary>
    /// When set, the per-system pillar pass is skipped, per-system dimensions get a width of zero,
    /// and after the loop PillarSystems[0] and Dimensions span the summed width of all systems. The
    /// flag is also passed to each roof's Set.
    /// </summary>
    public bool singleFront;

    [Space(20)]
    public PillarSystem[] PillarSystems;

    /// <summary>
    /// Its extender materials are assigned during the initial setup only when it is present, but
    /// the vertical shading pass and SetCombi read its members without that check.
    /// </summary>
    public VerticalShadow VerticalShadowSystem;

    /// <summary>
    /// Gets the overall width, the pillar offsets and both height arrays as the last step of Setup,
    /// and only when it is assigned.
    /// </summary>
    public TerrazzaUBE ube;

    /// <summary>
    /// Used only in the singleFront branch, where each entry gets the overall width and zero for
    /// depth and heights.
    /// </summary>
    public Dimensioning[] Dimensions;

    [Space(20)]
    public FormObject[] Standards;

    /// <summary>
    /// Paired by index with Standards: SwitchSpecials turns Specials[i] on and Standards[i] off for
    /// each true flag, and the reverse for each false flag.
    /// </summary>
    public FormObject[] Specials;

    public Extender[] TopExtenders;

    public Extender[] SubExtenders;

    [Space(20)]
    [Header("LED Stripes")]
    public Light[] AreaLights;

    /// <summary>
    /// Toggled only in the cat 2 branch: these follow ledStripe.roofSelected and StripeRoofOffs
    /// follow its negation, so exactly one of the two sets shows.
    /// </summary>
    public GameObject[] StripeRoofOns;

    public GameObject[] StripeRoofOffs;

    [Space(20)]
    [Header("PlazaViva")]
    public Transform[] DepthPillars;

    /// <summary>
    /// SetFabricBars shows or hides these with the first flag and FabricBarLow with the second.
    /// MoveFabricBars moves both sets along local x.
    /// </summary>
    public Transform[] FabricBarTop;

    public Transform[] FabricBarLow;

    /// <summary>
    /// SetCombi hides the objects of every entry and then shows only the entry indexed by
    /// pvCombi.combi.
    /// </summary>
    public PVSystem[] PVSystems;

    /// <summary>
    /// Becomes the only entry of VolantController.PlusSetters during the initial setup when cat is
    /// 3 and index is 0.
    /// </summary>
    public VolantPlusSetter PVVolant;

    /// <summary>
    /// Shown or hidden by addOns.housing.selected, only when cat is 3 and index is 0.
    /// </summary>
    public GameObject[] Housing;

    /// <summary>
    /// RoofTiling writes the texture scale on its sharedMaterial, so every renderer that uses that
    /// material shows the new scale.
    /// </summary>
    public Renderer FabricRemderer;

    [Space(20)]
    [Header("PergoTex")]
    public CabrioRoof PergoTexRoof;

    // Non Serialized Fields
    [HideInInspector]
    public int[] heights;

    /// <summary>
    /// Cached only when initialSetup is true and used for recentering after every call, so a first
    /// call with initialSetup false leaves it unassigned.
    /// </summary>
    private Transform thisTransform;

    /// <summary>
    /// Equal to Systems.Length; it sets the size of every per-system array that Setup builds.
    /// </summary>
    private int systemsCount;

    /// <summary>
    /// With more than one depth this is the largest depth, without walls. With one depth it stays
    /// zero until the first loop pass, which sets it to that depth plus the largest building wall.
    /// </summary>
    private int overallDepth;

    /// <summary>
    /// The sum of the per-system extend values computed before overhang or pergola additions.
    /// </summary>
    private int overallExtend;

    /// <summary>
    /// The sum of all system widths, recomputed after the loop. The single front pillars, the front
    /// vertical and ube use it.
    /// </summary>
    private int overallWidth;

    /// <summary>
    /// The sloped roof length of the current system. It grows by the roof overhang and by the
    /// pergola extend. Its value from the last system moves the fabric bars.
    /// </summary>
    private int extend;
    /// <summary>
    /// The sloped roof length before any overhang or pergola additions. Parts with the RoofExtend
    /// direction, the subbers and the design LEDs use it.
    /// </summary>
    private int roofExtend;
    /// <summary>
    /// The roofFrames entry for the current system, or 1 when there are no roof frames. It sets the
    /// count of inner roof bars.
    /// </summary>
    private int roofCount; 

    // For innerRoofBar correction of UBEs, if applicable
    private int[][] roofBarOffsets;

    /// <summary>
    /// Filled as an out value by GetOffsets, only for systems whose cat is below 3.
    /// </summary>
    [HideInInspector]
    public int[] roofInnerBarCounts;

    // For lying plates for Plaza Viva PillarSystem standards
    [HideInInspector]
    public float[][] pillarOffsets;

    /// <summary>
    /// Added to each system's x offset when bearings are selected, and to the single front pillar
    /// depth.
    /// </summary>
    private readonly int bearingOffset = 100;
    /// <summary>
    /// Subtracted from the base extend in transform units for cat 3 index 0. CheckPergola adds it
    /// as (int)(0.1285 * 1000), which is 128 because the cast truncates 128.5.
    /// </summary>
    private readonly float pvRotationOffset = 0.1285f;
    /// <summary>
    /// Front height used for cat 2: height plus this value, so a height of 2500 gives a front
    /// height of 2405. Setup also writes that value back to the project.
    /// </summary>
    private readonly int pureFrontOffset = -95;
    /// <summary>
    /// Upper limit for the subber extend: a computed value of 5400 becomes 5000 before it is stored
    /// in the sub's extend and inOut.
    /// </summary>
    private readonly int maxSubExtend = 5000;
    /// <summary>
    /// Upper limit for the topper extend, applied before inOut.y is set: an extend of 4500 plus a
    /// top extend of 2000 becomes 6000.
    /// </summary>
    private readonly int maxTopExtend = 6000;

    /// <summary>
    /// Rebuilds the whole structure from terrazza. It resets the running totals, loops over the
    /// systems to place and size them, then runs the passes that span all systems. It writes
    /// derived limits and counts into terrazza and into ProjectController's actual project. It may
    /// restart itself with initialSetup false and return early when the pergola stretch check
    /// changes depths or the roof extend.
    /// </summary>
    public void Setup(Terrazza terrazza, bool initialSetup)
    {
        // The totals are reset because Setup runs again on every refresh and on pergola retries,
        // while the fields keep their old values between calls.
        overallDepth = 0;
        overallExtend = 0;
        roofExtend = 0;
        extend = 0;
        // The per-system arrays below are recreated each call, so readers of heights,
        // pillarOffsets or roofInnerBarCounts see only this call's results.
        systemsCount = Systems.Length;
        heights = new int[systemsCount];
        int[] innerHeights = new int[systemsCount];
        // Stays zero for each system when there is only one depth, so the front height additions
        // further down add nothing in that case.
        float[] innerFrontHeights = new float[systemsCount];

        // Placement and offsets
        if (initialSetup)
        {
            // Caching here ties recentering to the initial setup. Later calls reuse this
            // reference.
            thisTransform = transform;

            for (int i = 0; i < systemsCount; i++)
            {
                if (Systems[i].roofBarAdder != null)
                {
                    // Adds roof bars once, only on the initial setup. Later refreshes only
                    // reposition them through distributedRoofBars.
                    Systems[i].roofBarAdder.Add();
                }

                for (int j = 0; j < Systems[i].parts.Length; j++)
                {
                    // Stores each part's base scale before any Set call, so the later size-based
                    // Set calls start from the untouched scale.
                    Systems[i].parts[j].StoreBaseScale();
                    if (Systems[i].roof != null)
                    {
                        Systems[i].roof.AddToggleBehavior(TerrazzaController.Instance, i);
                    }
                }

                if (Systems[i].walls != null)
                {
                    // Walls learn the system count and their own index once. Each refresh later
                    // only passes the wall data through Set.
                    Systems[i].walls.Init(systemsCount, i);
                }

                // This block sits inside the per-system loop, so the same materials are applied
                // once for each system. For cat 0 every one-extender front gets
                // VerticalMaterials[2]. Otherwise left gets 0, right gets 1 and front j gets j +
                // 2, so VerticalMaterials needs twoExtenderFronts.Length + 2 entries.
                if(VerticalShadowSystem != null)
                {
                    // Pergola rib orientation
                    if (terrazza.cat == 0)
                    {
                        if (VerticalShadowSystem.oneExtenderFronts != null)
                        {
                            for (int j = 0; j < VerticalShadowSystem.oneExtenderFronts.Length; j++)
                            {
                                VerticalShadowSystem.oneExtenderFronts[j].SetMaterial(ProjectController.Instance.VerticalMaterials[2]);
                            }
                        }
                    }
                    else
                    {
                        if (VerticalShadowSystem.twoExtenderLeft != null)
                        {
                            VerticalShadowSystem.twoExtenderLeft.SetMaterial(ProjectController.Instance.VerticalMaterials[0]);
                        }
                        if (VerticalShadowSystem.twoExtenderRight != null)
                        {
                            VerticalShadowSystem.twoExtenderRight.SetMaterial(ProjectController.Instance.VerticalMaterials[1]);
                        }
                        if (VerticalShadowSystem.twoExtenderFronts != null)
                        {
                            for (int j = 0; j < VerticalShadowSystem.twoExtenderFronts.Length; j++)
                            {
                                VerticalShadowSystem.twoExtenderFronts[j].SetMaterial(ProjectController.Instance.VerticalMaterials[j + 2]);
                            }
                        }
                    }
                }

                if (Systems[i].Toppers != null)
                {
                    for (int j = 0; j < Systems[i].Toppers.Length; j++)
                    {
                        // Each system's toppers share the top material with the same index, so
                        // TopMaterials needs one entry per system. SubMaterials below works the
                        // same way.
                        Systems[i].Toppers[j].Init(ProjectController.Instance.TopMaterials[i]);
                    }
                }

                if (Systems[i].Subbers != null)
                {
                    for (int j = 0; j < Systems[i].Subbers.Length; j++)
                    {
                        Systems[i].Subbers[j].Init(ProjectController.Instance.SubMaterials[i]);
                    }
                }
            }

            // Pillars always have to be afterwards
            for (int i = 0; i < PillarSystems.Length; i++)
            {
                // Each pillar system gets the category and its own index.
                PillarSystems[i].Init(terrazza.cat, i);
            }

            // Only cat 3 with index 0 registers the volant plus setter, and this replaces any
            // earlier PlusSetters array.
            if (terrazza.cat == 3 && terrazza.index == 0)
            {
                VolantController.Instance.Set();
                VolantController.Instance.PlusSetters = new VolantPlusSetter[] { PVVolant };
            }

            if (terrazza.cat == 4)
            {
                // For cat 4 the extra metal material takes the color of the roof shading.
                ProjectController.Instance.MetalExtraMaterial.color = ColorFabricController.Instance.GetColor(terrazza.shadowing.roof.color);
            }
            
            // The metal color is set first, then the decor materials are reset before the
            // project's decor colors load, so the reset cannot overwrite the loaded colors.
            ProjectController.Instance.MetalMaterial.color = ColorFabricController.Instance.GetColor(terrazza.color);
            ColorFabricController.Instance.ResetDecorMaterials();
            ColorFabricController.Instance.LoadOnProjectStart(terrazza);

            ShadowingController.Instance.ResetVerticals();
        }

        // Reused for every system. x and z are assigned again on each pass and y stays zero, so
        // the bearing offset added below does not pile up across systems.
        Vector3 offsets = Vector3.zero;
        // Running sum of the widths. Each system starts at the sum of the widths before it, and
        // the final sum recenters the whole structure.
        float overallLeft = 0;
        float pitch = 0;

        // With depths of 3000 and 3500 this makes overallDepth 3500, and every system's slope is
        // computed from that common depth.
        if(terrazza.depths.Length > 1)
        {
            for (int i = 0; i < terrazza.depths.Length; i++)
            {
                overallDepth = Mathf.Max(overallDepth, terrazza.depths[i].vector.z);
            }
        }

        // Get offset-arrays since roof structure now is dependent on mesh vertices
        roofBarOffsets = new int[systemsCount][];
        // Entries stay null for systems that PillarSystems.Set does not fill. The singleFront pass
        // fills only index 0.
        pillarOffsets = new float[systemsCount][];
        roofInnerBarCounts = new int[systemsCount];

        // Type dependent changes
        for (int i = 0; i < systemsCount; i++)
        {
            // Girder changes          
            if (terrazza.roofGirder.types.Length > 0)
            {
                // Girder index 0 shows the s objects and 1 shows the l objects. Any other index
                // hides both. Toppers shift by the same index.
                for (int j = 0; j < Systems[i].sObjects.Length; j++)
                {
                    Systems[i].sObjects[j].SetActive(terrazza.roofGirder.index == 0);
                }
                for (int j = 0; j < Systems[i].lObjects.Length; j++)
                {
                    Systems[i].lObjects[j].SetActive(terrazza.roofGirder.index == 1);
                }

                if (Systems[i].Toppers != null)
                {
                    for (int j = 0; j < Systems[i].Toppers.Length; j++)
                    {
                        Systems[i].Toppers[j].MainOffset(terrazza.roofGirder.index);
                    }
                }
            }

            // Side Offsets, for multiple set 
            offsets.x = -terrazza.bldgWalls[i].vector.z;

            // With widths 4000 and 3000, system 0 starts at z 0 and system 1 at z 4000, which is 4
            // after the 0.001 scale below.
            offsets.z = overallLeft;
            overallLeft += terrazza.widths[i].vector.z;

            // Pergola - need for offset, since UBE also affected
            if (terrazza.addOns.bearings.selected)
            {
                // Moves the whole system, including any UBE, along x so that it clears the
                // bearing.
                offsets += Vector3.right * bearingOffset;

                // Systems wider than 5000 get a center bearing. For a width of 7000 the center is
                // 3500 and the allowed offset range is -3500 to 3500. For 12000 the center is 6000
                // and the range is capped at -5000 to 5000. The stored offset is clamped into that
                // range before it moves the bearing.
                if (terrazza.widths[i].vector.z > 5000)
                {
                    int bearingCenterOffset = (int)(terrazza.widths[i].vector.z * 0.5f);
                    terrazza.addOns.bearings.centers[i] = true;
                    int limiter = Mathf.Min(bearingCenterOffset, 5000);
                    terrazza.addOns.bearings.centerOffsets[i].vector.x = -limiter;
                    terrazza.addOns.bearings.centerOffsets[i].vector.y = limiter;
                    terrazza.addOns.bearings.centerOffsets[i].vector.z = Mathf.Clamp(terrazza.addOns.bearings.centerOffsets[i].vector.z, -limiter, limiter);

                    Systems[i].distributedBearing.Set(1, bearingCenterOffset + terrazza.addOns.bearings.centerOffsets[i].vector.z, 0);
                    Systems[i].distributedBearing.Show(true);
                }
                else
                {
                    // Narrower systems clear their center flag, so a bearing left from an earlier,
                    // wider configuration is hidden.
                    terrazza.addOns.bearings.centers[i] = false;
                    Systems[i].distributedBearing.Show(false);
                }
            }

            Systems[i].bearing.gameObject.SetActive(terrazza.addOns.bearings.selected);

            // Integer sizes are scaled by 0.001 into transform units. Position, height and extend
            // math below uses the same scale.
            Systems[i].transform.localPosition = offsets * 0.001f;


            // Get extend, rotation (pitch) of the covering roof etc
            float baseHeightFront = (terrazza.height.vector.z - terrazza.heightFront.vector.z) * 0.001f;
            // The drop from the back height to the front height, less the category's gutter
            // offset, forms the vertical leg of the roof slope.
            baseHeightFront -= TerrazzaController.Instance.frontGutterOffsets[terrazza.cat] * 0.001f;

            float baseExtend = 0;
            // The horizontal leg of the slope is the single depth, or overallDepth for several
            // depths, so every system shares one slope.
            if (terrazza.depths.Length == 1)
            {
                baseExtend = terrazza.depths[0].vector.z;
            }
            else
            {
                baseExtend = overallDepth;
            }
            baseExtend *= 0.001f;

            // PV south correction front
            if (terrazza.cat == 3 && terrazza.index == 0)
            {
                baseExtend -= pvRotationOffset;
            }

            // Example with a gutter offset of 0: height 3000, front 2500 and depth 3000 give legs
            // of 0.5 and 3.0. alpha is atan(6), about 80.54°, so pitch is about 9.46°. Neither leg
            // depends on the system index here, so every system gets the same pitch.
            float baseAlpha = Mathf.Atan(baseExtend / baseHeightFront);
            pitch = 90 - baseAlpha * Mathf.Rad2Deg;

            // With several building walls, the horizontal run grows by this system's wall and the
            // drop is recomputed at the same angle. A wall of 600 turns a run of 3.0 into 3.6 and
            // a drop of 0.5 into 0.6.
            if(terrazza.bldgWalls.Length > 1)
            {
                baseExtend += terrazza.bldgWalls[i].vector.z * 0.001f;
                baseHeightFront = baseExtend / Mathf.Tan(baseAlpha);
            }

            // The gutter offset is added back, so innerHeights holds the full drop in integer
            // units. A drop of 0.5 with a gutter offset of 0 stores 500.
            baseHeightFront += TerrazzaController.Instance.frontGutterOffsets[terrazza.cat] * 0.001f;
            innerHeights[i] = (int)(baseHeightFront * 1000);

            // For cat 2 the extend is the plain depth, without the slope.
            if(terrazza.cat == 2)
            {
                extend = terrazza.depths[i].vector.z; 
            }
            else
            {
                if (terrazza.depths.Length > 1)
                {
                    baseExtend = terrazza.depths[i].vector.z * 0.001f;
                    // The extend is the slope length from the drop and this system's own depth. A
                    // drop of 0.5 and a depth of 3.0 give sqrt(9.25) ≈ 3.0414, stored as 3041.
                    extend = Mathf.RoundToInt(Mathf.Sqrt(baseHeightFront * baseHeightFront + baseExtend * baseExtend) * 1000);

                    // A system shallower than overallDepth ends higher on the shared slope. With
                    // depths 3500 and 3000 and tan(alpha) 6, its front rises by 500 / 6 ≈ 83.3.
                    innerFrontHeights[i] = FrontHeightPlus(overallDepth, terrazza.depths[i].vector.z, baseAlpha);
                }
                else
                {
                    // Here baseExtend still includes the wall addition from the several-walls
                    // case, so the slope runs to the wall.
                    extend = Mathf.RoundToInt(Mathf.Sqrt(baseHeightFront * baseHeightFront + baseExtend * baseExtend) * 1000);
                }
            }

            overallExtend += extend;
            // The extend is captured before overhang or pergola additions, so RoofExtend parts and
            // the subbers keep the bare roof length.
            roofExtend = extend;

            if (terrazza.roofFrames != null)
            {
                roofCount = terrazza.roofFrames[i].vector.z;
            }
            else
            {
                roofCount = 1;
            }
            
            VentInfo[] ventItems = null;
            if (terrazza.addOns.roofVents != null)
            {
                // Each system reads its own entry of roofVents, so roofVents needs one entry per
                // system when it is present.
                ventItems = terrazza.addOns.roofVents[i].vents;
            }

            // Reached only with a single depth, and only on the first pass, because the value then
            // stays nonzero. A depth of 3000 with walls 200 and 400 gives 3400.
            if (overallDepth == 0)
            {
                overallDepth = terrazza.depths[0].vector.z;

                int maxWall = 0;
                if (terrazza.bldgWalls.Length > 1)
                {
                    for (int j = 0; j < terrazza.bldgWalls.Length; j++)
                    {
                        maxWall = Mathf.Max(maxWall, terrazza.bldgWalls[j].vector.z);
                    }
                }

                overallDepth += maxWall;
            }

            // Base roof setter
            if (Systems[i].roof != null)
            {
                // When model index is 1, the overhang is per system if several overhangs exist,
                // otherwise the first one. The roof receives the extend without overhang, and the
                // overhang is added afterwards for the parts and shading below.
                if (terrazza.model.index == 1)
                {
                    int roofOverhang = 0;
                    if (terrazza.model.roofOverhangs.Length > 1)
                    {
                        roofOverhang = terrazza.model.roofOverhangs[i].vector.z;
                    }
                    else
                    {
                        roofOverhang = terrazza.model.roofOverhangs[0].vector.z;
                    }

                    Systems[i].roof.Set(overallDepth, extend, roofOverhang, terrazza.widths[i].vector.z, roofCount, singleFront, ventItems);
                    extend += roofOverhang;
                }
                else
                {
                    Systems[i].roof.Set(overallDepth, extend, 0, terrazza.widths[i].vector.z, roofCount, singleFront, ventItems);
                }
            }

            // Shadowing add-ons
            if (terrazza.shadowing.roof.available)
            {
                // Cat 3 adds the pergola extend to the roof extend after CheckPergola accepts the
                // total.
                if (terrazza.cat == 3)
                {
                    // When the check fails, CheckPergola has already cut depths[0] by 1 and reset
                    // the roof extend to its minimum. The code then rebuilds from scratch without
                    // the initial setup and returns, so nothing after this point runs in the outer
                    // call.
                    if (CheckPergola(terrazza, extend))
                    {
                        // Ensures no negative offset-value of the roofing if total extend is less than given pergola-offset
                        extend += terrazza.shadowing.roof.extend.vector.z;
                    }
                    else
                    {
                        // if modi at overall stretching - retry
                        Setup(terrazza, false);
                        return;
                    }

                    // The maximum of each roof segment's in/out range becomes the extend, and the
                    // current value is clamped to it. A current value of 5000 with an extend of
                    // 4200 becomes 4200.
                    for (int j = 0; j < terrazza.shadowing.roof.segments.vector.z; j++)
                    {
                        terrazza.shadowing.roof.inOuts[j].vector.y = extend;
                        terrazza.shadowing.roof.inOuts[j].vector.z = Mathf.Min(extend, terrazza.shadowing.roof.inOuts[j].vector.z);
                    }
                }

                if (terrazza.cat == 4)
                {
                    if (CheckPergola(terrazza, extend))
                    {
                        // The roof is set with the first system's width whatever the loop index,
                        // and with the overall length that CheckPergola stored.
                        PergoTexRoof.Set(terrazza.shadowing.roof, terrazza.widths[0].vector.z, terrazza.shadowing.roof.overall.vector.z, i);
                    }
                    else
                    {
                        // Same retry as for cat 3: the data was adjusted, so the structure is
                        // rebuilt and this call stops.
                        Setup(terrazza, false);
                        return;
                    }
                }
            }

            // These values go to ProjectController's actual project instead of the passed
            // terrazza, and they are written on every pass. Cat 2 gets a flat pitch of zero and a
            // front height of height minus 95.
            if (terrazza.cat == 2)
            {
                ProjectController.Instance.actualProject.terrazza.pitch = 0;
                ProjectController.Instance.actualProject.terrazza.heightFront.vector.z = ProjectController.Instance.actualProject.terrazza.height.vector.z + pureFrontOffset;
            }
            else
            {
                ProjectController.Instance.actualProject.terrazza.pitch = pitch;
            }

            // Offsets for all depedent
            for (int j = 0; j < Systems[i].parts.Length; j++)
            {
                // Parts whose direction is not listed keep their current size. Extend parts get
                // the value with overhang and pergola added, while RoofExtend parts get the bare
                // roof length.
                switch (Systems[i].parts[j].direction)
                {
                    case ProjectController.Directions.Extend:
                        Systems[i].parts[j].Set(extend);
                        break;
                    case ProjectController.Directions.RoofExtend:
                        Systems[i].parts[j].Set(roofExtend);
                        break;
                    case ProjectController.Directions.ExtendInOut:
                        if (terrazza.shadowing.roof.available)
                        {
                            // Each in/out part picks its roof segment through its own index, and
                            // only when roof shading is available.
                            Systems[i].parts[j].Set(terrazza.shadowing.roof.inOuts[Systems[i].parts[j].index].vector.z);
                        }
                        break;
                    case ProjectController.Directions.Depth:
                    case ProjectController.Directions.DepthAsWidth:
                        // The depth is this system's wall plus the single depth, or plus this
                        // system's own depth when there are several.
                        float depth = terrazza.bldgWalls[i].vector.z;
                        if (terrazza.depths.Length == 1)
                        {
                            depth += terrazza.depths[0].vector.z;
                        }
                        else
                        {
                            depth += terrazza.depths[i].vector.z;
                        }
                        Systems[i].parts[j].Set(depth);
                        break;
                    case ProjectController.Directions.Height:
                        if(terrazza.cat == 2)
                        {
                            Systems[i].parts[j].Set(terrazza.height.vector.z);
                        }
                        else
                        {
                            // Cat 2 uses the full height. Other categories use the front height
                            // plus the drop including the gutter offset, for example 2500 + 500 =
                            // 3000.
                            Systems[i].parts[j].Set(terrazza.heightFront.vector.z + baseHeightFront * 1000);
                        }
                        break;
                    case ProjectController.Directions.HeightFront:
                        // The front height is raised by the shallower-system correction, which is
                        // zero with one depth. Cat 2 replaces it with height minus 95.
                        float frontHeight = terrazza.heightFront.vector.z + innerFrontHeights[i];
                        if(terrazza.cat == 2)
                        {
                            frontHeight = terrazza.height.vector.z + pureFrontOffset;
                        }
                        Systems[i].parts[j].Set(frontHeight);
                        break;
                    case ProjectController.Directions.Width:
                        Systems[i].parts[j].Set(terrazza.widths[i].vector.z);
                        break;
                }
            }

            if (terrazza.cat < 3)
            {
                // Only cat below 3 computes bar offsets. For other categories the entry stays
                // null, so toppers, subbers and the single front, which read these offsets, need
                // cat below 3. roofCount 3 and width 6000 ask for 2 inner bars at a spacing of
                // 2000. Max(1, …) keeps a roof count of zero from dividing by zero.
                roofBarOffsets[i] = Systems[i].distributedRoofBars.GetOffsets(roofCount - 1, terrazza.widths[i].vector.z / Mathf.Max(1, roofCount), out roofInnerBarCounts[i]);

                // Length correction for side plates, since mesh contain vertices
                roofBarOffsets[i][1] -= terrazza.widths[i].vector.z;
            }           
            
            // Without singleFront, each system with a matching pillar system gets its own pillars.
            // The pillar offsets come back and the pillar count written to the data follows their
            // length.
            if (PillarSystems.Length > i && !singleFront)
            {
                bool cornerLeft = false, cornerRight = false;

                // With left/right use selected, system 0 is treated as the left corner and system
                // 1 as the right one. Other systems get neither.
                if (terrazza.terrazzaPillars.pillarSets[i].useLeftRight.selected)
                {
                    cornerLeft = i == 0;
                    cornerRight = i == 1;
                }

                PillarSystems[i].Set(terrazza, terrazza.terrazzaPillars.pillarSets[i], terrazza.terrazzaPillars.steelInGutter.selected,
                    terrazza.widths[i].vector.z, terrazza.depths[i].vector.z, terrazza.heightFront.vector.z + (int)innerFrontHeights[i],
                    terrazza.walls[1].vector.z, terrazza.terrazzaPillars.typeIndex, roofBarOffsets[i], cornerLeft, cornerRight, out pillarOffsets[i]);

                terrazza.terrazzaPillars.pillarSets[i].count.vector.z = pillarOffsets[i].Length;
            }

            // Plaza Viva
            if (terrazza.cat == 4)
            {
                // For a width of 5000 the offset is 1500. The first pillar may move from 0 to
                // 1500, the last from -1500 to 0, and with more than two pillars the second from
                // -1000 to 1000. With a single pillar the last-pillar values overwrite the
                // first-pillar values.
                int lastIndex = terrazza.terrazzaPillars.pillarSets[i].count.vector.z - 1;
                int offset = Mathf.FloorToInt(terrazza.widths[i].vector.z * 0.3f);

                terrazza.terrazzaPillars.pillarSets[i].pillars[0].sideOffset.vector.x = 0;
                terrazza.terrazzaPillars.pillarSets[i].pillars[0].sideOffset.vector.y = offset;
                terrazza.terrazzaPillars.pillarSets[i].pillars[lastIndex].sideOffset.vector.x = -offset;
                terrazza.terrazzaPillars.pillarSets[i].pillars[lastIndex].sideOffset.vector.y = 0;

                if (terrazza.terrazzaPillars.pillarSets[i].count.vector.z > 2)
                {
                    terrazza.terrazzaPillars.pillarSets[i].pillars[1].sideOffset.vector.x = -1000;
                    terrazza.terrazzaPillars.pillarSets[i].pillars[1].sideOffset.vector.y = 1000;
                }
            }

            // Add-Ons
            if (terrazza.addOns.ledSystems != null)
            {
                // Entry j of the LED systems drives the distributor with the same index, so
                // ledSystems needs at least as many entries as distributedLeds.
                for (int j = 0; j < Systems[i].distributedLeds.Length; j++)
                {
                    // Width 5000, offset 250 and distance 1000 give a count of 4. The spacing is
                    // 5000 / 5 = 1000 in integer division.
                    int ledCount = CountFromWidth(terrazza.widths[i].vector.z, terrazza.addOns.ledSystems[j].offset, terrazza.addOns.ledSystems[j].distance);
                    int ledDist = terrazza.widths[i].vector.z / (ledCount + 1);

                    Systems[i].distributedLeds[j].Set(ledCount, ledDist, terrazza.addOns.ledSystems[j].offset);
                    Systems[i].distributedLeds[j].Show(terrazza.addOns.ledSystems[j].selected);
                    Systems[i].distributedLeds[j].Switch(terrazza.addOns.ledSystems[j].isOn);

                }
            }

            if (terrazza.addOns.ledDesign != null && terrazza.addOns.ledDesign.available)
            {
                int widthLength = 0;
                // The first design distributor's direction decides the length for all of them:
                // Extend uses the system width, any other direction uses the bare roof length.
                if (Systems[i].distributedDesignLeds[0].direction == ProjectController.Directions.Extend)
                {
                    widthLength = terrazza.widths[i].vector.z;
                }
                else
                {
                    widthLength = roofExtend;
                }
                int ledCount = CountFromWidth(widthLength, terrazza.addOns.ledDesign.offset, terrazza.addOns.ledDesign.distance);
                int ledDist = widthLength / (ledCount + 1);

                for (int j = 0; j < Systems[i].distributedDesignLeds.Length; j++)
                {
                    Systems[i].distributedDesignLeds[j].Set(ledCount, ledDist, terrazza.addOns.ledDesign.offset);
                    Systems[i].distributedDesignLeds[j].Show(terrazza.addOns.ledDesign.selected);
                    Systems[i].distributedDesignLeds[j].Switch(terrazza.addOns.ledDesign.isOn);
                }
            }

            // Heating
            if (terrazza.addOns.heating.type > 0)
            {
                for (int j = 0; j < Systems[i].distributedHeatingsBack.Length; j++)
                {
                    // Back heaters are spaced evenly: 3 heaters on a width of 6000 get a spacing
                    // of 1500. Front heaters are always hidden here.
                    int heatingCount = terrazza.addOns.heating.backCounts[i].vector.z;
                    Systems[i].distributedHeatingsBack[j].Set(heatingCount, terrazza.widths[i].vector.z / (heatingCount + 1), 0);
                    Systems[i].distributedHeatingsBack[j].Show(terrazza.addOns.heating.type > 0);
                }
                for (int j = 0; j < Systems[i].distributedHeatingsFront.Length; j++)
                {
                    Systems[i].distributedHeatingsFront[j].Show(false);
                }
            }

            // Type-depending visualization of objects
            for (int j = 0; j < Systems[i].originaleObjects.Length; j++)
            {
                // Only objects active in the hierarchy are switched, so an object hidden on an
                // earlier call, or under an inactive parent, is never shown again by this loop.
                if (Systems[i].originaleObjects[j].activeInHierarchy)
                {
                    Systems[i].originaleObjects[j].SetActive(terrazza.cat == 0);
                }
            }
            for (int j = 0; j < Systems[i].sempraObjects.Length; j++)
            {
                if (Systems[i].sempraObjects[j].activeInHierarchy)
                {
                    Systems[i].sempraObjects[j].SetActive(terrazza.cat == 1);
                }
            }

            if (terrazza.shadowing.tops != null)
            {
                for (int j = 0; j < Systems[i].Toppers.Length; j++)
                {
                    if (terrazza.shadowing.tops[i].selected)
                    {
                        // Example: an extend of 3000 plus a top extend of 1000 gives 4000, under
                        // the 6000 cap. That becomes the in/out maximum, and the current in/out is
                        // clamped to it.
                        int topExtend = extend + terrazza.shadowing.tops[i].extend.vector.z;
                        topExtend = Mathf.Min(topExtend, maxTopExtend);
                        terrazza.shadowing.tops[i].inOut.vector.y = topExtend;
                        terrazza.shadowing.tops[i].inOut.vector.z = Mathf.Min(terrazza.shadowing.tops[i].inOut.vector.z, terrazza.shadowing.tops[i].inOut.vector.y);

                        // The stripe moves from 175 toward topExtend by the in/out fraction. With
                        // an in/out of 2000 out of 4000 it lands at 175 + 0.5 × 3825 = 2087.5.
                        float stripeOffset = Mathf.Lerp(175, topExtend, (float)terrazza.shadowing.tops[i].inOut.vector.z / terrazza.shadowing.tops[i].inOut.vector.y);
                        Systems[i].Toppers[j].Set(terrazza.widths[i].vector.z, extend, topExtend, stripeOffset, roofBarOffsets[i][0]);

                        // The extra fabric bar turns on above a top extend of 4000, for widths
                        // over 6000 with a top extend over 2500, or for widths over 5000 with a
                        // roof extend over 3500.
                        bool barTopSwitch = false;
                        if (topExtend > 4000)
                        {
                            barTopSwitch = true;
                        }
                        else if (terrazza.widths[i].vector.z > 6000 && topExtend > 2500)
                        {
                            barTopSwitch = true;
                        }
                        else if (terrazza.widths[i].vector.z > 5000 && extend > 3500)
                        {
                            barTopSwitch = true;
                        }
                        Systems[i].Toppers[j].SwitchFabricBar(barTopSwitch);
                    }
                    // Show runs for every topper, so an unselected top is hidden even though its
                    // Set step was skipped.
                    Systems[i].Toppers[j].Show(terrazza.shadowing.tops[i].selected);
                }
            }

            if (terrazza.shadowing.subs != null)
            {
                for (int j = 0; j < Systems[i].Subbers.Length; j++)
                {
                    if (terrazza.shadowing.subs[i].selected)
                    {
                        int subExtend = roofExtend;

                        if (terrazza.cat == 2)
                        {
                            // Cat 2 has a flat roof, so the sub length is the bare roof length
                            // minus 155.
                            subExtend -= 155;
                        }
                        else
                        {
                            int depth = 0;
                            if (terrazza.depths.Length == 1)
                            {
                                depth = terrazza.depths[0].vector.z;
                            }
                            else
                            {
                                depth = terrazza.depths[i].vector.z;
                            }

                            if (terrazza.bldgWalls.Length == 1)
                            {
                                depth += terrazza.bldgWalls[0].vector.z;
                            }
                            else
                            {
                                depth += terrazza.bldgWalls[i].vector.z;
                            }

                            // The sub runs along the slope: a depth plus wall of 3400 at a pitch
                            // of about 9.46° gives (3400 − 107) / sin(80.54°) ≈ 3293 / 0.9864 ≈
                            // 3338.
                            subExtend = Mathf.RoundToInt((depth - 107) / Mathf.Sin((90 - pitch) * Mathf.Deg2Rad));
                        }
                        // Sub extend has max limit, need for validation in factorial calculation in configurator
                        subExtend = Mathf.Min(subExtend, maxSubExtend);
                        // The extend range is pinned to one value and the in/out maximum is 241
                        // below it. A sub extend of 3338 allows an in/out of at most 3097.
                        terrazza.shadowing.subs[i].extend.vector.y = subExtend;
                        terrazza.shadowing.subs[i].extend.vector.z = subExtend;
                        terrazza.shadowing.subs[i].inOut.vector.y = subExtend - 241;
                        terrazza.shadowing.subs[i].inOut.vector.z = Mathf.Min(terrazza.shadowing.subs[i].inOut.vector.z, subExtend - 241);
                        Systems[i].Subbers[j].Set(terrazza.widths[i].vector.z, extend, subExtend, terrazza.shadowing.subs[i].inOut.vector.z, roofBarOffsets[i][0]);

                        if (terrazza.shadowing.subs[i].led != null)
                        {
                            // Sub LEDs use the same count and spacing scheme as the roof LEDs,
                            // based on the system width.
                            int ledCount = CountFromWidth(terrazza.widths[i].vector.z, terrazza.shadowing.subs[i].led.offset, terrazza.shadowing.subs[i].led.distance);
                            int ledDist = terrazza.widths[i].vector.z / (ledCount + 1);
                            Systems[i].Subbers[j].LedDistributor.Set(ledCount, ledDist, terrazza.shadowing.subs[i].led.offset);
                            Systems[i].Subbers[j].LedDistributor.Show(terrazza.shadowing.subs[i].led.selected);
                            Systems[i].Subbers[j].LedDistributor.Switch(terrazza.shadowing.subs[i].led.isOn);
                        }
                    }
                    Systems[i].Subbers[j].Show(terrazza.shadowing.subs[i].selected);
                }
            }

            // Roof pitch rotation
            if (Systems[i].rotationPivots != null)
            {
                for (int j = 0; j < Systems[i].rotationPivots.Length; j++)
                {
                    // Every pivot tilts around its local z axis by the negated pitch, so all
                    // systems share the same slope angle.
                    Systems[i].rotationPivots[j].localEulerAngles = Vector3.forward * -pitch;
                }
            }

            // Dimensions
            for (int j = 0; j < Systems[i].Dimensions.Length; j++)
            {
                int width = 0;
                // A single front shows one overall width dimension after the loop, so the
                // per-system width stays zero here.
                if (!singleFront)
                {
                    width = terrazza.widths[i].vector.z;
                }

                int depth = 0;
                if (terrazza.depths.Length > 1)
                {
                    // The depth shown is the depth plus this system's wall. With one depth that
                    // depth is shared, and the wall still comes from this system.
                    depth = terrazza.depths[i].vector.z + terrazza.bldgWalls[i].vector.z;
                }
                else
                {
                    depth = terrazza.depths[0].vector.z + terrazza.bldgWalls[i].vector.z;
                }

                Systems[i].Dimensions[j].Set(width, depth, terrazza.heightFront.vector.z + innerHeights[i], terrazza.heightFront.vector.z + (int)innerFrontHeights[i], ProjectController.Instance.showDimensions);
            }

            // The total back height of each system is exposed for other code. A front height of
            // 2500 with a drop of 500 stores 3000.
            heights[i] = terrazza.heightFront.vector.z + innerHeights[i];

            if (terrazza.walls != null)
            {
                Systems[i].walls.Set(terrazza.walls);
            }

            for (int j = 0; j < Systems[i].heatings.Length; j++)
            {
                Systems[i].heatings[j].Set(terrazza.addOns.heating.type);
            }
            if (terrazza.addOns.heating.type > 0)
            {
                // The back heater can sit at most 100 below the overall height, and the current
                // value is clamped to that. The heater transform then moves to it on y.
                terrazza.addOns.heating.backHeight.vector.y = terrazza.height.vector.z - 100;
                terrazza.addOns.heating.backHeight.vector.z = Mathf.Min(terrazza.addOns.heating.backHeight.vector.y, terrazza.addOns.heating.backHeight.vector.z);
                Systems[i].heatingBack.localPosition = new Vector3(Systems[i].heatingBack.localPosition.x, terrazza.addOns.heating.backHeight.vector.z * 0.001f, Systems[i].heatingBack.localPosition.z);
            }
        }

        if (terrazza.cat == 2)
        {
            Color ledColor = Color.white;
            // Values up to 0.1 give white. Above that the value maps to a hue, so 0.55 becomes
            // (0.45) × 1.11 ≈ 0.4995 at full saturation and brightness. The same color also drives
            // emission and the area lights.
            if (terrazza.addOns.ledStripe.colorValue > 0.1f)
            {
                ledColor = Color.HSVToRGB((terrazza.addOns.ledStripe.colorValue - 0.1f) * 1.11f, 1, 1);
            }
            ProjectController.Instance.LedColorMaterial.color = ledColor;
            ProjectController.Instance.LedColorMaterial.SetColor("_EmissionColor", ledColor);

            for (int i = 0; i < PillarSystems.Length; i++)
            {
                // Each pillar system gets the selected stripe type here. The else branch passes 0
                // for other categories.
                PillarSystems[i].LedStripe(terrazza.addOns.ledStripe.type);
            }

            for(int i = 0; i < StripeRoofOns.Length; i++)
            {
                StripeRoofOns[i].SetActive(terrazza.addOns.ledStripe.roofSelected);
            }

            for (int i = 0; i < StripeRoofOffs.Length; i++)
            {
                StripeRoofOffs[i].SetActive(!terrazza.addOns.ledStripe.roofSelected);
            }


            for(int i = 0; i < AreaLights.Length; i++)
            {
                AreaLights[i].enabled = terrazza.addOns.ledStripe.roofSelected;
                AreaLights[i].color = ledColor;
            }

            ColorFabricController.Instance.SetDecor(terrazza.addOns.decor);
            
        }
        else
        {
            for (int i = 0; i < PillarSystems.Length; i++)
            {
                PillarSystems[i].LedStripe(0);
            }
        }

        //Recenter general system
        thisTransform.position = -Vector3.forward * overallLeft * 0.0005f;

        // Independs on inner Terrazza systems
        overallWidth = 0;
        // The sum equals overallLeft. The recentering line above moves the structure back by half
        // of that sum in transform units, so 7000 gives a z of −3.5.
        for (int i = 0; i < systemsCount; i++)
        {
            overallWidth += terrazza.widths[i].vector.z;
        }

        // Connect multiple systems, looks like one big one
        if (singleFront)
        {            
            // All systems share one pillar row across the overall width. Its outer bar offsets are
            // the first system's left value and the last system's right value, and its depth
            // includes the bearing offset when bearings are selected. Only pillarOffsets[0] is
            // refilled.
            int offset = 0;
            if (terrazza.addOns.bearings.selected)
            {
                offset = bearingOffset;
            }

            int[] centralBarOffsets = { roofBarOffsets[0][0], roofBarOffsets[roofBarOffsets.Length - 1][1] };
            PillarSystems[0].Set(terrazza, terrazza.terrazzaPillars.pillarSets[0], terrazza.terrazzaPillars.steelInGutter.selected, overallWidth,
                terrazza.depths[0].vector.z + offset, terrazza.heightFront.vector.z,
                terrazza.walls[1].vector.z, terrazza.terrazzaPillars.typeIndex, centralBarOffsets, false, false, out pillarOffsets[0]);
            terrazza.terrazzaPillars.pillarSets[0].count.vector.z = pillarOffsets[0].Length;

            for (int i = 0; i < Dimensions.Length; i++)
            {
                Dimensions[i].Set(overallWidth, 0, 0, 0, ProjectController.Instance.showDimensions);
            }
        }

        if (terrazza.shadowing.verticals != null)
        {
            for (int i = 0; i < terrazza.shadowing.verticals.Length; i++)
            {
                // Vertical entry 0 maps to the left side, 1 to the right, 2 to the first front and
                // 3 to the second front. Cat 0 uses the one-extender set and other categories use
                // the two-extender set, hiding the unused counterpart. Entries beyond 3 leave
                // verticaller null and are skipped.
                bool isOn = terrazza.shadowing.verticals[i].selected;

                Verticaller verticaller = null;
                switch (i)
                {
                    case 0:
                        if(terrazza.cat > 0)
                        {
                            verticaller = VerticalShadowSystem.twoLeft;
                            verticaller.Show(true);                            
                        }
                        else
                        {
                            VerticalShadowSystem.twoLeft.Show(false);
                        }
                        break;
                    case 1:
                        if (terrazza.cat > 0)
                        {
                            verticaller = VerticalShadowSystem.twoRight;
                            verticaller.Show(true);
                        }
                        else
                        {
                            VerticalShadowSystem.twoRight.Show(false);
                        }
                        break;
                    case 2:
                        if(terrazza.cat > 0)
                        {
                            verticaller = VerticalShadowSystem.twoFronts[i - 2];

                            if(terrazza.cat == 1)
                            {
                                VerticalShadowSystem.oneFronts[0].Show(false);
                            }
                        }
                        else
                        {
                            verticaller = VerticalShadowSystem.oneFronts[i - 2];
                            VerticalShadowSystem.twoFronts[i - 2].Show(false);
                        }
                        if (isOn)
                        {
                            // The first front spans the overall width with the first pillar row,
                            // while the second front below uses the second system's width and
                            // pillars.
                            verticaller.ScaleWidth(pillarOffsets[0], terrazza.shadowing.verticals[i], overallWidth * 0.001f);
                        }
                        break;
                    case 3:
                        if (terrazza.cat > 0)
                        {
                            if (VerticalShadowSystem.twoFronts.Length > 1)
                            {
                                verticaller = VerticalShadowSystem.twoFronts[i - 2];
                            }
                            
                            if(terrazza.cat == 1 && VerticalShadowSystem.oneFronts.Length > 1)
                            {
                                VerticalShadowSystem.oneFronts[1].Show(false);
                            }
                        }
                        else
                        {
                            verticaller = VerticalShadowSystem.oneFronts[1];
                            VerticalShadowSystem.twoFronts[i - 2].Show(false);
                        }
                        if (isOn)
                        {
                            verticaller.ScaleWidth(pillarOffsets[1], terrazza.shadowing.verticals[i], terrazza.widths[1].vector.z * 0.001f);
                        }
                        break;
                }

                // A shown vertical gets type, form and plus appearance only outside cat 0. Any
                // vertical that is not selected is hidden.
                if (verticaller != null)
                {
                    if (isOn)
                    {
                        if (terrazza.cat != 0)
                        {
                            verticaller.Appearance(terrazza.shadowing.verticals[i].type, terrazza.shadowing.verticals[i].form, terrazza.shadowing.verticals[i].plus.selected);
                        }
                    }
                    else
                    {
                        verticaller.Show(false);
                    }
                }
            }

            // Whether plus setters apply is decided by the first vertical's plus flags. Selected
            // passes all verticals to each setter, otherwise each is switched off.
            if (terrazza.shadowing.verticals[0].plus.available)
            {
                if (terrazza.shadowing.verticals[0].plus.selected)
                {
                    for (int i = 0; i < VerticalShadowSystem.VertiPlusSetter.Length; i++)
                    {
                        VerticalShadowSystem.VertiPlusSetter[i].Set(terrazza.shadowing.verticals);
                    }
                }
                else
                {
                    for (int i = 0; i < VerticalShadowSystem.VertiPlusSetter.Length; i++)
                    {
                        VerticalShadowSystem.VertiPlusSetter[i].Off();
                    }
                }
            }
        }

        if (terrazza.cat == 2)
        {
            bool[] onOffs = new bool[2];
            for (int o = 0; o < onOffs.Length; o++)
            {
                // For each of the two specials, a lower UBE type or a selected vertical on that
                // side forces the special on and locks it. Otherwise the user's choice counts and
                // stays editable.
                if (terrazza.ube.underSystems[o].lowerType > 0 || terrazza.shadowing.verticals[o].selected)
                {
                    terrazza.specials[o].available = false;
                    terrazza.specials[o].selected = true;
                    onOffs[o] = true;
                }
                else
                {
                    terrazza.specials[o].available = true;
                    onOffs[o] = terrazza.specials[o].selected;
                }
            }

            SwitchSpecials(onOffs);
        }

        if (terrazza.cat == 3 && terrazza.index == 0)
        {
            // The bars follow the last system's extend, and the fabric texture follows the first
            // roof segment's in/out.
            MoveFabricBars(extend);
            RoofTiling(terrazza.shadowing.roof.inOuts[0].vector.z);

            // A volant type above zero locks the low fabric bar off. Otherwise it becomes editable
            // again and keeps its previous selection.
            if (terrazza.addOns.volant.type > 0)
            {
                terrazza.addOns.fabricBars[1].available = false;
                terrazza.addOns.fabricBars[1].selected = false;
            }
            else
            {
                terrazza.addOns.fabricBars[1].available = true;
            }

            // A depth plus pergola extend over 4000 forces the top bar on. Both branches then
            // apply the current selections.
            if (terrazza.depths[0].vector.z + terrazza.shadowing.roof.extend.vector.z > 4000)
            {
                terrazza.addOns.fabricBars[0].selected = true;
                SetFabricBars(new bool[] { terrazza.addOns.fabricBars[0].selected, terrazza.addOns.fabricBars[1].selected });
            }
            else
            {
                SetFabricBars(new bool[] { terrazza.addOns.fabricBars[0].selected, terrazza.addOns.fabricBars[1].selected });
            }

            // The combi menu is refreshed before SetCombi, which resets the vertical appearances
            // and shows the chosen combination.
            ShadowingController.Instance.SetCombiMenu();
            SetCombi(terrazza);

            if (terrazza.addOns.volant.available && terrazza.addOns.volant.type > 0)
            {
                // The volant plus and its vertical angle follow the volant type. A one-flag array
                // drives SwitchSpecials, so here only Standards[0] and Specials[0] may exist.
                VolantController.Instance.ShowPlus(0, true, terrazza.addOns.volant.ext > 0);
                VolantController.Instance.SetVertical(pitch);
                SwitchSpecials(new bool[] { true });
            }
            else
            {
                VolantController.Instance.ShowPlus(0, false, false);
                SwitchSpecials(new bool[] { false });
            }

            for (int i = 0; i < Housing.Length; i++)
            {
                Housing[i].SetActive(terrazza.addOns.housing.selected);
            }
        }

        if (ube != null)
        {
            // ube gets the arrays filled in this call, including null pillar offset entries for
            // systems without pillars.
            ube.Set(terrazza, overallWidth, pillarOffsets, innerHeights, innerFrontHeights);
        }
    }

    /// <summary>
    /// Float math then floor: width 5000, offset 250 and distance 1000 give 4.5 units of space for
    /// 4 items. A width at or below twice the offset gives zero or less.
    /// </summary>
    private int CountFromWidth(int width, float offset, int distance)
    {
        return Mathf.FloorToInt((width - (2 * offset)) / distance);
    }

    /// <summary>
    /// Flag i switches Standards[i] and Specials[i] in opposite states, so the flag array needs as
    /// many entries as the longer of the two arrays.
    /// </summary>
    public void SwitchSpecials(bool[] specials)
    {
        for (int i = 0; i < Standards.Length; i++)
        {
            for (int j = 0; j < Standards[i].objects.Length; j++)
            {
                Standards[i].objects[j].SetActive(!specials[i]);
            }
        }

        for (int i = 0; i < Specials.Length; i++)
        {
            for (int j = 0; j < Specials[i].objects.Length; j++)
            {
                Specials[i].objects[j].SetActive(specials[i]);
            }
        }
    }

    /// <summary>
    /// Stores the new in/out of one roof segment as an integer and rebuilds. For cat 3 the fabric
    /// texture is retiled at once with the raw value, before the rebuild retiles it from segment 0.
    /// </summary>
    public void InOut(int index, float value)
    {
        if (ProjectController.Instance.actualProject.terrazza.cat == 3)
        {
            RoofTiling(value);
        }

        ProjectController.Instance.actualProject.terrazza.shadowing.roof.inOuts[index].vector.z = (int)value;
        ProjectController.Instance.RefreshTerrazza(true);
    }

    private void RoofTiling(float value)
    {

        float tiling = ProjectController.Instance.actualProject.terrazza.shadowing.roof.tiling;
        // The tiling value is raised to at least 4, so smaller or zero settings never shrink or
        // divide the texture scale by zero.
        tiling = Mathf.Max(4, tiling);
        // x follows the renderer's local z scale and y the in/out length. A scale of 5 and a
        // length of 3000 with tiling 4 give (125, 75).
        Vector2 scaler = new Vector2(FabricRemderer.transform.localScale.z / tiling, value * 0.001f / tiling) * 100f;

        FabricRemderer.sharedMaterial.SetTextureScale("_MainTex", scaler);
    }

    /// <summary>
    /// Only the stored selection changes here. The bar becomes visible when the rebuild calls
    /// SetFabricBars.
    /// </summary>
    public void SetFabricBarTop(bool isOn)
    {        
        ProjectController.Instance.actualProject.terrazza.addOns.fabricBars[0].selected = isOn;
        ProjectController.Instance.RefreshTerrazza(true);
    }

    public void SetFabricBarLow(bool isOn)
    {
        ProjectController.Instance.actualProject.terrazza.addOns.fabricBars[1].selected = isOn;
        ProjectController.Instance.RefreshTerrazza(true);
    }

    /// <summary>
    /// bars[0] drives the top bars and bars[1] the low bars, so the array needs two entries.
    /// </summary>
    public void SetFabricBars(bool[] bars)
    {
        for (int i = 0; i < FabricBarTop.Length; i++)
        {
            FabricBarTop[i].gameObject.SetActive(bars[0]);
        }
        for (int i = 0; i < FabricBarLow.Length; i++)
        {
            FabricBarLow[i].gameObject.SetActive(bars[1]);
        }
    }

    public void MoveFabricBars(float offset)
    {
        // The offset is halved and scaled, so an extend of 4000 places the bars at local x 2.0
        // while y and z stay as they were.
        offset *= 0.0005f;
        for (int i = 0; i < FabricBarTop.Length; i++)
        {
            FabricBarTop[i].localPosition = new Vector3(offset, FabricBarTop[i].localPosition.y, FabricBarTop[i].localPosition.z);
        }
        for (int i = 0; i < FabricBarLow.Length; i++)
        {
            FabricBarLow[i].localPosition = new Vector3(offset, FabricBarLow[i].localPosition.y, FabricBarLow[i].localPosition.z);
        }
    }

    /// <summary>
    /// The side and first front verticals get type 0, the combi form and plus off, and the vertical
    /// state is reset. Then every combination's objects are hidden and only the chosen index is
    /// shown, which must be a valid PVSystems index.
    /// </summary>
    public void SetCombi(Terrazza terrazza)
    {
        int combi = terrazza.shadowing.pvCombi.combi;
        int type = 0;
        int form = terrazza.shadowing.pvCombi.form;
        VerticalShadowSystem.twoLeft.Appearance(type, form, false);
        VerticalShadowSystem.twoRight.Appearance(type, form, false);
        VerticalShadowSystem.twoFronts[0].Appearance(type, form, false);
        ShadowingController.Instance.ResetVerticals();

        for (int i = 0; i < PVSystems.Length; i++)
        {
            for (int j = 0; j < PVSystems[i].objects.Length; j++)
            {
                PVSystems[i].objects[j].SetActive(false);
            }
        }
        for (int i = 0; i < PVSystems[combi].objects.Length; i++)
        {
            PVSystems[combi].objects[i].SetActive(true);
        }
    }

    private float FrontHeightPlus(float depth, float frontOffset, float beta)
    {
        // Both lengths are in the same integer units and beta is in radians. The result is the
        // height gained over the depth difference at that slope.
        return (depth - frontOffset) * (1 / Mathf.Tan(beta));
    }

    /// <summary>
    /// Returns true when the pergola fits, and stores the overall length it reached. On false it
    /// has already changed depths[0] and the roof extend for the retry that Setup runs next.
    /// </summary>
    private bool CheckPergola(Terrazza terrazza, int calculatedExtend)
    {
        bool isGood = false;
        // The total is the roof extend plus the pergola extend plus 128 for the rotation offset. A
        // roof extend of 3041 and a pergola extend of 2000 give 5169.
        int overallPergolaExtend = calculatedExtend + terrazza.shadowing.roof.extend.vector.z + (int)(pvRotationOffset * 1000);
        if (overallPergolaExtend > terrazza.shadowing.roof.overall.vector.y)
        {
            // Pergola overlapping - needs stretch calculation
            int overlapping = overallPergolaExtend - terrazza.shadowing.roof.overall.vector.y;
            // With a maximum of 5000, the example overlaps by 169, so the pergola shrinks to 1831.
            // If that stays inside the pergola's allowed range, the stored overall length is 3041
            // + 1831 + 128 = 5000.
            int sizeCorrection = terrazza.shadowing.roof.extend.vector.z - overlapping;

            if (sizeCorrection >= terrazza.shadowing.roof.extend.vector.x && sizeCorrection <= terrazza.shadowing.roof.extend.vector.y)
            {
                terrazza.shadowing.roof.extend.vector.z = sizeCorrection;
                terrazza.shadowing.roof.overall.vector.z = calculatedExtend + sizeCorrection + (int)(pvRotationOffset * 1000);
                isGood = true;
            }
            else
            {
                // When the shortened pergola falls outside its range, the depth drops by 1 and the
                // pergola returns to its minimum, so each retry computes a slightly shorter roof.
                terrazza.depths[0].vector.z -= 1;
                terrazza.shadowing.roof.extend.vector.z = terrazza.shadowing.roof.extend.vector.x;
                isGood = false;
            }
        }
        else
        {
            // Without overlap the pergola keeps its extend and only the overall length is stored.
            terrazza.shadowing.roof.overall.vector.z = overallPergolaExtend;
            isGood = true;
        }

        return isGood;
    }
}
