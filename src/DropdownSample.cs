/*
 * Writes the selected indices of both dropdowns to a text field on click, or an error when the
 * placeholder dropdown has no selection.
 */
using UnityEngine;
using TMPro;

public class DropdownSample : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI text;
    [SerializeField] private TMP_Dropdown dropdownWithoutPlaceholder;
    [SerializeField] private TMP_Dropdown dropdownWithPlaceholder;
    
    public void OnButtonClick()
    {
        // Only the placeholder dropdown is checked, and -1 counts as no selection: values 2 and -1
        // give the error text.
        text.text = dropdownWithPlaceholder.value > -1
            ? $"Selected values:\n" +
              $"{dropdownWithoutPlaceholder.value.ToString()} - " +
              $"{dropdownWithPlaceholder.value.ToString()}"
            : $"Error: Please make a selection";
    }
}
