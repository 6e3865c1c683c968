/*
 * Draws a dimension marker with Vectrosity: an end-capped line through LinePositions and an arrow
 * line between the two ArrowLinePositions. A screen-space label shows the width, depth or a
 * localized height figure, chosen by direction. Set is the entry point: on first use it runs Init,
 * then switches the lines through Refresh and fills the label. The BuildPositionLists coroutine
 * refills the point lists the lines were built on at end of frame. LateUpdate keeps the label on
 * the arrow's midpoint while visible, and OnDestroy removes both lines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Vectrosity;

public class Dimensioning : MonoBehaviour
{
    public ProjectController.Directions direction;

    public GameObject DimensionUI;
    public Text DimensionText;

    [Space(20)]
    public RectTransform TextTransform;

    public Transform[] LinePositions;
    public Transform[] ArrowLinePositions;

    Camera Eye;
    bool visible;
    bool initialized;

    VectorLine line;
    VectorLine arrowLine;

    bool dimensionWasActive;

    List<Vector3> linePositions = new List<Vector3>();
    List<Vector3> arrowLinePositions = new List<Vector3>();

    void Init()
    {
        initialized = true;

        Eye = Camera.main;

        // The coroutine waits for end of frame before filling anything, so the lists are still
        // empty while the lines below are built.
        StartCoroutine("BuildPositionLists");

        line = new VectorLine("Line", linePositions, ProjectController.Instance.LineTexture, ProjectController.Instance.lineWidth, LineType.Discrete);
        line.endCap = "Ends";

        arrowLine = new VectorLine("ArrowLine", arrowLinePositions, ProjectController.Instance.lineWidth, LineType.Continuous);
        arrowLine.endCap = "Arrow";

        // Draw3DAuto keeps redrawing the lines, so later refills of the lists show up without
        // another draw call here.
        line.Draw3DAuto();
        arrowLine.Draw3DAuto();

        // Lines start hidden; Set calls Refresh straight after Init and turns them on when show is
        // true.
        line.active = false;
        arrowLine.active = false;
    }

    /// <summary>
    /// Takes all four measures, but only the one matching direction is shown; directions not
    /// handled in the switch leave the label empty.
    /// </summary>
    public void Set(int width, int depth, int height, int heightFront, bool show)
    {
        if (!initialized)
        {
            Init();
        }

        visible = show;
        Refresh(show);

        if (show)
        {
            DimensionUI.SetActive(true);

            // Fetched again in case no main camera existed when Init ran.
            if (Eye == null)
            {
                Eye = Camera.main;
            }
            string dimText = "";
            switch (direction)
            {
                case ProjectController.Directions.Width:
                    dimText = width.ToString();
                    break;
                case ProjectController.Directions.Depth:
                    dimText = depth.ToString();
                    break;
                case ProjectController.Directions.Height:
                    // Height and front-height labels get a prefix looked up by
                    // LanguageController.actualLng.
                    dimText = ProjectController.Instance.lngHeight[LanguageController.Instance.actualLng] + " " + height.ToString();
                    break;
                case ProjectController.Directions.HeightFront:
                    string dimString = "";
                    // Terrazza projects with cat other than 3 use the terrace wording; cat 3 and
                    // non-terrazza projects fall back to the awning wording.
                    if (ProjectController.Instance.isTerrazza)
                    {
                        if (ProjectController.Instance.actualProject.terrazza.cat != 3)
                        {
                            dimString = ProjectController.Instance.lngHeightFrontTerrazza[LanguageController.Instance.actualLng];
                        }
                        else
                        {
                            dimString = ProjectController.Instance.lngHeightFrontAwning[LanguageController.Instance.actualLng];
                        }
                    }
                    else
                    {
                        dimString = ProjectController.Instance.lngHeightFrontAwning[LanguageController.Instance.actualLng];
                    }
                    dimText = dimString + " " + heightFront.ToString();
                    break;
                default:
                    break;
            }
            DimensionText.text = dimText;
        }
        else
        {
            DimensionUI.SetActive(false);
        }
    }

    public void Refresh(bool show)
    {
        if (show)
        {
            // Rebuilt on every show so positions moved earlier in this frame are picked up.
            StartCoroutine("BuildPositionLists");

            line.active = true;
            arrowLine.active = true;
        }
        else
        {
            line.active = false;
            arrowLine.active = false;
        }
    }

    IEnumerator BuildPositionLists()
    {
        yield return new WaitForEndOfFrame();

        linePositions.Clear();
        arrowLinePositions.Clear();

        for (int i = 0; i < LinePositions.Length; i++)
        {
            linePositions.Add(LinePositions[i].position);
        }
        // Samples points along the arrow segment in steps of 0.2; ArrowLinePositions needs at
        // least two entries.
        for (float f = 0; f <= 1; f += 0.2f)
        {
            arrowLinePositions.Add(Vector3.Lerp(ArrowLinePositions[0].position, ArrowLinePositions[1].position, f));
        }
    }

    void LateUpdate()
    {
        if (visible)
        {
            // Midpoint of the arrow converted to screen pixels.
            TextTransform.position = Eye.WorldToScreenPoint(Vector3.Lerp(ArrowLinePositions[0].position, ArrowLinePositions[1].position, 0.5f));

            if (direction == ProjectController.Directions.Height || direction == ProjectController.Directions.HeightFront)
            {
                // Vector3.Angle is unsigned (0 to 180). An arrow pointing straight up on screen
                // gives 90, turning the label to run along it.
                TextTransform.localEulerAngles = Vector3.forward * Vector3.Angle(Vector3.right, Eye.WorldToScreenPoint(ArrowLinePositions[1].position) - Eye.WorldToScreenPoint(ArrowLinePositions[0].position));
            }
        }
    }

    public void Remove()
    {
        VectorLine.Destroy(ref line);
        VectorLine.Destroy(ref arrowLine);
    }

    void OnDestroy()
    {
        Remove();
    }

    /// <summary>
    /// Stopping first restarts the 0.5 s hide, so repeated calls keep the text hidden until 0.5 s
    /// after the last one.
    /// </summary>
    public void Pause()
    {
        StopCoroutine("PauseCo");
        StartCoroutine("PauseCo");
    }

    IEnumerator PauseCo()
    {
        DimensionText.enabled = false;

        yield return new WaitForSeconds(0.5f);

        DimensionText.enabled = true;
    }
}
