/*
 * Fills one group of the colour and fabric menu with a translated heading, an optional info line
 * and one button per entry under ItemParent. SetColors and SetFabrics both call SetGroup first and
 * then AddItem for each entry. They wire each button to ColorFabricController, passing the chosen
 * entry and its context as an object array.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorFabricGroup : MonoBehaviour
{
    public LanguageEntry GroupName;
    public LanguageEntry GroupInfo;
    public RectTransform ItemParent;
    public Button ColorPrefab;
    public Button FabricPrefab;

    // A button per colour of the set, showing the colour and its name
    public void SetColors(FenveroColor[] colors, int setIndex, string id, GameObject group)
    {
        SetGroup(id, null);
        for (int i = 0; i < colors.Length; i++)
        {
            FenveroColor color = colors[i];
            // The loop variable is copied so that each listener keeps its own position; the lambda
            // would otherwise capture the single shared i and see its final value.
            int index = i;
            Button item = AddItem(ColorPrefab, color.name);
            item.GetComponent<Image>().color = ColorFabricController.Instance.GetColor(color);
            item.onClick.AddListener(() => ColorFabricController.Instance.SelectColor(new object[] { color, index }));
        }
    }

    // A button per fabric of the group, showing its texture and its name
    public void SetFabrics(FabricGroup group, string key, string infoKey, int menuType, GameObject groupObject)
    {
        SetGroup(key, infoKey);
        for (int i = 0; i < group.fabrics.Length; i++)
        {
            FenveroFabric fabric = group.fabrics[i];
            Button item = AddItem(FabricPrefab, fabric.name);
            RawImage preview = item.GetComponent<RawImage>();
            // The front texture goes to the preview through the controller, while the back texture
            // is loaded here from Resources under fabrics/<group path>/<back name>.
            ColorFabricController.Instance.GetTexture(group.path, fabric.front, null, preview);
            Texture backTexture = null;
            // With no back name, or a failed load (the as-cast yields null), backTexture stays
            // null in the payload.
            if (!string.IsNullOrEmpty(fabric.back))
            {
                backTexture = Resources.Load("fabrics/" + group.path + "/" + fabric.back, typeof(Texture)) as Texture;
            }
            // preview.texture is read when the button is clicked, not when it is built, so the
            // payload carries whatever the preview holds at that moment.
            item.onClick.AddListener(() => ColorFabricController.Instance.SelectFabric(new object[] { fabric, group, preview.texture, backTexture }));
        }
    }

    private void SetGroup(string nameKey, string infoKey)
    {
        GroupName.key = nameKey;
        LanguageController.Instance.AddEntry(GroupName);
        // A null infoKey hides the info line; SetColors always passes null, so colour groups never
        // show one.
        GroupInfo.gameObject.SetActive(infoKey != null);
        if (infoKey != null)
        {
            GroupInfo.key = infoKey;
            LanguageController.Instance.AddEntry(GroupInfo);
        }
    }

    // The item is named after its colour or fabric, which the search reads
    private Button AddItem(Button prefab, string itemName)
    {
        Button item = Instantiate(prefab, ItemParent);
        item.name = itemName;
        // Passing true lets the search reach the label even while its object is inactive.
        item.GetComponentInChildren<Text>(true).text = itemName;
        return item;
    }
}
