/*
 * One inspector row that can show a labelled input field, toggle, dropdown, slider or button. Each
 * Set method first calls Show to leave only its own control visible, then clears the old
 * listeners, writes the new value and only then adds the new listener. Because of that order, a
 * reused row never calls the previous row's callback, and setting the value does not fire the new
 * one. The overloads that take a target and a method name forward the edit through SendMessage as
 * an object array of index and value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InspectorItem : MonoBehaviour
{
    public LanguageEntry Label;
    public InputField ValueInput;
    public Toggle ValueToggle;
    public Dropdown ValueDropdown;
    public Slider ValueSlider;
    public Button ValueButton;
    [Space(20)]
    public Image ButtonIcon;
    public RawImage ButtonPicture;
    public LanguageEntry ButtonLabel;
    public Text ButtonText;
    [Space(20)]
    public Image ClampedMark;
    public Image FreeHint;

    public void SetInt(Action<string> onEdit, bool readOnly, bool clamped, string key, string unit, string value)
    {
        Show(ValueInput.gameObject, key, unit);
        // ClampedMark is switched after Show, which has just hidden it along with the other
        // controls.
        ClampedMark.gameObject.SetActive(clamped);

        ValueInput.onEndEdit.RemoveAllListeners();
        ValueInput.text = value;
        ValueInput.interactable = !readOnly;
        // Without a callback the field shows its value but reports no edits.
        if (onEdit != null)
        {
            ValueInput.onEndEdit.AddListener(text => onEdit(text));
        }
    }

    public void SetInt(MonoBehaviour target, string method, object[] message, bool readOnly, bool clamped, string key, string unit, string value)
    {
        // The first element of message is sent ahead of the text, so message must hold at least
        // one element.
        SetInt(text => target.SendMessage(method, new object[] { message[0], text }), readOnly, clamped, key, unit, value);
    }

    public void SetToggle(Action<bool> onSwitch, bool isOn, string key, string unit = null, bool free = false)
    {
        Show(ValueToggle.gameObject, key, unit);
        FreeHint.gameObject.SetActive(free);

        ValueToggle.onValueChanged.RemoveAllListeners();
        ValueToggle.isOn = isOn;
        // isOn is set before this listener exists, so filling the row does not report a switch
        // back to the caller.
        ValueToggle.onValueChanged.AddListener(value => onSwitch(value));
    }

    public void SetToggle(MonoBehaviour target, string method, int index, bool isOn, string key, string unit = null, bool free = false)
    {
        SetToggle(value => target.SendMessage(method, new object[] { index, value }), isOn, key, unit, free);
    }

    public void SetDropdown(Action<int> onSelect, string[] options, int index, string key, string unit = null)
    {
        Show(ValueDropdown.gameObject, key, unit);

        ValueDropdown.onValueChanged.RemoveAllListeners();
        // The old options are cleared so that a reused row does not append to the previous list.
        ValueDropdown.ClearOptions();
        ValueDropdown.AddOptions(new List<string>(options));
        ValueDropdown.value = index;
        ValueDropdown.onValueChanged.AddListener(value => onSelect(value));
    }

    public void SetSlider(Action<float> onChange, float max, float value, string key, string unit = null, float min = 0)
    {
        Show(ValueSlider.gameObject, key, unit);

        ValueSlider.onValueChanged.RemoveAllListeners();
        // Min and max are set before the value, so it is clamped against the new range; with an
        // old max of 1, a new max of 100 and a value of 50, the value stays 50 instead of becoming
        // 1.
        ValueSlider.minValue = min;
        ValueSlider.maxValue = max;
        ValueSlider.value = value;
        ValueSlider.onValueChanged.AddListener(newValue => onChange(newValue));
    }

    public void SetSlider(MonoBehaviour target, string method, float max, float value, int index, string key, string unit = null, float min = 0)
    {
        SetSlider(newValue => target.SendMessage(method, new object[] { index, newValue }), max, value, key, unit, min);
    }

    public void SetColorSlider(Action<float> onChange, float value, string key)
    {
        // Colour channels run from 0 to 1.
        SetSlider(onChange, 1, value, key);
    }

    public void SetColorButton(int type, FenveroColor color, string key, string unit = null)
    {
        SetVoidButton(() => ColorFabricController.Instance.CreateColorMenu(type), null, null, key, null, unit);

        // SetVoidButton has just hidden the icon because it was given no sprite; it is shown again
        // here, with no sprite, as a plain swatch tinted to the colour.
        ButtonIcon.gameObject.SetActive(true);
        ButtonIcon.color = ColorFabricController.Instance.GetColor(color);
        ButtonText.gameObject.SetActive(true);
        ButtonText.text = color.name;
    }

    public void SetFabricButton(int type, int index, string fabric, Texture texture, string key, string unit = null)
    {
        // The fabric texture fills the button's picture and the fabric name its text.
        SetVoidButton(() => ColorFabricController.Instance.CreateFabricsMenu(type, index), null, texture, key, null, unit);

        ButtonText.gameObject.SetActive(true);
        ButtonText.text = fabric;
    }

    public void SetVoidButton(Action onClick, Sprite icon, Texture texture, string key, string valueKey, string unit)
    {
        Show(ValueButton.gameObject, key, unit);

        ValueButton.onClick.RemoveAllListeners();
        ValueButton.onClick.AddListener(() => onClick());

        ButtonIcon.gameObject.SetActive(icon != null);
        ButtonIcon.sprite = icon;
        // The tint is reset to white because SetColorButton recolours the same icon.
        ButtonIcon.color = Color.white;
        ButtonPicture.gameObject.SetActive(texture != null);
        ButtonPicture.texture = texture;

        // Show has hidden the label, so it appears only when a value key is given.
        if (valueKey != null)
        {
            ButtonLabel.gameObject.SetActive(true);
            ButtonLabel.key = valueKey;
            LanguageController.Instance.AddEntry(ButtonLabel);
        }
    }

    // The rows' fields in a chain: Tab goes down to next, Shift+Tab up to previous (TabInput).
    public void SelectNext(InspectorItem next, InspectorItem previous)
    {
        // Navigation is a struct, so it is copied, edited and written back; editing the property
        // in place would not reach the field.
        Navigation navigation = ValueInput.navigation;
        navigation.selectOnDown = next.ValueInput;
        navigation.selectOnUp = previous.ValueInput;
        ValueInput.navigation = navigation;
    }

    // The row shows its label and this control only.
    private void Show(GameObject control, string key, string unit)
    {
        // Extras such as the icon, the picture, the marks and the hints are in the list too, so
        // every Set call starts from all hidden and re-enables only what it needs.
        GameObject[] controls = new GameObject[]
        {
            ValueInput.gameObject, ValueToggle.gameObject, ValueDropdown.gameObject, ValueSlider.gameObject, ValueButton.gameObject,
            ButtonIcon.gameObject, ButtonPicture.gameObject, ButtonLabel.gameObject, ButtonText.gameObject, ClampedMark.gameObject, FreeHint.gameObject
        };

        for (int i = 0; i < controls.Length; i++)
        {
            controls[i].SetActive(controls[i] == control);
        }

        Label.key = key;
        // The unit text, for example "# [mm]", is handed to the label entry along with the key.
        Label.inlineString = unit;
        LanguageController.Instance.AddEntry(Label);
    }
}
