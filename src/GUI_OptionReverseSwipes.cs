/*
 * Copies the checkbox's checked state into Party's reversedTouchControls flag on each click.
 */
using UnityEngine;

public class GUI_OptionReverseSwipes : MonoBehaviour
{
    private void OnClick()
    {
        if (gameObject.GetComponent<UICheckbox>().isChecked)
        {
            Party.instance.reversedTouchControls = true;
        }
        else
        {
            Party.instance.reversedTouchControls = false;
        }
    }
}
