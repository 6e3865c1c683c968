/*
 * Sets up a vertical element. ScaleWidth shows it and stretches Scaler between the outermost
 * pillar offsets. Appearance keeps only the chosen type's objects and form visible and toggles the
 * plus extras.
 */
using UnityEngine;

public class Verticaller : MonoBehaviour
{
    public Transform Scaler;
    public VerticalObject[] Types;
    public GameObject[] PlusObjects;

    public void Show(bool isOn)
    {
        gameObject.SetActive(isOn);
    }

    // From the first to the last pillar
    public void ScaleWidth(float[] pillarOffsets, Vertical vertical, float width)
    {
        float first = pillarOffsets[0];
        float last = pillarOffsets[pillarOffsets.Length - 1];

        Show(true);
        // Offsets of 0.1, 2.5 and 4.9 put Scaler at 0.1 with a z scale of 4.8.
        Scaler.localPosition = new Vector3(Scaler.localPosition.x, Scaler.localPosition.y, first);
        Scaler.localScale = new Vector3(Scaler.localScale.x, Scaler.localScale.y, last - first);
    }

    public void Appearance(int type, int form, bool plus)
    {
        for (int i = 0; i < Types.Length; i++)
        {
            for (int j = 0; j < Types[i].mainObjects.Length; j++)
            {
                // A type outside the array hides every main object, and a form outside it hides
                // every form object.
                Types[i].mainObjects[j].SetActive(i == type);
            }
            for (int j = 0; j < Types[i].formObjects.Length; j++)
            {
                for (int k = 0; k < Types[i].formObjects[j].objects.Length; k++)
                {
                    Types[i].formObjects[j].objects[k].SetActive(i == type && j == form);
                }
            }
        }

        for (int i = 0; i < PlusObjects.Length; i++)
        {
            PlusObjects[i].SetActive(plus);
        }
    }
}
