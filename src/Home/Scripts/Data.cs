/*
 * Plain serializable data holders with public fields and no behaviour. Marked System.Serializable
 * so Unity can show them in the inspector and store them in other serialized objects. They nest:
 * MyHome carries a window colour, decorations and picture compositions, and TopSub and Vertical
 * reuse BoolValue and ConditionsVector. Some hold scene references (Texture, GameObject) and are
 * not just values.
 */
using UnityEngine;

//MODS

[System.Serializable]
public class Vertical
{
    public string key;
    public string[] possibleTypes;
    public int type;
    public string[] possibleForms;
    public int form;
    public bool available;
    public bool selected;
    public int inOut;
    /// <summary>
    /// Same available/selected pair that TopSub.extra and MyHome.hide use.
    /// </summary>
    public BoolValue plus;
}

//TOP CONNECTION

[System.Serializable]
public class TopSub
{
    public string key;
    public bool available;
    public bool selected;
    /// <summary>
    /// Both ConditionsVector fields pair a string key with an integer vector.
    /// </summary>
    public ConditionsVector extend;
    public ConditionsVector inOut;
    public Led led;
    public BoolValue extra;
}

//HOMEGALERY

[System.Serializable]
public class MyHome
{
    public int wall;
    public int wallGroup;
    public int type;
    public int ground;
    public int groundGroup;
    public FenveroColor window;
    public Decoration[] decos;
    public int sunDir;
    public float sunInt;
    public BoolValue hide;
    public PictureComp[] comps;
}
[System.Serializable]
public class Decoration
{
    public int type;
    /// <summary>
    /// Vector3Int, so a decoration's position is stored in whole units only.
    /// </summary>
    public Vector3Int pos;
    public int angle;
    public int scale;
}
[System.Serializable]
public class TextureGroup
{
    public string key;
    public Texture[] textures;
}
[System.Serializable]
public class PictureComp
{
    public Vector3Int pos;
    public Vector3Int rot;
    public int fov;

    public string file;
    /// <summary>
    /// Raw byte arrays, held next to the file string without any conversion here.
    /// </summary>
    public byte[] photo;
    public byte[] mask;
}

//FENVERO COLORS MATERIAL

[System.Serializable]
public class FenveroColors
{
    public ColorSet[] colorSet;
}

[System.Serializable]
public class ColorSet
{
    public string _id;
    public FenveroColor[] color;
}

[System.Serializable]
public class FenveroColor
{
    public string name;
    public int r;
    public int g;
    public int b;
}

//FENVERO FABRICS MATERIAL

[System.Serializable]
public class FenveroFabrics
{
    /// <summary>
    /// Each group pairs a key and a path with its own fabric list.
    /// </summary>
    public FabricGroup[] groups;
}

[System.Serializable]
public class FabricGroup
{
    public string key;
    public string path;
    public FenveroFabric[] fabrics;
}

[System.Serializable]
public class FenveroFabric
{
    public string name;
    public string front;
    public string back;
    public int tile;
}

//GENERALS

[System.Serializable]
public class BoolValue
{
    public bool available;
    public bool selected;
}

[System.Serializable]
public class ConditionsVector
{
    public string key;
    public Vector3Int vector;
}

//PROJECT MODELS

[System.Serializable]
public class FabricModel
{
    public string fabric;
    public string[] fabricGroupKeys;
    public int tiling;
}

//TERRAZZA

[System.Serializable]
public class PillarType
{
    public GameObject[] meshes;
    public GameObject[] discharges;
    public GameObject[] noDischarges;
}

[System.Serializable]
public class LanguageEntries
{
    /// <summary>
    /// Each Entry holds one string per language field (en, de, fr, nl) under its _key.
    /// </summary>
    public Entry[] entry;
}

[System.Serializable]
public class Entry
{
    public string _key;
    public string en;
    public string de;
    public string fr;
    public string nl;
}

//OLD
[System.Serializable]
public class PVSystem
{
    public GameObject[] objects;
}
