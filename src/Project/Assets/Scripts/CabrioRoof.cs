/*
 * Positions the folding bars of a fabric roof for a width, extension and system index, reading and
 * writing millimetre values on the shared TerrazzaRoof entry and placing transforms in metres. Set
 * sizes the extra arms, computes the packed bar stack, moves the front bar to the requested
 * extension, then drags or pushes the middle bars depending on whether the front bar last moved
 * out or in. Bar state persists between calls; enabling the object or changing the width or
 * extension resets the bars to the packed stack.
 */
using UnityEngine;

public class CabrioRoof : MonoBehaviour
{
    public Transform[] Bars;
    public Wobble[] Wobbles;
    public Transform FrontBar;
    public Wobble FrontWobble;
    public Transform WallbarFabricPos;
    [Space(20)]
    public Distributor AdditionalBars;
    [Space(20)]
    public Transform BackRoofFront;
    public Transform BackRoofScaler;

    /// <summary>
    /// backX is the packed layout; startX holds the positions bars move from, either backX after a
    /// reset or the bars' current positions.
    /// </summary>
    float[] backX;
    float[] startX;

    const int minAdditionalArmWidth = 4500;
    const float barGap = 0.035f;
    const float smallBarX = 0.045f;
    const float largeBarX = 0.08f;
    const int barEndOffset = 70;
    const float backRoofPositionOffset = 0.119f;
    const float backRoofScaleOffset = -0.102f;

    int lastInOut;
    int lastExtend;
    int lastWidth;

    void OnEnable()
    {
        init = true;
    }

    public void Set(TerrazzaRoof roof, int width, int extend, int system)
    {
        // The far end of travel stops barEndOffset (70 mm) short of the extension.
        roof.inOuts[system].vector.y = extend - barEndOffset;
        int profileCount = roof.transportProfiles[system].vector.z;
        // Widths above 4500 mm need at least three transport profiles, otherwise exactly two; only
        // those beyond two go to AdditionalBars, with half the width.
        if (width > minAdditionalArmWidth)
        {
            profileCount = Mathf.Max(3, profileCount);
        }
        else
        {
            profileCount = 2;
        }
        roof.transportProfiles[system].vector.z = profileCount;
        profileCount -= 2;
        AdditionalBars.Set(profileCount, width / 2, 0);
        int barCount = GetFabricPacks(extend);
        backX = BackPositions(barCount, roof.inOuts[system].vector.x * 0.001f);
        // A reset starts from the packed stack and sends the front bar to 500 mm short of the
        // extension.
        if (init || extend != lastExtend || width != lastWidth)
        {
            init = true;
            startX = backX;
            lastExtend = extend;
            lastWidth = width;
            // hier sind wir im init
            roof.inOuts[system].vector.z = extend - 500;
        }
        else
        {
            startX = StartPositions(barCount, roof.inOuts[system].vector.x * 0.001f);
        }

        float outerPosition = roof.inOuts[system].vector.x;
        // Spacing at full extension: x 0, extend 3000 (y 2930) and 4 bars give 732.5 mm, 0.7325 m
        // after conversion.
        float barDistance = (roof.inOuts[system].vector.y - outerPosition) / barCount;
        outerPosition *= 0.001f;
        barDistance *= 0.001f;

        BackRoofFront.localPosition = new Vector3(backX[backX.Length - 1] + backRoofPositionOffset, BackRoofFront.localPosition.y, BackRoofFront.localPosition.z);
        BackRoofScaler.localScale = new Vector3(backX[backX.Length - 1] + backRoofScaleOffset, BackRoofScaler.localScale.y, BackRoofScaler.localScale.z);

        // The front bar never sits behind the end of the packed stack.
        FrontBar.localPosition = new Vector3(Mathf.Max(backX[backX.Length - 1], roof.inOuts[system].vector.z * 0.001f), FrontBar.localPosition.y, FrontBar.localPosition.z);

        SetBarPositions(startX, width * 0.001f, barDistance);

        // A rising inOut z counts as moving out and a falling one as moving in. Equal values keep
        // the previous direction, and a reset always counts as out.
        if (lastInOut - roof.inOuts[system].vector.z < 0)
        {
            lastDir = LastDirection.Out;
        }
        else if (lastInOut - roof.inOuts[system].vector.z > 0)
        {
            lastDir = LastDirection.In;
        }
        if (init)
        {
            init = false;
            lastDir = LastDirection.Out;
        }


        if (lastDir == LastDirection.Out)
        {
            // Moving out, each bar trails the front bar by barDistance per step but never falls
            // behind its start position.
            for (int i = 1; i < barCount; i++)
            {
                float x = Mathf.Max(startX[i], FrontBar.localPosition.x - barDistance * i);
                Bars[i].localPosition = new Vector3(x, Bars[i].localPosition.y, Bars[i].localPosition.z);
            }
        }
        else
        {
            // Moving in, each bar is pushed toward its packed spacing behind the front bar but
            // never moves past its start position.
            for (int i = 1; i < barCount; i++)
            {
                Bars[i].localPosition = new Vector3(Mathf.Min(startX[i], FrontBar.localPosition.x - 0.04f - 0.0225f - (smallBarX) * (i - 1) - barGap * i), Bars[i].localPosition.y, Bars[i].localPosition.z);
            }

        }
        lastInOut = roof.inOuts[system].vector.z;
    }

