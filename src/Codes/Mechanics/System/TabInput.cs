/*
 * Moves keyboard focus between input fields with Tab, or with Shift+Tab to go backwards. Each
 * frame it checks for a Tab release and follows the selected InputField's own up or down
 * navigation target, so the field order comes from each field's Navigation settings.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TabInput : MonoBehaviour
{
    public EventSystem eventSystem;

    private void Update()
    {
        // Shift is checked while held and Tab on release, so holding Shift and then letting go of
        // Tab goes backwards.
        if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
        {
            if (Input.GetKeyUp(KeyCode.Tab))
            {
                JumpTo(false);
            }
        }
        else
        {
            if (Input.GetKeyUp(KeyCode.Tab))
            {
                JumpTo(true);
            }
        }
    }

    private void JumpTo(bool next)
    {
        // Only acts when the focused object carries an InputField; any other selection, or none,
        // is ignored.
        if (eventSystem.currentSelectedGameObject != null && eventSystem.currentSelectedGameObject.GetComponent<InputField>() != null)
        {
            Navigation _navigation = eventSystem.currentSelectedGameObject.GetComponent<InputField>().navigation;

            if (next)
            {
                if (_navigation.selectOnDown != null)
                {
                    _navigation.selectOnDown.Select();
                }
            }
            else
            {
                if (_navigation.selectOnUp != null)
                {
                    _navigation.selectOnUp.Select();
                }
            }
        }
    }
}
