using System;
using UnityEngine;

public class InspectorItem : MonoBehaviour
{
    public void SetInt(Action<string> onEdit, bool readOnly, bool clamped, string key, string unit, string value)
    {
    }

    public void SetInt(MonoBehaviour target, string method, object[] message, bool readOnly, bool clamped, string key, string unit, string value)
    {
    }

    public void SetToggle(Action<bool> onSwitch, bool isOn, string key, string unit = null, bool free = false)
    {
    }

    public void SetToggle(MonoBehaviour target, string method, int index, bool isOn, string key, string unit = null, bool free = false)
    {
    }

    public void SetDropdown(Action<int> onSelect, string[] options, int index, string key, string unit = null)
    {
    }

    public void SetSlider(MonoBehaviour target, string method, float max, float value, int index, string key, string unit = null, float min = 0)
    {
    }

    public void SetColorButton(int type, FenveroColor color, string key, string unit = null)
    {
    }

    public void SetFabricButton(int type, int index, string fabric, Texture texture, string key, string unit = null)
    {
    }

    public void SetColorSlider(Action<float> onChange, float value, string key)
    {
    }

    public void SetVoidButton(Action onClick, Sprite icon, Texture texture, string key, string valueKey, string unit)
    {
    }

    public void SelectNext(InspectorItem next, InspectorItem previous)
    {
    }
}
