/*
 * Copies the checkbox's checked state into Party's traditionalControls flag on each click.
 */
using UnityEngine;

public class GUI_OptionTraditionalControls : MonoBehaviour
{
    private void OnClick()
    {
        if (gameObject.GetComponent<UICheckbox>().isChecked)
        {
            Party.instance.traditionalControls = true;
        }
        else
        {
            Party.instance.traditionalControls = false;
        }
    }
}
