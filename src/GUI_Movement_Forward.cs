/*
 * While held, starts a forward Movement.instance.Move coroutine at once and every 0.05 s.
 * Releasing cancels the repeat.
 */
using UnityEngine;

public class GUI_Movement_Forward : MonoBehaviour
{
	private void OnPress(bool isDown)
	{
		if (isDown) {
			InvokeRepeating("PerformAction", 0.0f, 0.05f);
			return;
		}
		
		CancelInvoke("PerformAction");
	}
	
	private void PerformAction()
	{
		StartCoroutine(Movement.instance.Move(Core.Direction.Forward));
	}
}
