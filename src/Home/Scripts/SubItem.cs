/*
 * Serializable holders grouping scene references and small value sets for the inspector, with no
 * behaviour. VerticalShadow gathers the Verticaller, Extender and VertiPlusser components of one-
 * and two-sided layouts.
 */
using Newtonsoft.Json;
using UnityEngine;
using Vectrosity;

//OLD (LINDOSTONE)
[System.Serializable]
public class VerticalShadow
{
    public Verticaller[] oneFronts;
    public Extender[] oneExtenderFronts;

    public Verticaller twoLeft;
    public Verticaller twoRight;

    public Verticaller[] twoFronts;
    public Extender twoExtenderLeft;
    public Extender twoExtenderRight;

    public Extender[] twoExtenderFronts;
    public VertiPlusser[] VertiPlusSetter;
}

[System.Serializable]
public class Combination
{
    public GameObject[] objects;
}

[System.Serializable]
public class VerticalObject
{
    public GameObject[] mainObjects;
    public FormObject[] formObjects;
}

/// <summary>
/// Wrapping an array in a class lets a list of arrays serialize, which Unity does not do for nested
/// arrays directly.
/// </summary>
[System.Serializable]
public class FormObject
{
    public GameObject[] objects;
}

[System.Serializable]
public class TerrazzaPrefabs
{
    public Transform[] prefabs;
}

[System.Serializable]
public class PTSprites
{
    public Transform point;
    public Vector3 up;
    public int pos;
}

[System.Serializable]
public class DINText
{
    public string info;
    public Vector3 pos;
    public Vector3 angles;
}
