/*
 * While held, starts a leftward Movement.instance.Turn coroutine at once and every 0.1 s.
 * Releasing cancels the repeat.
 */
using UnityEngine;

public class GUI_Movement_TurnLeft : MonoBehaviour
{
	private void OnPress(bool isDown)
	{
		if (isDown) {
			InvokeRepeating("PerformAction", 0.0f, 0.1f);
			return;
		}
		
		CancelInvoke("PerformAction");
	}
	
	private void PerformAction()
	{
		StartCoroutine(Movement.instance.Turn(Core.Direction.Left));
	}
}
