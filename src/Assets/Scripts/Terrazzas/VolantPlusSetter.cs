/*
 * Drives one roll-down volant. Show toggles it and its extended parts and sets the fabric's y
 * scale to inOut in millimetres. SetVertical turns Pivot about z by the given angle.
 */
using UnityEngine;

public class VolantPlusSetter : MonoBehaviour
{
    public Transform Pivot;
    public Transform Fabric;
    public GameObject[] ExtendedParts;

    public void Show(bool isOn, bool extended, int inOut)
    {
        gameObject.SetActive(isOn);
        for (int i = 0; i < ExtendedParts.Length; i++)
        {
            ExtendedParts[i].SetActive(extended);
        }
        Fabric.localScale = new Vector3(Fabric.localScale.x, inOut * 0.001f, Fabric.localScale.z);
    }

    public void SetVertical(float angle)
    {
        Pivot.localEulerAngles = Vector3.forward * angle;
    }
}
