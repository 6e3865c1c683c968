/*
 * Places and configures the pillars of one set, with sizes in millimetres converted to metres by
 * 0.001. Init gives each pillar's select component its system and index. Set positions each used
 * pillar, scales it to the height above the wall, picks its mesh and discharge parts, and returns
 * the offsets through pillarOffsets.
 */
using UnityEngine;

public class PillarSystem : MonoBehaviour
{
    public Transform[] Pillars;
    public PillarType[] Types;
    public PillarSelect[] Selects;
    public GameObject[] SteelParts;
    public GameObject[] LedStripes;

    public void Init(int cat, int system)
    {
        for (int i = 0; i < Selects.Length; i++)
        {
            Selects[i].Set(new object[] { system, i });
        }
    }

    public void Set(Terrazza terrazza, PillarSet pillarSet, bool steelInGutter, int width, int depth, int height, int wallHeight, int typeIndex,
        int[] roofBarOffsets, bool cornerLeft, bool cornerRight, out float[] pillarOffsets)
    {
        int count = pillarSet.count.vector.z;
        float first = roofBarOffsets != null ? roofBarOffsets[0] : 0;
        float last = roofBarOffsets != null ? width + roofBarOffsets[1] : width;
        bool side = cornerLeft || cornerRight;
        pillarOffsets = new float[count];

        for (int i = 0; i < Pillars.Length; i++)
        {
            // Pillar objects beyond the set's count are hidden.
            if (i >= count)
            {
                Pillars[i].gameObject.SetActive(false);
                continue;
            }

            Pillar pillar = pillarSet.pillars[i];
            Pillars[i].gameObject.SetActive(!pillar.hidden);

            // On a corner side, pillars are spread along the depth at (i+1)/count: depth 3000 and
            // count 3 give 1000, 2000 and 3000. Otherwise they are spread between first and last:
            // width 6000 with roof bar offsets {100, -100} gives 100, 3000 and 5900, and a single
            // pillar stands at first.
            float offset = side ? depth * (i + 1f) / count : (count > 1 ? Mathf.Lerp(first, last, (float)i / (count - 1)) : first);
            if (pillar.useOffset.selected)
            {
                offset += pillar.sideOffset.vector.z;
            }
            pillarOffsets[i] = offset * 0.001f;

            // Side pillars stand in line at the first end with a left corner, otherwise at the
            // last end.
            float along = (cornerLeft ? first : last) * 0.001f;
            Pillars[i].localPosition = side ? new Vector3(offset * 0.001f, wallHeight * 0.001f, along) : new Vector3(depth * 0.001f, wallHeight * 0.001f, offset * 0.001f);
            // The pillar starts at the wall height and is scaled by the remaining height.
            Pillars[i].localScale = new Vector3(Pillars[i].localScale.x, (height - wallHeight) * 0.001f, Pillars[i].localScale.z);

            for (int j = 0; j < Types[i].meshes.Length; j++)
            {
                Types[i].meshes[j].SetActive(j == typeIndex);
            }
            for (int j = 0; j < Types[i].discharges.Length; j++)
            {
                // Discharge and no-discharge parts are switched opposite to each other, so exactly
                // one of the two sets shows.
                Types[i].discharges[j].SetActive(pillar.useDischarge.selected);
            }
            for (int j = 0; j < Types[i].noDischarges.Length; j++)
            {
                Types[i].noDischarges[j].SetActive(!pillar.useDischarge.selected);
            }
        }

        for (int i = 0; i < SteelParts.Length; i++)
        {
            SteelParts[i].SetActive(steelInGutter);
        }
    }

    public void LedStripe(int type)
    {
        for (int i = 0; i < LedStripes.Length; i++)
        {
            // Type 0 hides every stripe; type n shows stripe n-1, so type 2 shows index 1.
            LedStripes[i].SetActive(i == type - 1);
        }
    }
}
