using UnityEngine;

public class PictureCam : MonoBehaviour
{
    public PictureThis PictureThisScript;

    // PictureComposer's tools in order: move up and side, move in depth, tilt, rotate
    readonly PictureThis.Tool[] tools = { PictureThis.Tool.shiftYZ, PictureThis.Tool.shiftX, PictureThis.Tool.rotationCorrectYZ, PictureThis.Tool.rotationCorrectX };

    void Update()
    {
        // A finished drag is kept in the composition
        if (PictureThisScript.isActive && (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1)))
        {
            PictureComposer.Instance.SaveActualValues(ToInt(PictureThisScript.montagePosition), ToInt(PictureThisScript.angleCorrection));
        }
    }

    public void Stop()
    {
        PictureThisScript.isActive = false;
    }

    public void Reset()
    {
        PictureThisScript.ResetChanges();
    }

    // Position in mm and angles in thousandths of a degree
    public void InitTransform(PictureComp pictureComp)
    {
        PictureThisScript.montagePosition = new Vector3(pictureComp.pos.x, pictureComp.pos.y, pictureComp.pos.z) * 0.001f;
        PictureThisScript.angleCorrection = new Vector3(pictureComp.rot.x, pictureComp.rot.y, pictureComp.rot.z) * 0.001f;
    }

    public void SetAndStart(int tool)
    {
        if (tool < tools.Length)
        {
            PictureThisScript.selectedTool = tools[tool];
        }
        PictureThisScript.isDraggable = true;
        Go();
    }

    public void Go()
    {
        PictureThisScript.isActive = true;
    }

    Vector3Int ToInt(Vector3 value)
    {
        return new Vector3Int(Mathf.RoundToInt(value.x * 1000), Mathf.RoundToInt(value.y * 1000), Mathf.RoundToInt(value.z * 1000));
    }
}
