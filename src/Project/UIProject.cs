using UnityEngine;

public class UIProject : MonoBehaviour
{
    public void Set(Project project, int index, Sprite icon)
    {
    }

    public void Select(bool isSelected)
    {
    }
}
