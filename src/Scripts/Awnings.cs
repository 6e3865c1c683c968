using UnityEngine;

public class Awnings : MonoBehaviour
{
    public AwningVariables AwningVariablesScript;
    public GameObject[] RoofParts;

    public void Setup(Awning awning, bool initialSetup)
    {
    }

    public void SwitchVariants(int type)
    {
    }
}
