/*
 * Builds the glazed sides of a terrazza from scaled panes. Set places each side at the outer
 * pillar of the first or last system, lifts it onto its wall and rebuilds its panes from scratch.
 * Before that, FitElements fits the side's W50 element list to the clear height and the depth.
 * AddPane then chains the panes along the side, each starting where the one before it ended.
 */
using UnityEngine;

public class TerrazzaUBE : MonoBehaviour
{
    public Transform[] Sides;
    public Transform Pane;

    public void Set(Terrazza terrazza, int overallWidth, float[][] pillarOffsets, int[] heights, float[] frontHeights)
    {
        int depth = terrazza.depths[0].vector.z;
        float[] lastPillars = pillarOffsets[pillarOffsets.Length - 1];
        // The left side sits at the first pillar of the first system. The right side sits at the
        // start of the last system plus its last pillar: an overall width of 8000 with a last
        // width of 4000 and a last pillar at 3.9 gives 4 + 3.9 = 7.9.
        float[] sidePositions = { pillarOffsets[0][0], (overallWidth - terrazza.widths[terrazza.widths.Length - 1].vector.z) * 0.001f + lastPillars[lastPillars.Length - 1] };

        for (int i = 0; i < Sides.Length; i++)
        {
            UnderSystem under = terrazza.ube.underSystems[i];
            int wall = terrazza.walls[i * 2].vector.z;
            // The clear height is measured from wall to front: a front of 2500 over a wall of 300
            // gives 2200.
            int clear = terrazza.heightFront.vector.z - wall;
            FitElements(under.fiftys[0], depth, clear);

            // Earlier panes are removed so that repeated calls do not stack them.
            for (int j = Sides[i].childCount - 1; j >= 0; j--)
            {
                Destroy(Sides[i].GetChild(j).gameObject);
            }
            Sides[i].localPosition = new Vector3(0, wall * 0.001f, sidePositions[i]);

            float along = 0;
            switch (under.classicType)
            {
                case 1:
                case 2:
                    int count = under.classicType == 1 ? under.classics[0].count.vector.z : under.sevenTeens[0].count.vector.z;
                    for (int j = 0; j < count; j++)
                    {
                        // Each pane gets an equal integer share of the depth at the full clear
                        // height: 3000 over 4 panes gives 750 each. A count of zero leaves the
                        // side empty.
                        along = AddPane(Sides[i], along, depth / count, clear);
                    }
                    break;
                case 3:
                    for (int j = 0; j < under.fiftys[0].elements.Length; j++)
                    {
                        along = AddPane(Sides[i], along, under.fiftys[0].elements[j].width.vector.z, under.fiftys[0].elements[j].height.vector.z);
                    }
                    break;
            }
        }
    }

    // As many elements as counted, none higher than the clear height; the automatic ones share what the others leave
    // of the depth
    private void FitElements(WFifty fifty, int depth, int clear)
    {
        // A count below the number of stored elements drops the extra ones; a count above it fills
        // up with new automatic elements.
        WFiftyElement[] elements = new WFiftyElement[fifty.count.vector.z];
        int fixedWidth = 0;
        int autoCount = 0;
        for (int i = 0; i < elements.Length; i++)
        {
            if (i < fifty.elements.Length)
            {
                elements[i] = fifty.elements[i];
            }
            else
            {
                elements[i] = new WFiftyElement
                {
                    autoWidth = true,
                    width = new ConditionsVector { key = "elementWidth" },
                    height = new ConditionsVector { key = "elementHeight", vector = new Vector3Int(0, clear, clear) }
                };
            }

            elements[i].width.vector.y = depth;
            elements[i].height.vector.y = clear;
            elements[i].height.vector.z = Mathf.Min(elements[i].height.vector.z, clear);
            if (elements[i].autoWidth)
            {
                autoCount++;
            }
            else
            {
                elements[i].width.vector.z = Mathf.Min(elements[i].width.vector.z, depth);
                fixedWidth += elements[i].width.vector.z;
            }
        }

        for (int i = 0; i < elements.Length; i++)
        {
            if (elements[i].autoWidth)
            {
                // Automatic elements split the remaining depth evenly, rounded down: a depth of
                // 3000 with one fixed element of 1200 gives two automatic ones 900 each. If the
                // fixed widths reach past the depth, the automatic ones get 0.
                elements[i].width.vector.z = Mathf.Max(0, depth - fixedWidth) / autoCount;
            }
        }

        fifty.elements = elements;
    }

    // A pane of that width and height after the last one; where the next one starts
    private float AddPane(Transform side, float along, int width, int height)
    {
        Transform pane = Instantiate(Pane, side);
        // The clone is switched on here, so the Pane template itself can stay inactive.
        pane.gameObject.SetActive(true);
        pane.localPosition = new Vector3(along, 0, 0);
        pane.localScale = new Vector3(width * 0.001f, height * 0.001f, pane.localScale.z);
        return along + width * 0.001f;
    }
}
