/*
 * Filters the built colour and fabric buttons by name. Each menu build calls Reset to empty the
 * list and the search text, then Finish to collect the new buttons. Searches run when editing
 * ends, not on every keystroke.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Searcher : MonoBehaviour
{
    public InputField ColorSearch = null;
    public InputField FabricSearch = null;

    List<Button> colorEntries = new List<Button>();
    List<Button> fabricEntries = new List<Button>();

    public static Searcher Instance;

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

    private void Start()
    {
        ColorSearch.onEndEdit.AddListener(text => Search(colorEntries, text));
        FabricSearch.onEndEdit.AddListener(text => Search(fabricEntries, text));
    }

    private void OnApplicationQuit()
    {
        Instance = null;
    }

    public void ResetColors()
    {
        colorEntries.Clear();
        ColorSearch.text = "";
    }

    public void ResetFabrics()
    {
        fabricEntries.Clear();
        FabricSearch.text = "";
    }

    // Takes the colour buttons of the built menu
    public void FinishColors()
    {
        // Including inactive buttons keeps entries hidden by an earlier filter in the list, so a
        // later search can show them again.
        colorEntries.AddRange(ColorFabricController.Instance.ColorGroupParent.GetComponentsInChildren<Button>(true));
    }

    // Takes the fabric buttons of the built menu
    public void FinishFabrics()
    {
        fabricEntries.AddRange(ColorFabricController.Instance.FabricGroupParent.GetComponentsInChildren<Button>(true));
    }

    // Shows only the entries whose name holds the text
    void Search(List<Button> entries, string text)
    {
        for (int i = 0; i < entries.Count; i++)
        {
            // The match ignores case and position, so "red" matches "Dark Red". Empty text matches
            // every name, which shows all entries again.
            entries[i].gameObject.SetActive(entries[i].name.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0);
        }
    }
}
