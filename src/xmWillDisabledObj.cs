/*
 * Deactivates its object and children 3 seconds after each enable; re-enabling cancels the pending
 * call and restarts the countdown.
 */
using UnityEngine;

public class xmWillDisabledObj : MonoBehaviour {
	private float m_currentTime = 0;
   
	void OnEnable()
	{
        if (IsInvoking("DisabledObj"))
        {
            CancelInvoke("DisabledObj");
        }
        Invoke("DisabledObj", 3f);
	}
	
	private void DisabledObj()
	{
		gameObject._SetActiveRecursively(false);
	}
}
