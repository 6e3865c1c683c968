/*
 * Shows the side walls of one system in a row and sets their heights; the outer walls appear only
 * at the ends of the row.
 */
using UnityEngine;

public class WallSystem : MonoBehaviour
{
    public Transform[] Walls;

    bool[] sides = { true, true, true };

    public void Init(int systemsCount, int system)
    {
        // With 3 systems, system 0 keeps walls 0 and 1, system 1 keeps only wall 1, and system 2
        // keeps walls 1 and 2.
        sides = new bool[] { system == 0, true, system == systemsCount - 1 };
    }

    public void Set(ConditionsVector[] walls)
    {
        for (int i = 0; i < Walls.Length; i++)
        {
            int height = walls[i].vector.z;
            // A height of zero hides the wall, yet its scale is still written.
            Walls[i].gameObject.SetActive(sides[i] && height > 0);
            Walls[i].localScale = new Vector3(Walls[i].localScale.x, height * 0.001f, Walls[i].localScale.z);
        }
    }
}
