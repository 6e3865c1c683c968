/*
 * Singleton holding the option names for the sash types by language. Each table has one row per
 * language index, and each row starts with the "none" entry at index 0. Awake keeps the first
 * instance and destroys the game object of any later one; OnApplicationQuit clears the reference.
 */
using UnityEngine;

public class UbeController : MonoBehaviour
{
    // By language, the types' names: none, then the systems UbeClassic, WSevenTeen and WFifty; the front's are alike
    private static readonly string[][] systemTypes = new string[][] {
        new string[] { "None", "Classic", "W17", "W50" },
        new string[] { "Keine", "Classic", "W17", "W50" },
        new string[] { "Aucun", "Classic", "W17", "W50" },
        new string[] { "Geen", "Classic", "W17", "W50" }
    };
    /// <summary>
    /// classicTypes and frontTypes point to the same arrays, so a change to the contents of one
    /// shows in the other. readonly only stops the fields from being reassigned.
    /// </summary>
    public readonly string[][] classicTypes = systemTypes;
    public readonly string[][] lowerTypes = new string[][] {
        new string[] { "None", "Lower part" },
        new string[] { "Keine", "Unterteil" },
        new string[] { "Aucun", "Partie basse" },
        new string[] { "Geen", "Onderstuk" }
    };
    public readonly string[][] frontTypes = systemTypes;

    public static UbeController Instance;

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
}
