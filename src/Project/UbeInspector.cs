using UnityEngine;

public class UbeInspector : MonoBehaviour
{
    public void Set(Terrazza terrazza)
    {
    }
}
