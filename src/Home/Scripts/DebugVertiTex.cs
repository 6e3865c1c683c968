/*
 * When debug is ticked in the inspector, logs on Awake the name, local position and local scale of
 * this object and its descendants, to three decimals.
 */
using UnityEngine;

public class DebugVertiTex : MonoBehaviour
{
    public bool debug;

    void Awake()
    {
        if (debug)
        {
            // The result includes this object's own Transform, and this overload skips inactive
            // children.
            Transform[] children = transform.GetComponentsInChildren<Transform>();
            foreach (Transform child in children)
            {
                Debug.Log(child.name + "\n" + child.localPosition.ToString("f3") + "\n" + child.localScale.ToString("f3") + "\n\n");
            }
        }
    }
}
