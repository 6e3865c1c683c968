/*
 * Shapes a roof from sizes in millimetres. Set spreads the frames across the width and stretches
 * each one to extend plus overhang. It also hides the front piece for a single front and copies
 * each vent choice onto the vent object at the same index. AddToggleBehavior switches on every
 * vent icon collider.
 */
using UnityEngine;

public class RoofSystem : MonoBehaviour
{
    public Distributor Frames;
    public GameObject Front;
    public GameObject[] Vents;
    public BoxCollider[] VentIcons;

    public void AddToggleBehavior(TerrazzaController controller, int system)
    {
        for (int i = 0; i < VentIcons.Length; i++)
        {
            VentIcons[i].enabled = true;
        }
    }

    public void Set(int overallDepth, int extend, int overhang, int width, int roofCount, bool singleFront, VentInfo[] vents)
    {
        // One frame centered in each width / roofCount section.
        int distance = width / Mathf.Max(1, roofCount);
        // The sizes are integers: a width of 6000 with 2 roofs gives a distance of 3000 and an
        // offset of -1500. Max(1, …) keeps a roof count of zero from dividing by zero.
        Frames.Set(roofCount, distance, -distance / 2);
        for (int i = 0; i < Frames.Centers.Length; i++)
        {
            Transform frame = Frames.Centers[i];
            frame.localScale = new Vector3((extend + overhang) * 0.001f, frame.localScale.y, frame.localScale.z);
        }

        Front.SetActive(!singleFront);

        // vents must hold at least as many entries as Vents.
        for (int i = 0; i < Vents.Length; i++)
        {
            Vents[i].SetActive(vents[i].selected);
        }
    }
}
