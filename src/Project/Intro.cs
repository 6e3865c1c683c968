/*
 * Intro screen. Restart clears the project, shows the intro with all menus closed and reloads the
 * project list. GetCustomerName returns the typed name.
 */
using UnityEngine;
using UnityEngine.UI;

public class Intro : MonoBehaviour
{
    public InputField CustomerName;

    public void Restart()
    {
        ProjectController.Instance.ClearProject();
        ProjectController.Instance.MenuSwitcherScript.ActivateMenus(false, false, 0);
        ProjectController.Instance.LoadAllProjects();
    }

    public string GetCustomerName()
    {
        return CustomerName.text;
    }
}
