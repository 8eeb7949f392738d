/*
 * A MonoBehaviour whose Start, Update and Main methods are all empty.
 */
using System;
using UnityEngine;

[Serializable]
public class SaveSteering : MonoBehaviour
{
	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
