using UnityEngine;

// Puts a copy of the roof bar on each center of its distributor.
public class RoofBarAdder : MonoBehaviour
{
    public Transform Bar;
    public Distributor Bars;

    public void Add()
    {
        for (int i = 0; i < Bars.Centers.Length; i++)
        {
            Instantiate(Bar, Bars.Centers[i]);
        }
    }
}
