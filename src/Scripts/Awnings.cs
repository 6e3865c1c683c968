/*
 * Lays out an awning model from its data in millimetres and degrees. Setup first works out the
 * depth and front height, writes them back into the awning for SetDimensions to read, then scales
 * and moves the part groups and turns the tilting parts. It switches the LEDs, volant, heaters,
 * roof and variants, hands the volant setters to VolantController on the initial setup, sets
 * colour and tiling, and finally places the dimension lines.
 */
using UnityEngine;

public class Awnings : MonoBehaviour
{
    public AwningVariables AwningVariablesScript;
    public GameObject[] RoofParts;

    public void Setup(Awning awning, bool initialSetup)
    {
        AwningVariables variables = AwningVariablesScript;
        float width = awning.width.z * 0.001f;
        float inOut = awning.inOut * 0.001f;
        float angle = awning.angle.z * Mathf.Deg2Rad;

        // An extension of 3000 at 10 degrees gives a depth of 2954 and, from a height of 2500, a
        // front height of 1979.
        awning.depth = Mathf.RoundToInt(awning.ext.z * Mathf.Cos(angle));
        awning.heightFront = Mathf.RoundToInt(awning.height.z - awning.ext.z * Mathf.Sin(angle));

        // Wall side at x = 0, centred over the width, at the mounting height
        variables.transform.localPosition = new Vector3(0, awning.height.z * 0.001f, -width * 0.5f);
        // Width parts use the z axis and roll-out parts the x axis; CenterParts go to half the
        // width.
        SetAxis(variables.ScaleWithParts, 2, width, true);
        SetAxis(variables.MoveWithParts, 2, width, false);
        SetAxis(variables.CenterParts, 2, width * 0.5f, false);
        SetAxis(variables.ScaleDepthParts, 0, inOut, true);
        SetAxis(variables.MoveDepthParts, 0, inOut, false);

        variables.RotaryPivot.localEulerAngles = Vector3.forward * -awning.angle.z;
        for (int i = 0; i < variables.RotaryParts.Length; i++)
        {
            variables.RotaryParts[i].localEulerAngles = Vector3.forward * -awning.angle.z;
        }

        // The rolled fabric gets thinner as it rolls out
        float roll = variables.fabricRollOffset + (1f - variables.fabricRollOffset) * (1f - Mathf.Clamp01((float)awning.inOut / awning.ext.z));
        // With an offset of 0.4 and half the extension rolled out, roll is 0.4 + 0.6 * 0.5 = 0.7.
        // Fully rolled in gives 1, and fully out gives the offset.
        variables.FabricRoll.localScale = new Vector3(roll, roll, variables.FabricRoll.localScale.z);

        // LED bars between the side offsets
        bool led = awning.led.available && awning.led.selected;
        for (int i = 0; i < variables.LedBars.Length; i++)
        {
            variables.LedBars[i].SetActive(led);
        }
        variables.LedParent.gameObject.SetActive(led);
        variables.LedBar.localPosition = new Vector3(variables.LedBar.localPosition.x, variables.LedBar.localPosition.y, awning.led.offset * 0.001f + variables.ledBarOffset);
        // The bar is shortened by the offset at both ends: a width of 5000 with an offset of 200
        // gives 4.6 units.
        variables.LedBar.localScale = new Vector3(variables.LedBar.localScale.x, variables.LedBar.localScale.y, (awning.width.z - 2 * awning.led.offset) * 0.001f);

        // Volant: none (type 0), a standard shape, or VolantPlus (type 5)
        bool plus = awning.volant.available && awning.volant.type == 5;
        // Any type above 0 other than 5 shows the standard volant, while VolantPlus hides the low
        // front renderers instead.
        variables.VolantStandard.gameObject.SetActive(awning.volant.available && awning.volant.type > 0 && !plus);
        variables.StandardRenderer.sharedMaterial = ProjectController.Instance.VolantMaskMaterials[0];
        for (int i = 0; i < variables.FrontLowRenderers.Length; i++)
        {
            variables.FrontLowRenderers[i].enabled = !plus;
        }

        if (initialSetup)
        {
            // VolantController keeps this array, and its ShowPlus indexes it, so later setups keep
            // using the array from the first setup.
            VolantController.Instance.PlusSetters = variables.VolantPlusSetters;
        }

        for (int i = 0; i < variables.VolantPlusSetters.Length; i++)
        {
            VolantController.Instance.ShowPlus(i, plus, awning.volant.ext > 0);
        }
        VolantController.Instance.SetVertical(awning.angle.z);

        // Heaters of the type, spread evenly over the width
        for (int i = 0; i < variables.Heatings.Length; i++)
        {
            variables.Heatings[i].Set(awning.heating.type);
        }
        int heatings = awning.heating.type > 0 ? awning.heating.backCounts[0].vector.z : 0;
        // The spacing is the width divided by one more than the count: 6000 with 2 heaters gives
        // 2000. With no heaters the group is hidden.
        variables.HeatingsBack.Set(heatings, awning.width.z / (heatings + 1), 0);
        variables.HeatingsBack.Show(heatings > 0);

        // The inspector value of RoofParts is replaced by the variables' array.
        RoofParts = variables.RoofParts;
        for (int i = 0; i < RoofParts.Length; i++)
        {
            RoofParts[i].SetActive(awning.roof.available && awning.roof.selected);
        }

        SwitchVariants(awning.type);

        ProjectController.Instance.MetalMaterial.color = ColorFabricController.Instance.GetColor(awning.color);
        ColorFabricController.Instance.SetTiling(ProjectController.Instance.FabricMaterials[0], awning.tiling, awning.width.z, awning.ext.z);
        ColorFabricController.Instance.SetTiling(ProjectController.Instance.VolantMaskMaterials[0], awning.tiling, awning.width.z, awning.ext.z);
        if (plus)
        {
            // VolantPlus tiling uses the height of the chosen extension instead of the awning's
            // extension.
            int volantHeight = awning.volant.possibleExt[awning.volant.ext];
            ColorFabricController.Instance.SetTiling(ProjectController.Instance.PlusFrontMaterials[0], awning.volant.tiling, awning.width.z, volantHeight);
            ColorFabricController.Instance.SetTiling(ProjectController.Instance.PlusBackMaterials[0], awning.volant.tiling, awning.width.z, volantHeight);
        }

        SetDimensions(awning, variables.transform);
    }

