/*
 * Sizes a top fabric from values in millimetres. Init shares the material, MainOffset moves the
 * whole topper to the stored position of a girder, and Set stretches the rails to topExtend and
 * sizes the fabric and its stripe. SwitchFabricBar and Show only toggle objects.
 */
using UnityEngine;

public class Topper : MonoBehaviour
{
    public Renderer FabricRenderer;
    public Transform Fabric;
    public Transform Stripe;
    public Transform[] Rails;
    public GameObject FabricBar;
    public Vector3[] girderPositions;

    public void Init(Material material)
    {
        FabricRenderer.sharedMaterial = material;
    }

    // Roof girder 0 "S", 1 "L".
    public void MainOffset(int girder)
    {
        transform.localPosition = girderPositions[girder];
    }

    public void Set(int width, int extend, int topExtend, float stripeOffset, int barOffset)
    {
        for (int i = 0; i < Rails.Length; i++)
        {
            Rails[i].localScale = new Vector3(topExtend * 0.001f, Rails[i].localScale.y, Rails[i].localScale.z);
        }

        // The fabric shows up to the stripe.
        Fabric.localPosition = new Vector3(Fabric.localPosition.x, Fabric.localPosition.y, barOffset * 0.001f);
        // The stripe sits at stripeOffset along x, and the fabric is scaled to that same length:
        // 2500 gives 2.5 units for both. Both take the width and the barOffset.
        Fabric.localScale = new Vector3(stripeOffset * 0.001f, Fabric.localScale.y, width * 0.001f);
        Stripe.localPosition = new Vector3(stripeOffset * 0.001f, Stripe.localPosition.y, barOffset * 0.001f);
        Stripe.localScale = new Vector3(Stripe.localScale.x, Stripe.localScale.y, width * 0.001f);
    }

    public void SwitchFabricBar(bool isOn)
    {
        FabricBar.SetActive(isOn);
    }

    public void Show(bool isOn)
    {
        gameObject.SetActive(isOn);
    }
}
