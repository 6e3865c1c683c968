using UnityEngine;

public class RoofBarAdder : MonoBehaviour
{
    public void Add()
    {
    }
}
