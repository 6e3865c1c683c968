/*
 * Lays out a building beside the awning from the sizes passed to Set. It shifts the whole object
 * along z to the left position, pushes the building back by the depth, stretches scalers, ground
 * slabs and outer walls to the width, and, when the building has windows, fills the wall with
 * evenly spaced door or window frames. ShowBuilding only toggles the building child and leaves the
 * layout as it is.
 */
using UnityEngine;

public class BuildingSystem : MonoBehaviour
{
    public Transform Building;
    public Transform GroundPlus;
    public Transform GroundMinus;
    public Transform[] Scalers;
    public Transform[] OffsetScalers;
    public Transform[] OuterWalls;
    public Transform[] Slidedoors;
    public Transform[] WindowDoors;
    public bool hasWindows;
    /// <summary>
    /// Depth already covered by the unscaled model; scalers get depth minus this, so depth 4 gives
    /// an x scale of 1 and depth 3 gives 0.
    /// </summary>
    readonly float standardDepth = 3;
    readonly float frameWidth = 1.5f;
    readonly float frontDepth = 0.2f;
    // type 0: window in outwall first
    public void Set(bool active, float width = 3, float depth = 3, float ext = 3, float leftPosition = 0, bool myHome = false, int type = 1)
    {
        gameObject.SetActive(active);
        if(active)
        {
            transform.localPosition = Vector3.forward * leftPosition;
            Building.localPosition = Vector3.right * -depth;
            for (int i = 0; i < OffsetScalers.Length; i++)
            {
                // Offset scalers start frontDepth further forward and are that much deeper, so
                // depth 4 gives an x scale of 1.2 at x = -0.2.
                OffsetScalers[i].localPosition = new Vector3(-frontDepth, OffsetScalers[i].localPosition.y, OffsetScalers[i].localPosition.z);
                OffsetScalers[i].localScale = new Vector3(-standardDepth + depth + frontDepth, OffsetScalers[i].localScale.y, width);
            }
            for (int i = 0; i < Scalers.Length; i++)
            {
                Scalers[i].localScale = new Vector3(-standardDepth + depth, Scalers[i].localScale.y, width);
            }
            GroundPlus.localScale = new Vector3(ext + 1, GroundPlus.localScale.y, width);
            GroundMinus.localScale = new Vector3(-standardDepth, GroundMinus.localScale.y, width);
            // Without windows, walls and frames keep whatever state they had; only the scaling
            // above applies.
            if (hasWindows)
            {
                if (myHome)
                {
                    // geteilt durch die fensterbreite -> sliding doors
                    int count = Mathf.FloorToInt(width / frameWidth);
                    // übrige breite / 2 -> ausenwand links und rechts
                    float outerWidth = (width - count * frameWidth) * 0.5f;

                    // Example: width 5 gives count 3 (5 / 1.5 = 3.33) and outerWidth (5 - 4.5) / 2
                    // = 0.25, so frames sit at z 0.25, 1.75 and 3.25 and the right wall at 5. Type
                    // 0 fills these slots with window doors and hides the sliding doors; any other
                    // type does the reverse.
                    switch (type)
                    {
                        case 0:
                            SetParts(outerWidth, count, WindowDoors, Slidedoors);
                            break;
                        default:
                            SetParts(outerWidth, count, Slidedoors, WindowDoors);
                            break;
                    }
                    OuterWalls[1].localPosition = Vector3.forward * width;
                }
                else
                {
                    // Outside the home layout, each of the two outer walls covers half the width,
                    // the second starts at the far edge, and all frames are hidden.
                    OuterWalls[0].localScale = new Vector3(OuterWalls[0].localScale.x, OuterWalls[0].localScale.y, width * 0.5f);
                    OuterWalls[1].localScale = new Vector3(OuterWalls[1].localScale.x, OuterWalls[1].localScale.y, width * 0.5f);
                    OuterWalls[1].localPosition = new Vector3(OuterWalls[1].localPosition.x, OuterWalls[1].localPosition.y, width);
                    for (int i = 0; i < WindowDoors.Length; i++)
                    {
                        WindowDoors[i].gameObject.SetActive(false);
                    }
                    for (int i = 0; i < Slidedoors.Length; i++)
                    {
                        Slidedoors[i].gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    public void ShowBuilding(bool isOn)
    {
        Building.gameObject.SetActive(isOn);
    }

    /// <summary>
    /// Every outer wall gets the leftover width. Frames past count are hidden, and if count exceeds
    /// the array, only the array's frames appear.
    /// </summary>
    void SetParts(float outerWidth, int count, Transform[] activeTransforms, Transform[] inactiveTransforms)
    {
        for (int i = 0; i < OuterWalls.Length; i++)
        {
            OuterWalls[i].gameObject.SetActive(true);
            OuterWalls[i].localScale = new Vector3(OuterWalls[i].localScale.x, OuterWalls[i].localScale.y, outerWidth);
        }
        for (int i = 0; i < activeTransforms.Length; i++)
        {
            if (i < count)
            {
                activeTransforms[i].gameObject.SetActive(true);
                activeTransforms[i].localPosition = Vector3.forward * (outerWidth + frameWidth * i);
            }
            else
            {
                activeTransforms[i].gameObject.SetActive(false);
            }
        }
        for (int i = 0; i < inactiveTransforms.Length; i++)
        {
            inactiveTransforms[i].gameObject.SetActive(false);
        }
    }
}
