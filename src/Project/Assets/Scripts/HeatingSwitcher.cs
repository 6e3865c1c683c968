using UnityEngine;

// A heater's place: shows the heater of the chosen type, Heaters[0] being type 1 (type 0 is none).
public class HeatingSwitcher : MonoBehaviour
{
    public GameObject[] Heaters;

    public void Set(int type)
    {
        for (int i = 0; i < Heaters.Length; i++)
        {
            Heaters[i].SetActive(i == type - 1);
        }
    }
}
