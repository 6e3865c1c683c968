/*
 * Turns mouse drags and the Shift key into montage edits each frame while isActive, then writes
 * them into the transform. Left drag applies selectedTool, Shift with left drag moves along the
 * remaining axis, and right drag adds rotation corrections. Mouse movement is measured as a
 * fraction of the screen since lastX/lastY and scaled by imageWidth/imageHeight. The results
 * collect in montagePosition and angleCorrection, which are combined with rotationY,
 * basicRotation, the scale terms and offsetVector. Setting disabled skips input for one frame,
 * since Update clears it.
 */
using UnityEngine;

public class PictureThis : MonoBehaviour
{
    /// <summary>
    /// shiftYZ moves in the image plane, shiftX along the remaining axis, and the two rotation
    /// tools add to angleCorrection.
    /// </summary>
    public enum Tool { shiftYZ, shiftX, rotationCorrectX, rotationCorrectYZ}
    public Tool selectedTool;
    /// <summary>
    /// The tool actually applied, picked from selectedTool, Shift and the right mouse button.
    /// </summary>
    private Tool activeTool;

    private bool dragged, rightDragged, shiftDown;
    public bool isActive;
    /// <summary>
    /// Taken in Awake and restored by Reset.
    /// </summary>
    private Vector3 originalPosition;
    private Transform thisTransform;

    public float rotationY = 270f;
    public float scale = 1f;
    public Vector3 montagePosition = new Vector3(0f, 0f, 0f);
    public Vector3 offsetVector = Vector3.zero;
    public bool offsetSideUp = true;
    /// <summary>
    /// Last mouse position as a 0–1 fraction of screen width and height, so each frame's movement
    /// is the difference from these.
    /// </summary>
    public float lastX, lastY;

    public float imageWidth, imageHeight;
    public bool rotated;
    public float basicRotation;
    public float offsetX;
    public bool disabled;
    public bool offsetDepth;

    public bool isDraggable, wasDraggable;

    public Vector3 angleCorrection;
    public float scaleCorrection;
    public float scaleAdd;
    public float previousSunRotation;

    void Awake()
    {
        thisTransform = transform;
        originalPosition = thisTransform.position;
    }

