/*
 * Stores an object array from Set and passes it to PillarInspector.Instance.Select on Switch.
 */
using UnityEngine;

public class PillarSelect : MonoBehaviour
{

    private object[] message;
    public void Set(object[] newMessage)
    {
        message = newMessage;
    }

    public void Switch()
    {
        PillarInspector.Instance.Select(message);
    }
}
