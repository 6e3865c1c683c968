/*
 * Shows one child section at a time, choosing only among those marked available.
 */
using UnityEngine;

public class InspectorSwitcher : MonoBehaviour
{
    bool[] availables = new bool[0];
    int actualIndex;

    public void SetAvailables(bool[] availables)
    {
        this.availables = availables;
    }

    public void Switch()
    {
        // If the remembered section is out of range or unavailable, the first available one is
        // used; availables {false, true, true} with index 0 gives 1, and none available gives -1,
        // so every child is hidden.
        if (actualIndex >= availables.Length || !availables[actualIndex])
        {
            actualIndex = System.Array.IndexOf(availables, true);
        }

        for (int i = 0; i < availables.Length && i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(i == actualIndex);
        }
    }

    // A section's header, clicked
    public void Open(int index)
    {
        // index must lie within availables.
        if (availables[index])
        {
            actualIndex = index;
            Switch();
        }
    }
}
