/*
 * Shows each part whose vertical at the same index is selected, so verticals must be at least as
 * long as Parts. Off hides them all.
 */
using UnityEngine;

public class VertiPlusser : MonoBehaviour
{
    public GameObject[] Parts;

    public void Set(Vertical[] verticals)
    {
        for (int i = 0; i < Parts.Length; i++)
        {
            Parts[i].SetActive(verticals[i].selected);
        }
    }

    public void Off()
    {
        for (int i = 0; i < Parts.Length; i++)
        {
            Parts[i].SetActive(false);
        }
    }
}
