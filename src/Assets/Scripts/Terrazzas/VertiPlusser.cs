using UnityEngine;

// VertiPlus of the verticals: a part for each vertical, shown where that vertical is selected.
public class VertiPlusser : MonoBehaviour
{
    public GameObject[] Parts;

    public void Set(Vertical[] verticals)
    {
        for (int i = 0; i < Parts.Length; i++)
        {
            Parts[i].SetActive(i < verticals.Length && verticals[i].selected);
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