    public void SwitchVariants(int type)
    {
        Variant[] variants = AwningVariablesScript.Variants;
        for (int i = 0; i < variants.Length; i++)
        {
            for (int j = 0; j < variants[i].Parts.Length; j++)
            {
                // Only the variant at the type's index stays on; a type outside the array hides
                // them all.
                variants[i].Parts[j].SetActive(i == type);
            }
        }
    }

    // Width along the front, depth and heights on the right side, from the wall at the awning's top
    private void SetDimensions(Awning awning, Transform model)
    {
        float width = awning.width.z * 0.001f;
        float depth = awning.depth * 0.001f;
        float height = awning.height.z * 0.001f;
        // In local axes, x is depth, y is height with 0 at the mounting height, and z is width.
        // front is negative when the front edge is lower.
        float front = (awning.heightFront - awning.height.z) * 0.001f;

        Dimensioning[] dimensions = ProjectController.Instance.AwningsControllerScript.AwningDimensions;
        for (int i = 0; i < dimensions.Length; i++)
        {
            // Depth and Height keep this start on the ground at the wall, and an unlisted
            // direction runs from here to the origin.
            Vector3 from = new Vector3(0, -height, width);
            Vector3 to = Vector3.zero;
            switch (dimensions[i].direction)
            {
                case ProjectController.Directions.Width:
                    from = new Vector3(depth, front, 0);
                    to = new Vector3(depth, front, width);
                    break;
                case ProjectController.Directions.Depth:
                    to = new Vector3(depth, -height, width);
                    break;
                case ProjectController.Directions.Height:
                    to = new Vector3(0, 0, width);
                    break;
                case ProjectController.Directions.HeightFront:
                    from = new Vector3(depth, -height, width);
                    to = new Vector3(depth, front, width);
                    break;
            }

            for (int j = 0; j < dimensions[i].LinePositions.Length; j++)
            {
                // Even line points take the start and odd ones the end.
                dimensions[i].LinePositions[j].position = model.TransformPoint(j % 2 == 0 ? from : to);
            }
            dimensions[i].ArrowLinePositions[0].position = model.TransformPoint(from);
            dimensions[i].ArrowLinePositions[1].position = model.TransformPoint(to);

            dimensions[i].Set(awning.width.z, (int)awning.depth, awning.height.z, (int)awning.heightFront, ProjectController.Instance.showDimensions);
        }
    }

    private void SetAxis(Transform[] parts, int axis, float value, bool scale)
    {
        for (int i = 0; i < parts.Length; i++)
        {
            // Transform returns copies of its vectors, so the changed copy has to be assigned
            // back.
            Vector3 vector = scale ? parts[i].localScale : parts[i].localPosition;
            vector[axis] = value;
            if (scale)
            {
                parts[i].localScale = vector;
            }
            else
            {
                parts[i].localPosition = vector;
            }
        }
    }
}
