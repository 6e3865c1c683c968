/*
 * Sets every light in Lights on or off to the given flag.
 */
using UnityEngine;

public class AddOnSwitcher : MonoBehaviour
{
    public Light[] Lights;

    public void Switch(bool isOn)
    {
        for (int i = 0; i < Lights.Length; i++)
        {
            Lights[i].enabled = isOn;
        }
    }
}
