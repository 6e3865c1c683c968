/*
 * Draws dimension lines for the current terrace project in one of several views. Set first calls
 * Remove to clear the previous drawing. It then reads the project's lengths, which are stored as
 * whole millimetres in vector.z and turned into metres by multiplying with 1e-3. It collects point
 * pairs for extension lines and arrowed dimension lines, places labels through ShowText, and
 * finally turns each collected pair into a 3D Vectrosity line. Views 0, 1 and 2 draw three stacked
 * height dimensions; view 4 stacks depth dimensions beyond the +z edge and width dimensions beyond
 * the front. The point lists and line arrays are shared by Set and Remove, so stale points pile up
 * unless Remove runs before a new build.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Vectrosity;

public class ExportDimensions : MonoBehaviour
{
    public Camera Eye;

    /// <summary>
    /// Texts and TextTransforms are parallel arrays: label i uses Texts[i] for its string and
    /// TextTransforms[i] for its placement, so both need at least as many entries as any view
    /// places labels.
    /// </summary>
    public TMP_Text[] Texts;
    public Transform[] TextTransforms;

    /// <summary>
    /// Lines created by the last Set, kept so Remove can destroy them; lines are the plain
    /// extension lines and arrowLines the arrowed dimension lines.
    /// </summary>
    VectorLine[] lines;
    VectorLine[] arrowLines;

    /// <summary>
    /// Each inner list holds the two end points of one line; entry i becomes lines[i] (or
    /// arrowLines[i]) in the draw loops at the end of Set.
    /// </summary>
    List<List<Vector3>> linePositions = new List<List<Vector3>>();
    List<List<Vector3>> arrowLinePositions = new List<List<Vector3>>();

    public const float offsetSmall = .25f;
    public const float offsetLarge = .5f;

    /// <summary>
    /// Euler angles given to labels so they lie along the arrows of each view: side view (index 0),
    /// front view (index 1), index 2, and the top view's two directions.
    /// </summary>
    readonly Vector3 rightAngles = Vector3.forward * 90;
    readonly Vector3 frontAngles = new Vector3(0, 270, 90);
    readonly Vector3 leftAngles = new Vector3(0, 180, 90);

    readonly Vector3 underAngles = new Vector3(90, 0, 90);
    readonly Vector3 underRightAngles = new Vector3(90, 270, 90);

    /// <summary>
    /// Builds the dimensions for view index and returns how far, in metres, the outermost height or
    /// depth dimension sits beyond the model, e.g. 1.5 for views 0 to 2.
    /// </summary>
    public float Set(int index)
    {
        float offset = 0;
        // Runs before anything is added, because the point lists only grow through Add and would
        // otherwise still hold the previous view's points.
        Remove();

        // Index 3, or a project that is not a terrace, leaves the view with nothing drawn, all
        // labels hidden, and an offset of 0.
        if (index == 3 || !ProjectController.Instance.isTerrazza) return offset;

        if (ProjectController.Instance.isTerrazza)
        {
            Terrazza terrazza = ProjectController.Instance.actualProject.terrazza;

            // Highest returns metres and never less than 0, so buildingDepth is the largest wall
            // value and projectDepth the largest depth.
            float buildingDepth = Highest(terrazza.bldgWalls);
            float projectDepth = Highest(terrazza.depths);
            float projectWidth = 0;
            // The segment widths are summed into the total width; the model spans z from
            // -projectWidth/2 to +projectWidth/2, which is why later code uses projectWidth * .5f
            // as the edges.
            for (int i = 0; i < terrazza.widths.Length; i++)
                projectWidth += terrazza.widths[i].vector.z * 1e-3f;
            float roofGirder = Highest(TerrazzaController.Instance.actualTerrazzas.heights);
            // Adds a category- and pitch-dependent amount to the roof girder height to get the top
            // of the construction.
            float topHeight = GetTopHeight(terrazza, roofGirder);

            // Sorted ascending, so walls[walls.Length - 1] is the largest wall value; at least one
            // wall is needed because that element is read in the top view.
            float[] walls = SortVectors(terrazza.bldgWalls);
            float frontGirder = terrazza.heightFront.vector.z * 1e-3f;

            switch (index)
            {
                case 0: // SideView
                    // x runs from the building (negative, -buildingDepth) to the front of the
                    // project (projectDepth), and y is height. The first extension line lies on
                    // the ground, and the other three run at each height out to the arrow that
                    // measures it.
                    lines = new VectorLine[4];

                    linePositions.Add(new List<Vector3>() { Vector3.right * (-buildingDepth), Vector3.right * (projectDepth + 1.5f) });

                    linePositions.Add(new List<Vector3>() { new Vector3(-buildingDepth, topHeight), new Vector3(projectDepth + 1.5f, topHeight) });
                    linePositions.Add(new List<Vector3>() { new Vector3(-buildingDepth, roofGirder), new Vector3(projectDepth + 1f, roofGirder) });
                    linePositions.Add(new List<Vector3>() { new Vector3(projectDepth, frontGirder), new Vector3(projectDepth + .5f, frontGirder) });

                    arrowLines = new VectorLine[3];

                    // The three height arrows stand 1.5, 1.0 and 0.5 m beyond projectDepth, each
                    // starting at y = 0, so the tallest dimension is outermost. With projectDepth
                    // 3.0 and topHeight 2.6, the first arrow runs from (4.5, 0) to (4.5, 2.6) and
                    // its label sits at (4.5, 1.3).
                    arrowLinePositions.Add(new List<Vector3>() { new Vector3(projectDepth + 1.5f, 0), new Vector3(projectDepth + 1.5f, topHeight) });
                    // The label text converts metres back to millimetres by multiplying with 1e3
                    // and is centred on its arrow.
                    ShowText(0, (topHeight * 1e3f).ToString(), new Vector3(projectDepth + 1.5f, topHeight * .5f, 0), rightAngles);
                    arrowLinePositions.Add(new List<Vector3>() { new Vector3(projectDepth + 1, 0), new Vector3(projectDepth + 1, roofGirder) });
                    ShowText(1, (roofGirder * 1e3f).ToString(), new Vector3(projectDepth + 1, roofGirder * .5f, 0), rightAngles);
                    arrowLinePositions.Add(new List<Vector3>() { new Vector3(projectDepth + .5f, 0), new Vector3(projectDepth + .5f, frontGirder) });
                    offset = 1.5f;
                    ShowText(2, (frontGirder * 1e3f).ToString(), new Vector3(projectDepth + .5f, frontGirder * .5f, 0), rightAngles);
                    break;
                case 1: // FrontView
                    lines = new VectorLine[4];

                    // Same three heights as index 0, but measured along z, beyond the +z edge of
                    // the width, and with labels turned by frontAngles.
                    linePositions.Add(new List<Vector3>() { Vector3.forward * (projectWidth * .5f), Vector3.forward * (projectWidth * .5f + 1.5f) });

                    linePositions.Add(new List<Vector3>() { new Vector3(0, topHeight, projectWidth * .5f), new Vector3(0, topHeight, projectWidth * .5f + 1.5f) });
                    linePositions.Add(new List<Vector3>() { new Vector3(0, roofGirder, projectWidth * .5f), new Vector3(0, roofGirder, projectWidth * .5f + 1) });
                    linePositions.Add(new List<Vector3>() { new Vector3(0, frontGirder, projectWidth * .5f), new Vector3(0, frontGirder, projectWidth * .5f + .5f) });

                    arrowLines = new VectorLine[3];

                    arrowLinePositions.Add(new List<Vector3>() { new Vector3(0, 0, projectWidth * .5f + 1.5f), new Vector3(0, topHeight, projectWidth * .5f + 1.5f) });
                    ShowText(0, (topHeight * 1e3f).ToString(), new Vector3(0, topHeight * .5f, projectWidth * .5f + 1.5f), frontAngles);
                    arrowLinePositions.Add(new List<Vector3>() { new Vector3(0, 0, projectWidth * .5f + 1), new Vector3(0, roofGirder, projectWidth * .5f + 1) });
                    ShowText(1, (roofGirder * 1e3f).ToString(), new Vector3(0, roofGirder * .5f, projectWidth * .5f + 1), frontAngles);
                    arrowLinePositions.Add(new List<Vector3>() { new Vector3(0, 0, projectWidth * .5f + .5f), new Vector3(0, frontGirder, projectWidth * .5f + .5f) });
                    offset = 1.5f;
                    ShowText(2, (frontGirder * 1e3f).ToString(), new Vector3(0, frontGirder * .5f, projectWidth * .5f + .5f), frontAngles);
                    break;
                case 2:
                    // Same points as index 0; only the label rotation (leftAngles) differs.
                    lines = new VectorLine[4];

                    linePositions.Add(new List<Vector3>() { Vector3.right * (-buildingDepth), Vector3.right * (projectDepth + 1.5f) });

                    linePositions.Add(new List<Vector3>() { new Vector3(-buildingDepth, topHeight), new Vector3(projectDepth + 1.5f, topHeight) });
                    linePositions.Add(new List<Vector3>() { new Vector3(-buildingDepth, roofGirder), new Vector3(projectDepth + 1f, roofGirder) });
                    linePositions.Add(new List<Vector3>() { new Vector3(projectDepth, frontGirder), new Vector3(projectDepth + .5f, frontGirder) });

                    arrowLines = new VectorLine[3];

                    arrowLinePositions.Add(new List<Vector3>() { new Vector3(projectDepth + 1.5f, 0), new Vector3(projectDepth + 1.5f, topHeight) });
                    ShowText(0, (topHeight * 1e3f).ToString(), new Vector3(projectDepth + 1.5f, topHeight * .5f, 0), leftAngles);
                    arrowLinePositions.Add(new List<Vector3>() { new Vector3(projectDepth + 1f, 0), new Vector3(projectDepth + 1, roofGirder) });
                    ShowText(1, (roofGirder * 1e3f).ToString(), new Vector3(projectDepth + 1, roofGirder * .5f, 0), leftAngles);
                    arrowLinePositions.Add(new List<Vector3>() { new Vector3(projectDepth + .5f, 0), new Vector3(projectDepth + .5f, frontGirder) });
                    offset = 1.5f;
                    ShowText(2, (frontGirder * 1e3f).ToString(), new Vector3(projectDepth + .5f, frontGirder * .5f, 0), leftAngles);
                    break;
                case 4: // TopView
                    
                    List<DINText> texts = new List<DINText>();

                    int dimIndex = 0;

                    // Gathers the distinct x positions, in millimetres, that the depth dimensions
                    // measure. Wall values are negated so the building lies on the negative side,
                    // while depth values stay positive.
                    List<int> positions = new List<int>();
                    for (int wallIndex = 0; wallIndex < terrazza.bldgWalls.Length; wallIndex++)
                    {
                        int wallValue = -terrazza.bldgWalls[wallIndex].vector.z;
                        if (!positions.Contains(wallValue))
                        {
                            positions.Add(wallValue);
                        }
                    }
                    for (int depthIndex = 0; depthIndex < terrazza.depths.Length; depthIndex++)
                    {
                        int depthValue = terrazza.depths[depthIndex].vector.z;
                        if (!positions.Contains(depthValue))
                        {
                            positions.Add(depthValue);
                        }
                    }
                    int[] sortedPositions = positions.ToArray();
                    System.Array.Sort(sortedPositions);
                    // With only two distinct positions there is nothing between them, so only the
                    // overall dimension further down is drawn.
                    if (sortedPositions.Length > 2)
                    {
                        // Each position strictly between the first and last gets its own arrow
                        // from sortedPositions[0], stacked 0.5 m further out per row. For example,
                        // walls 200 and 500 with depths 3000 and 3500 sort to -500, -200, 3000,
                        // 3500. Row 1 measures -0.5 to -0.2 m with label 300, and row 2 measures
                        // -0.5 to 3.0 m with label 3500.
                        for (int valueIndex = 1; valueIndex < sortedPositions.Length - 1; valueIndex++)
                        {
                            dimIndex++;

                            linePositions.Add(new List<Vector3>() { new Vector3(sortedPositions[valueIndex] * 1e-3f, 0, projectWidth * .5f), new Vector3(sortedPositions[valueIndex] * 1e-3f, 0, projectWidth * .5f + dimIndex * .5f) });
                            arrowLinePositions.Add(new List<Vector3>() { new Vector3(sortedPositions[0] * 1e-3f, 0, projectWidth * .5f + dimIndex * .5f), new Vector3(sortedPositions[valueIndex] * 1e-3f, 0, projectWidth * .5f + dimIndex * .5f) });

                            // The label shows the difference in millimetres and is placed halfway
                            // between the two measured positions.
                            texts.Add(new DINText()
                            {
                                info = Mathf.Abs(sortedPositions[valueIndex] - sortedPositions[0]).ToString(),
                                pos = new Vector3(sortedPositions[0] * 1e-3f + Mathf.Abs(sortedPositions[valueIndex] - sortedPositions[0]) * .5e-3f, 0, projectWidth * .5f + dimIndex * .5f),
                                angles = underRightAngles
                            });
                        }

                    }

                    // The overall depth, from the deepest wall to projectDepth, always takes the
                    // outermost row. In the example above this is row 3, from -0.5 to 3.5 m, with
                    // a label of about 4000.
                    dimIndex++;

                    linePositions.Add(new List<Vector3>() { new Vector3(-walls[walls.Length - 1], 0, projectWidth * .5f), new Vector3(-walls[walls.Length - 1], 0, projectWidth * .5f + dimIndex * .5f) });
                    linePositions.Add(new List<Vector3>() { new Vector3(projectDepth, 0, projectWidth * .5f), new Vector3(projectDepth, 0, projectWidth * .5f + dimIndex * .5f) });
                    arrowLinePositions.Add(new List<Vector3>() { new Vector3(-walls[walls.Length - 1], 0, projectWidth * .5f + dimIndex * .5f), new Vector3(projectDepth, 0, projectWidth * .5f + dimIndex * .5f) });
                    texts.Add(new DINText()
                    {
                        info = ((projectDepth + walls[walls.Length - 1]) * 1e3f).ToString(),
                        pos = new Vector3((projectDepth - walls[walls.Length - 1]) * .5f, 0, projectWidth * .5f + dimIndex * .5f),
                        angles = underRightAngles
                    });

                    // The returned offset reflects only these rows beyond the +z edge; the width
                    // rows below sit on the other side and do not change it.
                    offset = dimIndex * .5f;

                    // The width rows are counted again from the front (x beyond projectDepth),
                    // independent of the depth rows.
                    dimIndex = 0;

                    // Categories below 3 get a row of bar spacings, plus a row of segment widths
                    // when there is more than one segment.
                    if (terrazza.cat < 3)
                    {
                        dimIndex = 1;

                        float left = 0;

                        for (int i = 0; i < terrazza.widths.Length; i++)
                        {
                            // A segment with n inner bars is split into n + 1 equal gaps. For
                            // example, a 3000 mm segment with 2 inner bars has 3 gaps of 1.0 m in
                            // the drawing, while the label text comes from GetRoofBarDistance.
                            int bearingDimensions = TerrazzaController.Instance.actualTerrazzas.roofInnerBarCounts[i] + 1;
                            string barDistance = GetRoofBarDistance(terrazza.cat, terrazza.widths[i].vector.z, bearingDimensions);
                            float barSpacing = terrazza.widths[i].vector.z * 1e-3f / bearingDimensions;

                            if (i > 0)
                            {
                                // left is the running z offset from the -z edge to the start of
                                // segment i.
                                left += terrazza.widths[i - 1].vector.z * 1e-3f;
                            }

                            for (int y = 0; y < bearingDimensions; y++)
                            {
                                // No extension line at the first gap of a segment; the outer edge
                                // and the segment borders get theirs from the later width rows.
                                if (y > 0)
                                {
                                    float barDepth = 0;

                                    // When there are fewer depths than width segments, the first
                                    // depth is used for the extension line's start.
                                    if (terrazza.depths.Length > i)
                                    {
                                        barDepth = terrazza.depths[i].vector.z * 1e-3f;
                                    }
                                    else
                                    {
                                        barDepth = terrazza.depths[0].vector.z * 1e-3f;
                                    }

                                    linePositions.Add(new List<Vector3>() { new Vector3(barDepth, 0, projectWidth * -.5f + left + barSpacing * y), new Vector3(projectDepth + dimIndex * .5f, 0, projectWidth * -.5f + left + barSpacing * y) });
                                }
                                arrowLinePositions.Add(new List<Vector3>() { new Vector3(projectDepth + dimIndex * .5f, 0, projectWidth * -.5f + left + barSpacing * y), new Vector3(projectDepth + dimIndex * .5f, 0, projectWidth * -.5f + left + barSpacing * (y + 1)) });

                                texts.Add(new DINText()
                                {
                                    info = barDistance,
                                    pos = new Vector3(projectDepth + .5f * dimIndex, 0, projectWidth * -.5f + left + barSpacing * .5f + barSpacing * y),
                                    angles = underAngles
                                });
                            }
                        }

                        if (terrazza.widths.Length > 1)
                        {
                            dimIndex++;

                            left = 0;

                            for (int i = 0; i < terrazza.widths.Length; i++)
                            {
                                if (i > 0)
                                {
                                    left += terrazza.widths[i - 1].vector.z * 1e-3f;
                                }

                                // Borders between segments get an extension line; the outer edges
                                // are covered by the overall width row.
                                if (i > 0)
                                {
                                    float segmentDepth = 0;

                                    if (terrazza.depths.Length > i)
                                    {
                                        segmentDepth = terrazza.depths[i].vector.z * 1e-3f;
                                    }
                                    else
                                    {
                                        segmentDepth = terrazza.depths[0].vector.z * 1e-3f;
                                    }

                                    linePositions.Add(new List<Vector3>() { new Vector3(segmentDepth, 0, projectWidth * -.5f + left), new Vector3(projectDepth + dimIndex * .5f, 0, projectWidth * -.5f + left) });
                                }
                                arrowLinePositions.Add(new List<Vector3>() { new Vector3(projectDepth + dimIndex * .5f, 0, projectWidth * -.5f + left), new Vector3(projectDepth + dimIndex * .5f, 0, projectWidth * -.5f + left + terrazza.widths[i].vector.z * 1e-3f) });

                                texts.Add(new DINText()
                                {
                                    info = terrazza.widths[i].vector.z.ToString(),
                                    pos = new Vector3(projectDepth + dimIndex * .5f, 0, projectWidth * -.5f + left + terrazza.widths[i].vector.z * .5e-3f),
                                    angles = underAngles
                                });
                            }
                        }
                    }
                    else if (terrazza.cat == 4 && terrazza.widths[0].vector.z > 4500)
                    {
                        dimIndex = 1;

                        float halfWidth = terrazza.widths[0].vector.z * .5f * 1e-3f;

                        linePositions.Add(new List<Vector3>() { new Vector3(projectDepth, 0, 0), new Vector3(projectDepth + dimIndex * .5f, 0, 0) });
                        arrowLinePositions.Add(new List<Vector3>() { new Vector3(projectDepth + dimIndex * .5f, 0, projectWidth * -.5f), new Vector3(projectDepth + dimIndex * .5f, 0, 0) });
                        arrowLinePositions.Add(new List<Vector3>() { new Vector3(projectDepth + dimIndex * .5f, 0, 0), new Vector3(projectDepth + dimIndex * .5f, 0, projectWidth * .5f) });

                        texts.Add(new DINText()
                        {
                            info = (halfWidth * 1e3f).ToString(),
                            pos = new Vector3(projectDepth + dimIndex * .5f, 0, projectWidth * -.5f + halfWidth * .5f),
                            angles = underAngles
                        });
                        texts.Add(new DINText()
                        {
                            info = (halfWidth * 1e3f).ToString(),
                            pos = new Vector3(projectDepth + dimIndex * .5f, 0, halfWidth * .5f),
                            angles = underAngles
                        });
                    }

                    // The overall width always takes the outermost front row. For example, after a
                    // bar row and a segment row it sits at projectDepth + 1.5.
                    dimIndex++;

                    // The first depth starts the extension line at the -z edge and the last depth
                    // the one at the +z edge.
                    linePositions.Add(new List<Vector3>() { new Vector3(terrazza.depths[0].vector.z * 1e-3f, 0, projectWidth * -.5f), new Vector3(projectDepth + dimIndex * .5f, 0, projectWidth * -.5f) });
                    linePositions.Add(new List<Vector3>() { new Vector3(terrazza.depths[terrazza.depths.Length - 1].vector.z * 1e-3f, 0, projectWidth * .5f), new Vector3(projectDepth + dimIndex * .5f, 0, projectWidth * .5f) });
                    arrowLinePositions.Add(new List<Vector3>() { new Vector3(projectDepth + dimIndex * .5f, 0, projectWidth * -.5f), new Vector3(projectDepth + dimIndex * .5f, 0, projectWidth * .5f) });
                    texts.Add(new DINText()
                    {
                        info = (projectWidth * 1e3f).ToString(),
                        pos = new Vector3(projectDepth + dimIndex * .5f, 0, 0),
                        angles = underAngles
                    });
                    
                    // The top view's line counts vary, so the arrays are sized from the collected
                    // lists, which keeps lines[i] aligned with linePositions[i].
                    lines = new VectorLine[linePositions.Count];
                    arrowLines = new VectorLine[arrowLinePositions.Count];

                    for (int i = 0; i < texts.Count; i++)
                    {
                        ShowText(texts[i], i);
                    }

                    break;
                default:
                    break;
            }
        }

        // Turns each collected point pair into a 3D line. Extension lines use the "EndOnly" end
        // cap and dimension lines the "Arrow" cap, and both groups are put on layer 17.
        for (int i = 0; i < lines.Length; i++)
        {
            lines[i] = new VectorLine("Line", linePositions[i], ProjectController.Instance.LineTexture, ProjectController.Instance.lineWidth, LineType.Continuous);
            lines[i].endCap = "EndOnly";
            lines[i].Draw3D();
            lines[i].active = true;
            lines[i].layer = 17;
        }

        for (int i = 0; i < arrowLines.Length; i++)
        {
            arrowLines[i] = new VectorLine("ArrowLine", arrowLinePositions[i], ProjectController.Instance.lineWidth, LineType.Continuous);
            arrowLines[i].endCap = "Arrow";
            arrowLines[i].Draw3D();
            arrowLines[i].active = true;
            arrowLines[i].layer = 17;
        }

        return offset;
    }

    /// <summary>
    /// Unpacks a collected label into the positional overload, using the label's position in the
    /// list as its slot.
    /// </summary>
    void ShowText(DINText dinText, int index)
    {
        ShowText(index, dinText.info, dinText.pos, dinText.angles);
    }

    /// <summary>
    /// Makes label slot index visible, sets its text, moves its transform to pos in world space and
    /// sets its local rotation.
    /// </summary>
    void ShowText(int index, string info, Vector3 pos, Vector3 angles)
    {
        Texts[index].enabled = true;
        Texts[index].text = info;
        TextTransforms[index].position = pos;
        TextTransforms[index].localEulerAngles = angles;
    }

    /// <summary>
    /// Undoes everything Set built: destroys each drawn line through Vectrosity, empties both point
    /// lists so the next Set starts from index 0, and hides every label.
    /// </summary>
    public void Remove()
    {
        if (lines != null)
        {
            for (int i = 0; i < lines.Length; i++)
            {
                VectorLine.Destroy(ref lines[i]);
            }
        }

        if (arrowLines != null)
        {
            for (int i = 0; i < arrowLines.Length; i++)
            {
                VectorLine.Destroy(ref arrowLines[i]);
            }
        }

        linePositions.Clear();
        arrowLinePositions.Clear();

        for (int i = 0; i < Texts.Length; i++)
        {
            Texts[i].enabled = false;
        }
    }

    /// <summary>
    /// Destroying the component also removes its lines, so they do not remain in the scene without
    /// an owner.
    /// </summary>
    private void OnDestroy()
    {
        Remove();
    }

    private void OnDisable()
    {

    }

    /// <summary>
    /// Returns the roof girder height ukw (metres) plus a millimetre offset looked up by selected
    /// bearings, category, pitch band and girder index. For example, category 0 with pitch 12 and
    /// girder index 0 falls in the "&lt;= 15" band, giving 156, so the result is ukw + 0.156.
    /// </summary>
    float GetTopHeight(Terrazza terrazza, float ukw)
    {
        int topOffset = 0;
        // Selected bearings take precedence over the category table.
        if (terrazza.addOns.bearings.selected)
        {
            topOffset = 290;
        }
        else
        {
            switch (terrazza.cat)
            {
                case 0:
                case 1:
                    // Pitch bands are checked from low to high, so each band holds pitches above
                    // the previous limit up to its own; above 40 the last pair of values applies.
                    if (terrazza.pitch <= 5f)
                    {
                        if (terrazza.roofGirder.index == 0)
                        {
                            topOffset = 152;
                        }
                        else
                        {
                            topOffset = 192;
                        }
                    }
                    else if (terrazza.pitch <= 10f)
                    {
                        if (terrazza.roofGirder.index == 0)
                        {
                            topOffset = 153;
                        }
                        else
                        {
                            topOffset = 194;
                        }
                    }
                    else if (terrazza.pitch <= 15f)
                    {
                        if (terrazza.roofGirder.index == 0)
                        {
                            topOffset = 156;
                        }
                        else
                        {
                            topOffset = 197;
                        }
                    }
                    else if (terrazza.pitch <= 20f)
                    {
                        if (terrazza.roofGirder.index == 0)
                        {
                            topOffset = 159;
                        }
                        else
                        {
                            topOffset = 202;
                        }
                    }
                    else if (terrazza.pitch <= 25f)
                    {
                        if (terrazza.roofGirder.index == 0)
                        {
                            topOffset = 164;
                        }
                        else
                        {
                            topOffset = 208;
                        }
                    }
                    else if (terrazza.pitch <= 30f)
                    {
                        if (terrazza.roofGirder.index == 0)
                        {
                            topOffset = 171;
                        }
                        else
                        {
                            topOffset = 217;
                        }
                    }
                    else if (terrazza.pitch <= 35f)
                    {
                        if (terrazza.roofGirder.index == 0)
                        {
                            topOffset = 180;
                        }
                        else
                        {
                            topOffset = 229;
                        }
                    }
                    else if (terrazza.pitch <= 40f)
                    {
                        if (terrazza.roofGirder.index == 0)
                        {
                            topOffset = 192;
                        }
                        else
                        {
                            topOffset = 245;
                        }
                    }
                    else if (terrazza.roofGirder.index == 0)
                    {
                        topOffset = 208;
                    }
                    else
                    {
                        topOffset = 264;
                    }
                    break;
                case 2:
                    topOffset = 228;
                    break;
                case 3:
                    if (terrazza.addOns.housing.selected)
                    {
                        topOffset = 230;
                    }
                    else
                    {
                        topOffset = 166;
                    }
                    break;
                case 4:
                    topOffset = 157;
                    break;
                case 5:
                    // Category 5 adds nothing; a category outside 0 to 5 also keeps topOffset at
                    // 0.
                    topOffset = 0;
                    break;
            }
        }

        return ukw + topOffset * 1e-3f;
    }

    /// <summary>
    /// Computes the gap between roof bars as a string in metres. Categories 0 and 1 subtract 86 mm
    /// and category 2 subtracts 66 mm, then divide by the gap count. Any other category yields "0".
    /// </summary>
    string GetRoofBarDistance(int cat, int width, int count)
    {
        float distance = 0;
        switch (cat)
        {
            case 0:
            case 1:
                // Both operands are int, so the division already truncates. For example, width
                // 3000 and count 3 gives 2914 / 3 = 971, which becomes 0.971 below.
                distance = Mathf.FloorToInt((width - 86) / count);
                break;
            case 2:
                distance = Mathf.FloorToInt((width - 66) / count);
                break;
            case 3:
                break;
            case 4:
                break;
            case 5:
                break;
        }
        distance *= 1e-3f;
        string res = distance.ToString();
        // Values under 1 m are cut to five characters ("0", the separator and three digits), so
        // long float renderings are cut short.
        if (distance < 1 && res.Length > 5)
        {
            res = res.Substring(0, 5);
        }

        return res;
    }

    /// <summary>
    /// Returns the smallest z in metres; an empty array yields the starting value, 100 m.
    /// </summary>
    float Lowest(ConditionsVector[] conditionsVectors)
    {
        float lowest = 100000f;
        for (int i = 0; i < conditionsVectors.Length; i++)
        {
            lowest = Mathf.Min(lowest, conditionsVectors[i].vector.z);
        }
        return lowest * 1e-3f;
    }

    /// <summary>
    /// Starts at 0, so an empty array or all-negative values give 0.
    /// </summary>
    float Highest(ConditionsVector[] conditionsVectors)
    {
        float highest = 0;
        for (int i = 0; i < conditionsVectors.Length; i++)
        {
            highest = Mathf.Max(highest, conditionsVectors[i].vector.z);
        }
        return highest * 1e-3f;
    }

    /// <summary>
    /// Same as the vector overload, for plain millimetre ints.
    /// </summary>
    float Highest(int[] values)
    {
        float highest = 0;
        for (int i = 0; i < values.Length; i++)
        {
            highest = Mathf.Max(highest, values[i]);
        }
        return highest * 1e-3f;
    }

    /// <summary>
    /// Copies the z values, sorts them ascending as integers and only then converts each to metres.
    /// </summary>
    float[] SortVectors(ConditionsVector[] conditionsVectors)
    {
        int[] values = new int[conditionsVectors.Length];
        for (int i = 0; i < values.Length; i++)
        {
            values[i] = conditionsVectors[i].vector.z;
        }
        System.Array.Sort(values);
        float[] result = new float[values.Length];
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = values[i] * 1e-3f;
        }
        return result;
    }
}
