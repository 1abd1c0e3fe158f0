/*
 * Each press starts one Movement.instance.ToggleLook coroutine. Release does nothing.
 */
using UnityEngine;

public class GUI_Movement_Look : MonoBehaviour
{
	private void OnPress(bool isDown)
	{
		if (isDown) {
			StartCoroutine(Movement.instance.ToggleLook());
		}
	}
}
