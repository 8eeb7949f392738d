// Behaviour (showing the upgrade parts on the displayed car) comes with the garage issue.
using System;
using UnityEngine;

[Serializable]
public class UpgradeVisual : MonoBehaviour
{
	public virtual void SuspensionSetPlayer()
	{
	}

	public virtual void TyresSetPlayer()
	{
	}

	public virtual void NitroSetPlayer()
	{
	}

	public virtual void SuperChargerSetPlayer()
	{
	}
}
