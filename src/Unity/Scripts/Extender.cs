/*
 * Shows, stretches and textures a fabric shading element. InOut takes a length in millimetres,
 * sets one axis of Scalers[1] and moves each Lasts transform to the new end, then calls SetTiling.
 * SetTiling decides whether the UVs are rotated and sets the material texture scale from the
 * element's size and the project fabric's tiling, so the pattern stays the same size as the
 * surface grows. SetOn, which runs from OnEnable and Show, toggles the parts and re-tiles.
 */
using UnityEngine;

public class Extender : MonoBehaviour
{
	public ProjectController.Directions direction;
	public Transform[] Scalers;
	public Transform[] Lasts;
	public Renderer[] PlusRenderers;
	public MeshFilter[] MeshFilters;
	public bool activeOnEnable;

	/// <summary>
	/// Both layouts use the four quad corners. The rotated layout swaps (0,1) and (1,0), which
	/// exchanges the u and v axes.
	/// </summary>
	readonly Vector2[] standardUVs = new Vector2[] { Vector2.zero, new Vector2(0, 1), Vector2.one, new Vector2(1, 0) };
	readonly Vector2[] rotatedUVs = new Vector2[] { Vector2.zero, new Vector2(1, 0), Vector2.one, new Vector2(0, 1) };

	[Space(20)]
	public bool vertical = false;
    public bool sub = false;
    public bool top = false;
    bool isRotate = false;

    void OnEnable()
	{
		SetOn(activeOnEnable);
	}

	public void Show(bool isOn)
	{
		SetOn(isOn);
	}

	public void SetMaterial(Material material)
	{
		for (int i = 0; i < PlusRenderers.Length; i++)
		{
			PlusRenderers[i].sharedMaterial = material;
		}
	}

	/// <summary>
	/// Top and sub elements are never rotated. Texture scale is size divided by tiling, times 100;
	/// for example, sizes of 3 and 2 with a tiling of 50 give (6, 4). Because sharedMaterial is
	/// changed, every renderer using that material is affected.
	/// </summary>
	public void SetTiling()
	{
        if (!top && !sub)
        {
            isRotate = ColorFabricController.Instance.rotateOnVerticals;
        }
        else
        {
            isRotate = false;
        }

		RotateUV(isRotate);
		for (int i = 0; i < PlusRenderers.Length; i++)
		{
			float tile = 4;
			Vector2 scale = Vector2.zero;
			if (ProjectController.Instance.isTerrazza)
			{
				if (vertical)
				{
					tile = ProjectController.Instance.actualProject.terrazza.shadowing.verticalFabric.tiling;
					// Vertical elements read the y scale that InOut sets for Width, and the others
					// read the x scale that it sets for Extend.
					scale = new Vector2(Scalers[0].localScale.z / tile, Scalers[1].localScale.y / tile) * 100;
				}
				else
				{
					if (sub)
					{
						tile = ProjectController.Instance.actualProject.terrazza.shadowing.subFabric.tiling;
					}
					else if (top)
					{
						tile = ProjectController.Instance.actualProject.terrazza.shadowing.topFabric.tiling;
					}

					scale = new Vector2(Scalers[0].localScale.z / tile, Scalers[1].localScale.x / tile) * 100;
				}
				if (isRotate)
				{
					// Swapping the scale components matches the swapped u and v axes of the
					// rotated UVs.
					scale = new Vector2(scale.y, scale.x);
				}
				PlusRenderers[i].sharedMaterial.SetTextureScale("_MainTex", scale);
			}
			else
			{
				Debug.Log("Awning");
			}
		}
	}

	/// <summary>
	/// The value is in millimetres, for example 2500 becomes 2.5. Only Scalers[1] changes size, on
	/// the axis given by direction.
	/// </summary>
	public void InOut(float value)
	{
		value *= 0.001f;
		switch (direction)
		{
			case ProjectController.Directions.Width:
				Scalers[1].localScale = new Vector3(Scalers[1].localScale.x, value, Scalers[1].localScale.z);
				break;
			case ProjectController.Directions.Extend:
				Scalers[1].localScale = new Vector3(value, Scalers[1].localScale.y, Scalers[1].localScale.z);
				break;
		}

		if (Lasts != null)
		{
			for (int i = 0; i < Lasts.Length; i++)
			{
				switch (direction)
				{
					case ProjectController.Directions.Width:
						// For Width, the end pieces move to negative y, while Extend moves them to
						// positive x.
						Lasts[i].localPosition = new Vector3(Lasts[i].localPosition.x, -value, Lasts[i].localPosition.z);
						break;
					case ProjectController.Directions.Extend:
						Lasts[i].localPosition = new Vector3(value, Lasts[i].localPosition.y, Lasts[i].localPosition.z);
						break;
				}
			}
		}
		SetTiling();
	}

	/// <summary>
	/// Activates or deactivates every scaler and end piece, then re-applies tiling.
	/// </summary>
	void SetOn(bool isOn)
	{
		for (int i = 0; i < Scalers.Length; i++)
		{
			Scalers[i].gameObject.SetActive(isOn);
		}
		for (int i = 0; i < Lasts.Length; i++)
		{
			Lasts[i].gameObject.SetActive(isOn);
		}
		SetTiling();
	}

	/// <summary>
	/// Meshes 0 and 2 get the opposite layout to the others. Using MeshFilter.mesh gives each
	/// filter its own mesh instance, so the change stays local to this element.
	/// </summary>
	public void RotateUV(bool isRotate)
	{
		for (int i = 0; i < MeshFilters.Length; i++)
		{
			if (i == 0 || i == 2)
            {
				if (isRotate)
				{
					MeshFilters[i].mesh.uv = rotatedUVs;
				}
				else
				{
					MeshFilters[i].mesh.uv = standardUVs;
				}
			}
			else
			{
				if (isRotate)
				{
					MeshFilters[i].mesh.uv = standardUVs;
				}
				else
				{
					MeshFilters[i].mesh.uv = rotatedUVs;
				}
			}
		}
	}
}
