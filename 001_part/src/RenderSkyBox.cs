/*
 * Keeps the sky camera's rotation matched to this object every frame.
 */
using System;
using UnityEngine;

[System.Serializable]
public class RenderSkyBox : MonoBehaviour
{
	public	Camera	skyCam;

	public new virtual void Update (){
		skyCam.transform.rotation = transform.rotation;
	}
}
