using UnityEngine;

// A VertiTex vertical: the guides of its type, the cassette of its form and the VertiPlus parts, and the Scaler that
// spans its width, its fabric (an Extender) on it.
public class Verticaller : MonoBehaviour
{
    public Transform Scaler;
    public VerticalObject[] Types;
    public GameObject[] PlusObjects;

    public void Show(bool isOn)
    {
        gameObject.SetActive(isOn);
    }

    // From the first to the last pillar, or over the whole width without two of them
    public void ScaleWidth(float[] pillarOffsets, Vertical vertical, float width)
    {
        float first = 0;
        float last = width;
        if (pillarOffsets != null && pillarOffsets.Length > 1)
        {
            first = pillarOffsets[0];
            last = pillarOffsets[pillarOffsets.Length - 1];
        }

        Show(true);
        Scaler.localPosition = new Vector3(Scaler.localPosition.x, Scaler.localPosition.y, first);
        Scaler.localScale = new Vector3(Scaler.localScale.x, Scaler.localScale.y, last - first);
    }

    public void Appearance(int type, int form, bool plus)
    {
        for (int i = 0; i < Types.Length; i++)
        {
            for (int j = 0; j < Types[i].mainObjects.Length; j++)
            {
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