    void Update()
    {
        if (!isActive) return;

        //Isdragged logic
        if (isActive && !disabled)
        {
            if (isDraggable)
            {
                //left click
                if (Input.GetMouseButtonDown(0))
                {
                    dragged = true;
                    lastX = Input.mousePosition.x / Screen.width;
                    lastY = Input.mousePosition.y / Screen.height;
                    if (!shiftDown)
                    {
                        // With Shift held, the shiftX chosen when Shift went down is kept.
                        activeTool = selectedTool;
                    }
                }
                if (Input.GetMouseButtonUp(0))
                {
                    dragged = false;
                }

                //right click
                if (Input.GetMouseButtonDown(1) && !dragged)
                {
                    rightDragged = true;
                    lastX = Input.mousePosition.x / Screen.width;
                    lastY = Input.mousePosition.y / Screen.height;
                    if (shiftDown)
                    {
                            activeTool = Tool.rotationCorrectYZ;
                    }
                    else
                    {
                            activeTool = Tool.rotationCorrectX;
                    }
                }
                // Releasing the right button returns to shiftX or selectedTool, depending on
                // Shift.
                if (Input.GetMouseButtonUp(1))
                {
                    rightDragged = false;
                    if (shiftDown) 
                    {
                        activeTool = Tool.shiftX;
                    }
                    else
                    {
                        activeTool = selectedTool;
                    }
                }

                //shift
                if (Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.RightShift))
                {
                    shiftDown = true;
                    if (rightDragged)
                    {
                        activeTool = Tool.rotationCorrectYZ;
                    }
                    else
                    {
                        activeTool = Tool.shiftX;
                    }
                }
                if (Input.GetKeyUp(KeyCode.LeftShift) || Input.GetKeyUp(KeyCode.RightShift))
                {
                    shiftDown = false;
                    if (rightDragged)
                    {
                        activeTool = Tool.rotationCorrectX;
                    }
                    else
                    {
                        activeTool = selectedTool;
                    }
                }

                // A left drag takes priority over a right drag because of the else-if below.
                if (dragged)
                {
                    switch (activeTool)
                    {
                        case Tool.shiftYZ:
                            // With rotationY at 270, 270 % 180 is 90, so horizontal movement
                            // changes x; at 0 or 180 it changes z. A move 0.1 screens right with
                            // imageWidth 4 subtracts 0.4 from that axis.
                            if (rotationY % 180 != 0)
                            {
                                montagePosition -= new Vector3(-(lastX - Input.mousePosition.x / Screen.width) * imageWidth
                                , (lastY - Input.mousePosition.y / Screen.height) * imageHeight * 0.5f, 0);
                            }
                            else
                            {
                                montagePosition -= new Vector3(0, (lastY - Input.mousePosition.y / Screen.height) * imageHeight * 0.5f,
                                -(lastX - Input.mousePosition.x / Screen.width) * imageWidth);
                            }
                            break;
                        case Tool.shiftX:
                            // Horizontal and vertical movement are added together and doubled by
                            // the division by .5: 0.1 screens right with imageWidth 4 and no
                            // vertical movement subtracts 0.8 from depth.
                            if (rotationY % 180 != 0)
                            {
                                montagePosition -= new Vector3(0, 0,
                                (-(lastX - Input.mousePosition.x / Screen.width) * imageWidth -
                                (lastY - Input.mousePosition.y / Screen.height) * imageHeight) / .5f);
                            }
                            else
                            {
                                montagePosition -= new Vector3(
                                    (-(lastX - Input.mousePosition.x / Screen.width) * imageWidth -
                                (lastY - Input.mousePosition.y / Screen.height) * imageHeight) / .5f, 0,
                                0);
                            }
                            break;
                        case Tool.rotationCorrectX:
                            // Horizontal movement turns the montage around its Y axis.
                            angleCorrection += new Vector3(0, (lastX - Input.mousePosition.x / Screen.width) * imageWidth, 0);
                            break;
                        case Tool.rotationCorrectYZ:
                            angleCorrection += new Vector3(-(lastX - Input.mousePosition.x / Screen.width) * imageWidth * 2,
                                0, -(lastY - Input.mousePosition.y / Screen.height) * imageHeight * 2);
                            break;
                        default:
                            break;
                    }

                    // The stored position is updated every frame, so each frame applies only that
                    // frame's movement.
                    lastX = Input.mousePosition.x / Screen.width;
                    lastY = Input.mousePosition.y / Screen.height;
                }
                else if(rightDragged)
                {
                    switch (activeTool)
                    {
                        case Tool.rotationCorrectYZ:
                            angleCorrection += new Vector3(-(lastX - Input.mousePosition.x / Screen.width) * imageWidth * 2,
                                0, -(lastY - Input.mousePosition.y / Screen.height) * imageHeight * 2);
                            break;
                        case Tool.rotationCorrectX:
                             angleCorrection += new Vector3(0, (lastX - Input.mousePosition.x / Screen.width) * imageWidth, 0);
                             break;
                        default:
                            break;
                    }

                    lastX = Input.mousePosition.x / Screen.width;
                    lastY = Input.mousePosition.y / Screen.height;
                }

                // Yaw is rotationY + basicRotation plus corrections, and the scale is clamped to
                // 0.05–100. Only y and z of the position are multiplied by the scale: a sum of
                // (1,1,1) at scale 2 gives (1,2,2).
                thisTransform.rotation = Quaternion.Euler(new Vector3(0, rotationY + basicRotation, 0) + angleCorrection);
                thisTransform.localScale = Vector3.one * Mathf.Clamp(scale + scaleCorrection + scaleAdd, .05f, 100);
                thisTransform.localPosition = new Vector3((montagePosition + offsetVector).x,
                    (montagePosition + offsetVector).y * thisTransform.localScale.x, (montagePosition + offsetVector).z * thisTransform.localScale.x);
            }
        }
        
        // disabled suppresses input for a single frame.
        if (disabled) disabled = false;

        // Non-draggable montages still follow their fields every frame, with no input applied.
        if (isActive && !isDraggable)
        {
            thisTransform.rotation = Quaternion.Euler(new Vector3(0, rotationY + basicRotation, 0) + angleCorrection);
            thisTransform.localScale = Vector3.one * Mathf.Clamp(scale + scaleCorrection + scaleAdd, .05f, 100);
            thisTransform.localPosition = new Vector3((montagePosition + offsetVector).x,
                    (montagePosition + offsetVector).y * thisTransform.localScale.x, (montagePosition + offsetVector).z * thisTransform.localScale.x);
        }
    }
    
    /// <summary>
    /// Resets only the transform; while active, the next Update writes the stored fields back.
    /// </summary>
    public void Reset()
    {
        thisTransform.position = originalPosition;
        thisTransform.rotation = Quaternion.Euler(0, basicRotation, 0);
        thisTransform.localScale = Vector3.one;
    }

    /// <summary>
    /// Clears the collected move, rotation and scale corrections; scaleAdd and offsetVector keep
    /// their values.
    /// </summary>
    public void ResetChanges()
    {
        montagePosition = Vector3.zero;
        angleCorrection = Vector3.zero;
        scaleCorrection = 0;
        Reset();
    }
}
