/*
 * Switches between the intro and the menus. Set binds one button per menu of the current product
 * kind. ActivateMenus hides every menu, shows the chosen one and makes its button inactive.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuSwitcher : MonoBehaviour
{
    public GameObject IntroUI;
    public GameObject MenuUI;
    public GameObject[] AwningMenus;
    public GameObject[] TerrazzaMenus;
    public Button[] MenuButtons;

    public void Set()
    {
        bool isTerrazza = ProjectController.Instance.isTerrazza;
        int menuCount = isTerrazza ? TerrazzaMenus.Length : AwningMenus.Length;

        for (int i = 0; i < MenuButtons.Length; i++)
        {
            // isTerrazza and the index copy are captured when the buttons are bound, so Set must
            // run again whenever the product kind changes.
            int index = i;

            MenuButtons[i].gameObject.SetActive(i < menuCount);
            MenuButtons[i].onClick.RemoveAllListeners();
            MenuButtons[i].onClick.AddListener(() => ActivateMenus(true, isTerrazza, index));
        }
    }

    public void ActivateMenus(bool active, bool isTerrazza, int index)
    {
        IntroUI.SetActive(!active);
        MenuUI.SetActive(active);

        for (int i = 0; i < AwningMenus.Length; i++)
        {
            AwningMenus[i].SetActive(false);
        }

        for (int i = 0; i < TerrazzaMenus.Length; i++)
        {
            TerrazzaMenus[i].SetActive(false);
        }

        for (int i = 0; i < MenuButtons.Length; i++)
        {
            // When called with active false and index 0, as Intro.Restart does, the first button
            // is still left non-interactable.
            MenuButtons[i].interactable = i != index;
        }

        if (active)
        {
            if (isTerrazza)
            {
                TerrazzaMenus[index].SetActive(true);
            }
            else
            {
                AwningMenus[index].SetActive(true);
            }
        }
    }
}
