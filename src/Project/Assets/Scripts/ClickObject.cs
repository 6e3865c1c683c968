/*
 * Turns a short mouse click into a Switch message. On release, unless the pointer is over UI or
 * moved too far since the press, it raycasts from Eye up to 99 units against the current mask and
 * sends Switch to the hit collider. Set picks a mask by index, and SetDefault restores the default
 * one.
 */
using UnityEngine;

public class ClickObject : MonoBehaviour
{
    public Camera Eye;

    public LayerMask[] LayerMasks;
    public LayerMask DefaultMask;
    readonly float screenScaler = 0.01f;

    Vector2 startTouchPos;
    Vector3 startMousePos;

    LayerMask layerMask;
    void Start()
    {
        layerMask = DefaultMask;
    }

    private void OnEnable()
    {
        startTouchPos = Vector2.zero;
        startMousePos = Vector3.zero;
    }

    public void Set(int type)
    {
        layerMask = LayerMasks[type];
    }

    public void SetDefault()
    {
        layerMask = DefaultMask;
    }


    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            startMousePos = Input.mousePosition;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
            {
                Vector3 diff = Input.mousePosition - startMousePos;
                // The limit is in squared pixels and scales with screen width: at 1920 px it is
                // 19.2, about 4.4 px of movement.
                if (diff.sqrMagnitude < Screen.width * screenScaler)
                {
                    RaycastHit hit;
                    if (Physics.Raycast(Eye.ScreenPointToRay(Input.mousePosition), out hit, 99, layerMask))
                    {
                        Click(hit);
                    }
                }
            }
            startMousePos = Vector3.zero;
        }
    }

    void Click(RaycastHit hit)
    {
        hit.collider.SendMessage("Switch");
    }
}
