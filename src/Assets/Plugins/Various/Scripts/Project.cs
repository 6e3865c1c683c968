/*
 * Plain data classes for a saved configuration: a Project with a name, date and file name plus an
 * optional awning, terrace structure and home model, each a tree of nested option objects. They
 * carry [Serializable] for Unity and Json.NET attributes for JSON, and hold no logic beyond field
 * defaults and a shallow clone. ColorFabricController reads and writes their fields directly,
 * storing chosen fabric names, tilings and colors and reading the fabric names back when a project
 * is opened.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Root of a saved project; ColorFabricController reaches it as
/// ProjectController.Instance.actualProject and uses isTerrazza there to choose between awning and
/// terrazza.
/// </summary>
[Serializable]
public class Project
{
    public string name;
    public string date;
    public string fileName;

    /// <summary>
    /// With NullValueHandling.Ignore an unset awning, terrazza or myHome is left out of the written
    /// JSON instead of being written as null; an absent key leaves the field null on reading.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public Awning awning;

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public Terrazza terrazza;

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public MyHome myHome;
}

[Serializable]
public class Awning
{
    public string name;
    public int index;
    public int group;
    public int type;
    public Vector3Int width;
    public int twoArms;
    public Vector3Int ext;
    public int inOut;
    public Vector3Int height;
    public Vector3Int angle;
    public Vector3Int arms;
    public int consoleMinDist;
    public float depth;
    public float heightFront;
    public FenveroColor color;
    /// <summary>
    /// Json.NET builds the object through its default constructor, so these initializers remain
    /// when the JSON lacks fabric or tiling; SelectFabric overwrites both with the chosen fabric's
    /// name and tile.
    /// </summary>
    public string fabric = "3-831";
    public int tiling = 4;
    public string[] fabricGroupKeys;
    public Led led;
    public AwningVolant volant;
    public BoolValue roof;
    public Heating heating;
}

[Serializable]
public class AwningVolant
{
    public bool available;
    public bool plus;
    public int type;
    public int[] allowedTypes;
    public int ext;
    public int[] possibleExt;
    public int inOut;
    public string fabric;
    public int tiling;
    public string[] fabricGroupKeys;
}

[Serializable]
public class Led
{
    public string key;
    public bool available;
    public bool selected;
    public int offset;
    public int distance;
    public bool isOn;
}

/// <summary>
/// cat drives behavior in ColorFabricController: cat 2 skips the decor reset on a color change, cat
/// 3 with index 0 also gets the decorative volant fabric, and cats 3 and 4 load the roof fabric
/// with different defaults.
/// </summary>
[Serializable]
public class Terrazza : ICloneable
{
    public int cat;
    public string key;
    public int index;
    public int group;
    public ConditionsVector[] widths;
    public ConditionsVector[] bldgWalls;
    public ConditionsVector[] depths;
    public ConditionsVector height;
    public ConditionsVector heightFront;
    public float pitch;
    public RoofGirder roofGirder;
    public FenveroColor color;
    public ProductModel model;
    public TerrazzaPillars terrazzaPillars;
    public ConditionsVector[] roofFrames;
    public AddOns addOns;
    public ConditionsVector[] walls;
    public UBE ube;
    public Shadowing shadowing;
    public BoolValue[] specials;

    /// <summary>
    /// MemberwiseClone copies field values only, so arrays and nested objects such as widths,
    /// addOns and shadowing stay shared; changing them through the clone also changes the original.
    /// </summary>
    public object Clone()
    {
        return this.MemberwiseClone();
    }
}

[Serializable]
public class ProductModel
{
    public int index;
    public string[] types;
    public ConditionsVector[] roofOverhangs;
}

[Serializable]
public class RoofGirder
{
    public int index;
    public string[] types;
}

[Serializable]
public class Decor
{
    public int mat;
    public string[] possibleDecors;
    public BoolValue decorRoof;
    public BoolValue decorSide;
    public BoolValue decorPillar;
}

[Serializable]
public class LedStripe
{
    public bool roofAvailable;
    public bool roofSelected;
    public int type;
    public string[] possibleTypes;
    public float colorValue;
}

[Serializable]
public class TerrazzaPillars
{
    public int typeIndex;
    public string[] types;
    public BoolValue steelInGutter;
    public PillarSet[] pillarSets;
}

[Serializable]
public class PillarSet
{
    public BoolValue useLeftRight;
    public string leftRightKey;
    public ConditionsVector count;
    public Pillar[] pillars;
}

[Serializable]
public class Pillar
{
    public BoolValue alignPillar;
    public BoolValue useOffset;
    public ConditionsVector sideOffset;
    public BoolValue useDischarge;
    public bool hidden;
}

[Serializable]
public class AddOns
{
    public Bearing bearings;
    public Led[] ledSystems;
    public Led ledDesign;
    public Heating heating;
    public RoofVents[] roofVents;
    public LedStripe ledStripe;
    public Decor decor;
    public AwningVolant volant;
    public BoolValue[] fabricBars;
    public BoolValue housing;
}

[Serializable]
public class RoofVents
{
    public VentInfo[] vents;
}

[Serializable]
public class Bearing
{
    public bool available;
    public bool selected;
    public bool[] centers;
    public ConditionsVector[] centerOffsets;
}

[Serializable]
public class Heating
{
    public int type;
    public int[] allowedTypes;
    public ConditionsVector[] backCounts;
    public ConditionsVector[] frontCounts;
    public ConditionsVector backHeight;
    /// <summary>
    /// JsonIgnore keeps these two counters out of saved JSON, so a loaded object starts with both
    /// at zero.
    /// </summary>
    [JsonIgnore] public int tempuraCountBack, tempuraCountFront;
}

[Serializable]
public class UBE
{
    public UnderSystem[] underSystems;
    public int[] frontPos;
}

[Serializable]
public class UnderSystem
{
    public int classicType;
    public int[] possibleClassics;
    public int lowerType;
    public int[] possibleLowers;
    public int[] frontTypes;
    public int[] possibleBehinds;
    public int[] possibleBetweens;
    public UbeClassic[] classics;
    public WSevenTeen[] sevenTeens;
    public WFifty[] fiftys;
}

/// <summary>
/// It has no [Serializable] attribute, so Unity's own serializer does not store it, while Json.NET
/// still reads and writes its public field.
/// </summary>
public class UbeClassic
{
    public ConditionsVector count;
}

[Serializable]
public class WSevenTeen
{
    public BoolValue useStulp;
    public ConditionsVector count;
}

[Serializable]
public class WFifty
{
    public ConditionsVector count;
    public WFiftyElement[] elements;
    public int[] possibleTypes;
}

/// <summary>
/// No [Serializable] here either; only Json.NET handles its fields.
/// </summary>
public class WFiftyElement
{
    public bool autoWidth;
    public ConditionsVector width;
    public ConditionsVector height;
    public int type;
}

[Serializable]
public class Shadowing
{
    public Vertical[] verticals;
    public TopSub[] tops;
    public TopSub[] subs;
    public TerrazzaRoof roof;
    public PVCombi pvCombi;
    public FabricModel verticalFabric;
    public FabricModel topFabric;
    public FabricModel subFabric;
}

[Serializable]
public class PVCombi
{
    public int combi;
    public string[] possibleForms;
    public int form;
}

[Serializable]
public class TerrazzaRoof
{
    public bool available;
    public string fabric;
    public int tiling;
    public BoolValue extraColor;
    public FenveroColor color;
    public ConditionsVector segments;
    public ConditionsVector[] inOuts;
    public ConditionsVector[] partWidths;
    public ConditionsVector[] transportProfiles;
    public ConditionsVector extend;
    public ConditionsVector overall;
    public string[] fabricGroupKeys;
}
