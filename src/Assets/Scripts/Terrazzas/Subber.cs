/*
 * Lays out a sub-fabric from sizes in millimetres. Init shares one material on the fabric
 * renderer, Set stretches the rails to subExtend and sizes the fabric to inOut by width at
 * barOffset, and Show toggles the whole object.
 */
using UnityEngine;

public class Subber : MonoBehaviour
{
    public Distributor LedDistributor;
    public Renderer FabricRenderer;
    public Transform Fabric;
    public Transform[] Rails;

    public void Init(Material material)
    {
        FabricRenderer.sharedMaterial = material;
    }

    public void Set(int width, int extend, int subExtend, int inOut, int barOffset)
    {
        for (int i = 0; i < Rails.Length; i++)
        {
            Rails[i].localScale = new Vector3(subExtend * 0.001f, Rails[i].localScale.y, Rails[i].localScale.z);
        }

        Fabric.localPosition = new Vector3(Fabric.localPosition.x, Fabric.localPosition.y, barOffset * 0.001f);
        Fabric.localScale = new Vector3(inOut * 0.001f, Fabric.localScale.y, width * 0.001f);
    }

    public void Show(bool isOn)
    {
        gameObject.SetActive(isOn);
    }
}
