/*
 * Singleton for the volant of the current product. On each access, ProjectController's isTerrazza
 * chooses between the awning's volant and the terrazza's add-on. The controller builds the type
 * menu and forwards visibility and angle to the VolantPlusSetter array that the awning setup hands
 * it. After each edit it refreshes the matching product.
 */
using UnityEngine;

public class VolantController : MonoBehaviour
{
    public VolantPlusSetter[] PlusSetters;
    public Sprite[] VolantSprites;
    public readonly string[] volantKeys = new string[] { "None", "volantShape1", "volantShape2", "volantShape3", "volantShape4", "VolantPlus" };
    [Space(20)]
    public GameObject VolantUI;
    public InspectorItem[] TypeItems;

    public static VolantController Instance;

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
        }
    }

    private void OnApplicationQuit()
    {
        Instance = null;
    }

    // The menu of the product's volant types
    public void Set()
    {
        AwningVolant volant = ActualVolant();
        for (int i = 0; i < TypeItems.Length; i++)
        {
            int type = i;
            // Items whose index is not among the allowed types are hidden but still bound. type is
            // copied so that each lambda keeps its own index.
            TypeItems[i].gameObject.SetActive(System.Array.IndexOf(volant.allowedTypes, i) >= 0);
            TypeItems[i].SetVoidButton(() => SelectType(type), VolantSprites[i], null, volantKeys[i], null, null);
        }
    }

    // The roll-down volants hang plumb below a front tilted by angle
    public void SetVertical(float angle)
    {
        for (int i = 0; i < PlusSetters.Length; i++)
        {
            PlusSetters[i].SetVertical(angle);
        }
    }

    public void ShowPlus(int index, bool isOn, bool extended)
    {
        PlusSetters[index].Show(isOn, extended, ActualVolant().inOut);
    }

    public void ShowMenu()
    {
        VolantUI.SetActive(true);
    }

    public void SwitchExtend(int index)
    {
        ProjectController.Instance.AddUndo();
        AwningVolant volant = ActualVolant();
        volant.ext = index;
        // The inOut follows the chosen extension: index 1 with possibleExt {0, 1200, 1800} gives
        // 1200.
        volant.inOut = volant.possibleExt[index];
        Refresh();
    }

    public void IndexInOut(object[] message)
    {
        // message[1] must be a boxed float. It is truncated, so 1234.7 becomes 1234, and unlike
        // the other edits no undo step is recorded.
        ActualVolant().inOut = (int)(float)message[1];
        Refresh();
    }

    private void SelectType(int type)
    {
        VolantUI.SetActive(false);
        ProjectController.Instance.AddUndo();
        ActualVolant().type = type;
        Refresh();
    }

    private AwningVolant ActualVolant()
    {
        if (ProjectController.Instance.isTerrazza)
        {
            return ProjectController.Instance.actualProject.terrazza.addOns.volant;
        }
        return ProjectController.Instance.actualProject.awning.volant;
    }

    private void Refresh()
    {
        if (ProjectController.Instance.isTerrazza)
        {
            ProjectController.Instance.RefreshTerrazza(true);
        }
        else
        {
            ProjectController.Instance.RefreshAwning(true);
        }
    }
}
