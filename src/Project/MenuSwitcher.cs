using UnityEngine;

public class MenuSwitcher : MonoBehaviour
{
    public void Set()
    {
    }

    public void ActivateMenus(bool active, bool isTerrazza, int index)
    {
    }
}
