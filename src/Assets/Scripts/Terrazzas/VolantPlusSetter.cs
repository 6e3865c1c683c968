using UnityEngine;

public class VolantPlusSetter : MonoBehaviour
{
}
