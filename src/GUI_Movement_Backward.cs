/*
 * While held, starts a backward Movement.Move coroutine every 0.1 seconds; releasing cancels the
 * repeat.
 */
using UnityEngine;

public class GUI_Movement_Backward : MonoBehaviour
{
	private void OnPress(bool isDown)
	{
		if (isDown)
		{
			this.InvokeRepeating("PerformAction", 0f, 0.1f);
		}
		else
		{
			this.CancelInvoke("PerformAction");
		}
	}
	
	private void PerformAction()
	{
		base.StartCoroutine(Movement.instance.Move(Core.Direction.Backward));
	}
}
