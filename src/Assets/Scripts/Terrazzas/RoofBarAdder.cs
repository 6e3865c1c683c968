/*
 * Clones Bar under each transform in Bars.Centers; every call adds another set without removing
 * the clones from earlier calls.
 */
using UnityEngine;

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
