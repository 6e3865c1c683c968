/*
 * Fills one product group with a header, which has a language key and an icon, and then one button
 * per product cloned from ProductPrefab. The i-th button gets the i-th sprite and a click that
 * selects product startIndex + i in the given controller. Awnings show their name and Terrazza
 * products their key.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGroup : MonoBehaviour
{
    public LanguageEntry GroupName;
    public Image GroupIcon;
    public RectTransform ProductParent;
    public Button ProductPrefab;
    public Sprite[] ProductSprites;

    public void Set(Awning[] products, string groupKey, Sprite groupIcon, float height, AwningsController controller, int startIndex)
    {
        SetGroup(groupKey, groupIcon, height);
        for (int i = 0; i < products.Length; i++)
        {
            // Copied on each pass so that each click keeps its own number; with startIndex 4, the
            // third product (i 2) selects 6.
            int index = startIndex + i;
            AddProduct(products[i].name, i).onClick.AddListener(() => controller.SelectProduct(index));
        }
    }

    public void Set(Terrazza[] products, string groupKey, Sprite groupIcon, float height, TerrazzaController controller, int startIndex)
    {
        SetGroup(groupKey, groupIcon, height);
        for (int i = 0; i < products.Length; i++)
        {
            int index = startIndex + i;
            AddProduct(products[i].key, i).onClick.AddListener(() => controller.SelectProduct(index));
        }
    }

    private void SetGroup(string groupKey, Sprite groupIcon, float height)
    {
        GroupName.key = groupKey;
        LanguageController.Instance.AddEntry(GroupName);
        GroupIcon.sprite = groupIcon;
        ProductParent.sizeDelta = new Vector2(ProductParent.sizeDelta.x, height);
    }

    private Button AddProduct(string productName, int i)
    {
        Button product = Instantiate(ProductPrefab, ProductParent);
        // ProductSprites must hold at least as many sprites as the group has products.
        product.GetComponent<Image>().sprite = ProductSprites[i];
        product.GetComponentInChildren<Text>(true).text = productName;
        return product;
    }
}
