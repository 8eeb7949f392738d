/*
 * On press-down, sets the button's click volume from the global effects level, then opens an
 * external store page.
 */
using UnityEngine;

[System.Serializable]
public class PaidLink : MonoBehaviour
{
	void Start()
	{
		
	}
	
	void Update()
	{
		
	}
	
	void OnPress(object isDown) 
	{
		if(System.Convert.ToBoolean(isDown))
		{
			((UIButtonSound)transform.GetComponent (typeof (UIButtonSound))).volume = GlobalSettings.SFX;
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.obdelio.rrspecial");
		}
	}     
}
