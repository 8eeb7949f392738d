/*
 * Every frame, writes GlobalSettings.PlayerPoints with a leading "$" into this object's UILabel.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class UpgradePoints : MonoBehaviour
{
	private GlobalSettings GlobalSettings;
	
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
		((UILabel) GetComponent(typeof(UILabel))).text = "$" + global::GlobalSettings.PlayerPoints;
	}
}
