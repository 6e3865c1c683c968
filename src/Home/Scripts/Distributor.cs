/*
 * Spaces a row of Centers transforms along one local axis, z for Width and x for Extend or Depth,
 * with spacing and offsets in millimetres. It activates only as many centers as requested.
 * GetOffsets lays the row out through Set and reads back the first and last positions. Show and
 * Switch toggle the add-on objects and switchers.
 */
using UnityEngine;

public class Distributor : MonoBehaviour
{
    public ProjectController.Directions direction;
    public Transform[] Centers;
    public GameObject[] AddOnObjects;
    public AddOnSwitcher[] AddOnSwitchers;
    public bool useFirst;

    /// <summary>
    /// Lays out with firstOffset 0 and reads the positions back in mm. Example: count 3, distance
    /// 500, useFirst off puts centers at 0.5, 1.0 and 1.5, giving 500 and 1500. count must be at
    /// least 1, or offsets[0] is out of range; resultingCount always equals count.
    /// </summary>
    public int[] GetOffsets(int count, int distance, out int resultingCount)
    {
        int[] offsets = new int[count];

        Set(count, distance, 0);

        for (int i = 0; i < count; i++)
        {
            switch (direction)
            {
                case ProjectController.Directions.Width:
                    offsets[i] = Mathf.FloorToInt(Centers[i].localPosition.z * 1000);
                    break;
                case ProjectController.Directions.Extend:
                case ProjectController.Directions.Depth:
                    offsets[i] = Mathf.FloorToInt(Centers[i].localPosition.x * 1000);
                    break;
                default:
                    break;
            }
        }
        resultingCount = offsets.Length;
        if (count == 1)
        {
            // A single center is returned as both ends.
            return new int[] { offsets[0], offsets[0] };
        }
        else
        {
            return new int[] { offsets[0], offsets[count - 1] };
        }
    }

    /// <summary>
    /// Millimetres become metres through 0.001. Without useFirst, center i sits at firstOffset +
    /// (i+1)·distance. With it, Centers[0] is pinned at firstOffset and count grows by one.
    /// Example: firstOffset 100 and distance 400 place 0.1, 0.5 and 0.9.
    /// </summary>
    public void Set(int count, int distance, int firstOffset)
    {
        int startPoint = 0;
        
        if(useFirst)
        {
            startPoint = 1;
            count++;

            switch (direction)
            {
                case ProjectController.Directions.Width:
                    Centers[0].localPosition = new Vector3(Centers[0].localPosition.x, Centers[0].localPosition.y, firstOffset * 0.001f);
                    break;
                case ProjectController.Directions.Extend:
                case ProjectController.Directions.Depth:
                    Centers[0].localPosition = new Vector3(firstOffset * 0.001f, Centers[0].localPosition.y, Centers[0].localPosition.z);
                    break;
                default:
                    break;
            }
        }

        for (int i = startPoint; i < Centers.Length; i++)
        {
            // Inactive centers are still moved below; with useFirst the loop starts at 1, so
            // Centers[0] keeps its active state.
            Centers[i].gameObject.SetActive(i < count);

            float x = firstOffset * 0.001f + (i - startPoint + 1) * distance * 0.001f;

            switch (direction)
            {
                case ProjectController.Directions.Width:
                    Centers[i].localPosition = new Vector3(Centers[i].localPosition.x, Centers[i].localPosition.y, x);
                    break;
                case ProjectController.Directions.Extend:
                case ProjectController.Directions.Depth:
                    Centers[i].localPosition = new Vector3(x, Centers[i].localPosition.y, Centers[i].localPosition.z);
                    break;
                default:
                    break;
            }
        }
    }

    public void Show(bool isOn)
    {
        for (int i = 0; i < AddOnObjects.Length; i++)
        {
            AddOnObjects[i].SetActive(isOn);
        }
    }

    public void Switch(bool isOn)
    {
        for (int i = 0; i < AddOnSwitchers.Length; i++)
        {
            AddOnSwitchers[i].Switch(isOn);
        }
    }
}
