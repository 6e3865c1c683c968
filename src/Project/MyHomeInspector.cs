/*
 * Fills the eight items of the house inspector from a MyHome. The texture dropdowns list every
 * group's textures in one flat list. Index turns a stored group and texture into a position in
 * that list, and Pick turns a chosen position back into a group and texture.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MyHomeInspector : MonoBehaviour
{
    public InspectorItem[] Items;

    readonly string[][] types = new string[][]
    {
        new string[] { "Window doors", "Sliding doors" },
        new string[] { "Fenstertüren", "Schiebetüren" },
        new string[] { "Portes-fenêtres", "Portes coulissantes" },
        new string[] { "Openslaande deuren", "Schuifdeuren" }
    };

    public void Set(MyHome myHome)
    {
        MyHomeController controller = MyHomeController.Instance;
        Items[0].SetDropdown(index => Change(home => Pick(controller.WallTextures, index, out home.wallGroup, out home.wall)),
            Options(controller.WallTextures), Index(controller.WallTextures, myHome.wallGroup, myHome.wall), "wall");
        Items[1].SetDropdown(index => Change(home => Pick(controller.GroundTextures, index, out home.groundGroup, out home.ground)),
            Options(controller.GroundTextures), Index(controller.GroundTextures, myHome.groundGroup, myHome.ground), "ground");
        // The rows of types follow the language index, and the chosen position becomes the house
        // type directly.
        Items[2].SetDropdown(index => Change(home => home.type = index), types[LanguageController.Instance.actualLng], myHome.type, "houseType");
        Items[3].SetColorButton(1, myHome.window, "windowColor");
        // The sun sliders go straight to the controller. It stores the value and updates the
        // light, without the undo step and refresh that Change adds.
        Items[4].SetSlider(controller.SunDirection, 360, myHome.sunDir, "sunDirection");
        Items[5].SetSlider(controller.SunIntensity, 1, myHome.sunInt, "sunIntensity");
        Items[6].SetToggle(isOn => Change(home => home.hide.selected = isOn), myHome.hide.selected, "hideHouse");
        Items[7].SetVoidButton(PictureComposer.Instance.OpenUI, null, null, "photoMontage", null, null);
        LanguageController.Instance.Refresh();
    }

    private void Change(Action<MyHome> change)
    {
        // Undo is recorded before the change so that it holds the previous state.
        ProjectController.Instance.AddUndo();
        change(ProjectController.Instance.actualProject.myHome);
        ProjectController.Instance.RefreshMyHome(true);
    }

    // The textures of all groups in one list, by their names
    private string[] Options(TextureGroup[] groups)
    {
        List<string> options = new List<string>();
        for (int i = 0; i < groups.Length; i++)
        {
            for (int j = 0; j < groups[i].textures.Length; j++)
            {
                options.Add(groups[i].textures[j].name);
            }
        }
        return options.ToArray();
    }

    private int Index(TextureGroup[] groups, int group, int texture)
    {
        // With group sizes of 3 and 4, group 1 texture 2 gives 3 + 2 = 5.
        int index = texture;
        for (int i = 0; i < group; i++)
        {
            index += groups[i].textures.Length;
        }
        return index;
    }

    private void Pick(TextureGroup[] groups, int index, out int group, out int texture)
    {
        group = 0;
        // Reversing that example, 5 skips the 3 textures of group 0 and leaves texture 2 of group
        // 1. An index at or past the total runs past the groups array, but the options list comes
        // from the same groups, so this cannot happen through the dropdown.
        while (index >= groups[group].textures.Length)
        {
            index -= groups[group].textures.Length;
            group++;
        }
        texture = index;
    }
}
