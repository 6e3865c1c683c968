using UnityEngine;

public class Intro : MonoBehaviour
{
    public void Restart()
    {
    }

    public string GetCustomerName()
    {
        return null;
    }
}