    enum LastDirection { In, Out }
    LastDirection lastDir = LastDirection.Out;

    bool init = true;

    /// <summary>
    /// Example: 4 bars from offset 0 put the stack end at 0.14 + 0.135 + 0.08 = 0.355 and bars 1 to
    /// 3 at 0.2575, 0.1775 and 0.0975. Bars from index barCount onward are hidden. Each wobble
    /// takes the next one's fabric position, and the last takes the wall bar's.
    /// </summary>
    float[] BackPositions(int barCount, float startOffset = 0)
    {
        float[] xPositions = new float[barCount + 1];
        xPositions[0] = startOffset;
        xPositions[xPositions.Length - 1] = startOffset + barGap * barCount + smallBarX * (barCount - 1) + largeBarX;
        for (int i = 1; i < Bars.Length; i++)
        {
            if (i < barCount)
            {
                xPositions[i] = xPositions[xPositions.Length - 1] - 0.04f - 0.0225f - barGap * i - smallBarX * (i - 1);
                Bars[i].gameObject.SetActive(true);
            }
            else
            {
                Bars[i].gameObject.SetActive(false);
            }
        }
        FrontWobble.SetLastFabricPosition(Wobbles[0].MyLastFabricPosition);
        for (int i = 0; i < barCount - 2; i++)
        {
            Wobbles[i].SetLastFabricPosition(Wobbles[i + 1].MyLastFabricPosition);
        }
        Wobbles[barCount - 2].SetLastFabricPosition(WallbarFabricPos);
        return xPositions;
    }

    float[] StartPositions(int barCount, float startOffset)
    {
        float[] xPositions = new float[barCount + 1];
        xPositions[0] = startOffset;
        for (int i = 1; i < xPositions.Length; i++)
        {
            xPositions[i] = Bars[i].localPosition.x;
        }
        return xPositions;
    }

    /// <summary>
    /// Bars need barCount + 1 entries and Wobbles barCount - 1. Inner wobbles get the spacing less
    /// one small bar; the front wobble gets it less 0.0625 (0.04 + 0.0225).
    /// </summary>
    void SetBarPositions(float[] xPos, float fabricWidth, float maxBarDistance)
    {
        Bars[0].gameObject.SetActive(true);
        Bars[0].localPosition = new Vector3(xPos[0], Bars[0].localPosition.y, Bars[0].localPosition.z);
        for (int i = 1; i < xPos.Length; i++)
        {
            Bars[i].localPosition = new Vector3(xPos[i], Bars[i].localPosition.y, Bars[i].localPosition.z);
        }
        for (int i = 0; i < xPos.Length - 2; i++)
        {
            Wobbles[i].Set(fabricWidth, maxBarDistance - smallBarX);
        }
        FrontWobble.Set(fabricWidth, maxBarDistance - 0.0625f);
    }

    /// <summary>
    /// One pack is added every 645 mm above 2400: 3000 gives 4, and anything over 6270 gives 10.
    /// </summary>
    int GetFabricPacks(int extend)
    {
        int count = 0;
        if (extend <= 2400)
        {
            count = 3;
        }
        else if (extend <= 3045)
        {
            count = 4;
        }
        else if (extend <= 3690)
        {
            count = 5;
        }
        else if (extend <= 4335)
        {
            count = 6;
        }
        else if (extend <= 4980)
        {
            count = 7;
        }
        else if (extend <= 5625)
        {
            count = 8;
        }
        else if (extend <= 6270)
        {
            count = 9;
        }
        else
        {
            count = 10;
        }
        return count;
    }

}
