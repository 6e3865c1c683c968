/*
 * Drives the terrazza's shadowing: it rolls vertical fabrics out on the model, builds the Plaza
 * Viva combination menu and takes the inspectors' shadowing messages. Selections and typed values
 * go through TerrazzaController.Change, so they record undo and refresh. Slider moves for subs and
 * tops write their value and refresh without undo, while slider moves for verticals and roofs only
 * move the model. Vertical indices run left, right, then fronts, and VerticalFabric resolves them
 * against the model's VerticalShadow.
 */
using UnityEngine;

public class ShadowingController : MonoBehaviour
{
    public Sprite[] PlazaVivaCombis;
    /// <summary>
    /// Message keys of the menu rows, one per combination. CombiItems must not be longer than this
    /// array or PlazaVivaCombis.
    /// </summary>
    public readonly string[] combiKeys = new string[] { "None", "combiFrontLeftRight", "combiLeftRight", "combiFrontLeft", "combiFrontRight", "left", "right", "front", "combiFront2" };
    public readonly float verticalSliderOffset = 200;
    [Space(20)]
    public GameObject CombiUI;
    public InspectorItem[] CombiItems;

    // Plaza Viva's verticals keep no height; their sliders start here
    public readonly int pvInOut = 1000;

    public static ShadowingController Instance;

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

    // The verticals' fabrics rolled out to their preview heights
    public void ResetVerticals()
    {
        // A model without vertical shadows has nothing to roll out.
        if (TerrazzaController.Instance.actualTerrazzas.VerticalShadowSystem == null)
        {
            return;
        }

        Vertical[] verticals = ProjectController.Instance.actualProject.terrazza.shadowing.verticals;
        // Left, right and up to two fronts
        for (int i = 0; i < 4; i++)
        {
            Extender fabric = VerticalFabric(i);
            if (fabric != null)
            {
                // Without a stored vertical at this index, the Plaza Viva start value is used.
                fabric.InOut(verticals != null && i < verticals.Length ? verticals[i].inOut : pvInOut);
            }
        }
    }

    // The menu's rows, the actual combination not to choose again
    public void SetCombiMenu()
    {
        int actual = ProjectController.Instance.actualProject.terrazza.shadowing.pvCombi.combi;
        for (int i = 0; i < CombiItems.Length; i++)
        {
            // Each row needs its own copy, because the lambdas would otherwise all see the loop's
            // final i.
            int combi = i;
            CombiItems[i].SetVoidButton(() => SelectCombi(combi), PlazaVivaCombis[i], null, combiKeys[i], null, null);
            // The row of the current combination is disabled.
            CombiItems[i].ValueButton.interactable = i != actual;
        }
    }

    public void ShowCombiMenu()
    {
        CombiUI.SetActive(true);
    }

    public void RoofsInOut(object[] message)
    {
        // message holds an int index and a boxed float; only the model moves, and nothing is
        // stored.
        TerrazzaController.Instance.actualTerrazzas.InOut((int)message[0], (float)message[1]);
    }

    public void VerticalsInOut(object[] message)
    {
        int index = (int)message[0];
        float value = (float)message[1];
        Vertical[] verticals = ProjectController.Instance.actualProject.terrazza.shadowing.verticals;
        if (verticals != null)
        {
            // The value is stored truncated to an int and the project is marked dirty, with no
            // undo or refresh, while the fabric follows the float value. index must map to a
            // fabric, since VerticalFabric returns null past the last front.
            verticals[index].inOut = (int)value;
            ProjectController.Instance.isDirty = true;
        }

        VerticalFabric(index).InOut(value);
    }

    public void SelectSubber(object[] message)
    {
        TerrazzaController.Instance.Change(terrazza => terrazza.shadowing.subs[(int)message[0]].selected = (bool)message[1]);
    }

    public void SelectLed(object[] message)
    {
        TerrazzaController.Instance.Change(terrazza => terrazza.shadowing.subs[(int)message[0]].led.selected = (bool)message[1]);
    }

    public void SwitchLed(object[] message)
    {
        TerrazzaController.Instance.Change(terrazza => terrazza.shadowing.subs[(int)message[0]].led.isOn = (bool)message[1]);
    }

    public void SubsInOut(object[] message)
    {
        // Unboxes the float, then truncates it: 1234.7 stores 1234, with no clamping and no undo.
        ProjectController.Instance.actualProject.terrazza.shadowing.subs[(int)message[0]].inOut.vector.z = (int)(float)message[1];
        ProjectController.Instance.RefreshTerrazza(true);
    }

    public void SelectTopper(object[] message)
    {
        TerrazzaController.Instance.Change(terrazza => terrazza.shadowing.tops[(int)message[0]].selected = (bool)message[1]);
    }

    public void TopsExtend(object[] message)
    {
        int index = (int)message[0];
        string value = (string)message[1];
        if (!string.IsNullOrEmpty(value))
        {
            // Clamped like the other typed values and marked in topExtendClamped by the top's
            // index.
            TerrazzaController.Instance.Change(terrazza => terrazza.shadowing.tops[index].extend.vector = TerrazzaController.Instance.SetDefaultInVector(terrazza.shadowing.tops[index].extend.vector, value, index, ProjectController.Instance.topExtendClamped));
        }
    }

    public void TopsInOut(object[] message)
    {
        ProjectController.Instance.actualProject.terrazza.shadowing.tops[(int)message[0]].inOut.vector.z = (int)(float)message[1];
        ProjectController.Instance.RefreshTerrazza(true);
    }

    private void SelectCombi(int combi)
    {
        // The menu closes before the change and the refresh.
        CombiUI.SetActive(false);
        TerrazzaController.Instance.Change(terrazza => terrazza.shadowing.pvCombi.combi = combi);
    }

    // The fabric of a vertical: left, right, then the fronts; null past the last
    private Extender VerticalFabric(int index)
    {
        VerticalShadow shadow = TerrazzaController.Instance.actualTerrazzas.VerticalShadowSystem;
        // Category 0 uses one-extender fronts and other categories two-extender fronts. Example:
        // with one front, index 2 gives fronts[0] and index 3 gives null.
        Extender[] fronts = ProjectController.Instance.actualProject.terrazza.cat == 0 ? shadow.oneExtenderFronts : shadow.twoExtenderFronts;
        switch (index)
        {
            case 0:
                return shadow.twoExtenderLeft;
            case 1:
                return shadow.twoExtenderRight;
            default:
                return index - 2 < fronts.Length ? fronts[index - 2] : null;
        }
    }
}
