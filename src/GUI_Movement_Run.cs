/*
 * Each press starts one Movement.instance.Run coroutine. Release does nothing.
 */
using UnityEngine;

public class GUI_Movement_Run : MonoBehaviour
{
	private void OnPress(bool isDown)
	{
		if (isDown) {
			StartCoroutine(Movement.instance.Run());
		}
	}
}
