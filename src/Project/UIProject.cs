/*
 * One entry of the project list. Set shows the project's name and icon, rebinds the click to
 * select project index and clears the highlight, which Select toggles.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIProject : MonoBehaviour
{
    public Text Title;
    public Image Icon;
    public Image Selection;
    public Button ProjectButton;

    public void Set(Project project, int index, Sprite icon)
    {
        Title.text = project.name;
        Icon.sprite = icon;

        ProjectButton.onClick.RemoveAllListeners();
        ProjectButton.onClick.AddListener(() => ProjectController.Instance.SelectProject(index));

        Select(false);
    }

    public void Select(bool isSelected)
    {
        Selection.gameObject.SetActive(isSelected);
    }
}
