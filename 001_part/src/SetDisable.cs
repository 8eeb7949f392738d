/*
 * Deactivates this object at start unless the race-screen flag is set.
 */
using UnityEngine;

public class SetDisable : MonoBehaviour
{
	public virtual void Start()
	{
		if (!GlobalSettings.RaceSreenOn) transform.gameObject.SetActive(false);
	}
}
