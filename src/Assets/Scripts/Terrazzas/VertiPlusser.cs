using UnityEngine;

public class VertiPlusser : MonoBehaviour
{
    public void Set(Vertical[] verticals)
    {
    }

    public void Off()
    {
    }
}
