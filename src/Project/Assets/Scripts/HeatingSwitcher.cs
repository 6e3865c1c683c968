/*
 * Type 0 hides all heaters, and type n shows only heater n - 1: type 2 shows Heaters[1].
 */
using UnityEngine;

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
