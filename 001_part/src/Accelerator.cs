/*
 * Runs a nitro boost for the player's vehicle. While the control is held, the boost timer drains
 * and engine torque goes up by the vehicle's TorqueBoost. When the control is released, the timer
 * refills at a third of real-time speed and torque drops back to the default. OnPress sets the
 * pressed flag that LateUpdate reads every frame, and LateUpdate uses the torque values cached in
 * Start. The gauge is drawn by moving the Nitro object's texture offset x between 0 (empty) and
 * 0.5 (full).
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class Accelerator : MonoBehaviour
{
	private GameObject Nitro;
	
	//Nitro
	public float BoostDelay = 10;
	public float BoostDuration = 4;
	private float BoostTimer;
	private bool CoolDown;
	private int frameCount;
	
	InGameVehicleArray inGameVehicleArray;
	VehicleController vehicleController;
	GlobalSettings globalSettings;
	
	private UISprite uiSprite;
	private UISlider uiSlider;
	private UILabel uiLabel;
	
	private float defaultTorque;
	private float BoostedTorque;
	
	private float Acc = 1;
	private bool pressed;
	
	public virtual void Awake()
	{
		Nitro = GameObject.Find("Nitro");
	}
	
	public virtual void Start()
	{
		if(FindObjectOfType(typeof(InGameVehicleArray)))
		{
			inGameVehicleArray = (InGameVehicleArray) FindObjectOfType(typeof(InGameVehicleArray));
		}
		
		if(FindObjectOfType(typeof(GlobalSettings)))
		{
			globalSettings = (GlobalSettings) FindObjectOfType(typeof(GlobalSettings));
		}

		// Element 0 of the vehicle array is taken as the player car. If no InGameVehicleArray was
		// found, the field is still null and this line throws.
		GameObject playerCar = (GameObject) RuntimeServices.Coerce(inGameVehicleArray.Vehicles[0], typeof(GameObject));
		
		vehicleController = (VehicleController) playerCar.transform.GetComponent(typeof(VehicleController));
		
		defaultTorque = vehicleController.EngineTorque;
		
		// Example: EngineTorque 300 and TorqueBoost 100 give BoostedTorque 400.
		BoostedTorque = defaultTorque + vehicleController.TorqueBoost;
		
		BoostTimer = BoostDuration;
		
		Vector2 gaugeOffset = Nitro.renderer.material.mainTextureOffset;
		// An offset x of 0.5 matches a full timer, so the gauge starts full.
		gaugeOffset.x = 0.5f;
		Nitro.renderer.material.mainTextureOffset = gaugeOffset;
	}
	
	public virtual void OnPress(object isDown)
	{
		if(RuntimeServices.ToBool(isDown))
		{
			pressed = true;
		}
		else
		{
			pressed = false;
		}
	} 

	public virtual void LateUpdate()
	{	
		if(vehicleController.PlayerCar)
		{
			if(vehicleController.isDead)
			{
				vehicleController.AccInput = 0;
				Acc = 0;
			}
			else if(GlobalSettings.isPaused || GlobalSettings.FinishRace)
			{
				vehicleController.EngineTorque = defaultTorque;
			}
			else
			{
				if(GlobalSettings.ReStartRace)
				{
					BoostTimer = BoostDuration;
					
					Vector2 fullOffset = Nitro.renderer.material.mainTextureOffset;
					fullOffset.x = 0.5f;
					Nitro.renderer.material.mainTextureOffset = fullOffset;
					
					vehicleController.EngineTorque = defaultTorque;
				}
				
				if(vehicleController.Reset)
				{
					// While the vehicle is resetting, this frame skips both draining and
					// recharging.
					return;
				}
			
				if(pressed)
				{
					// Draining needs all of these: time left, the race started, a positive
					// TorqueBoost, a live vehicle and an unfinished race.
					if(BoostTimer > 0 && GlobalSettings.StartRace && vehicleController.TorqueBoost > 0 && !vehicleController.isDead && !GlobalSettings.FinishRace)
					{
						BoostTimer -= Time.deltaTime;
					
						Vector2 drainOffset = Nitro.renderer.material.mainTextureOffset;
						// Example: BoostDuration 4 with 2 seconds left gives an offset of 0.25,
						// which is half the gauge.
						drainOffset.x = BoostTimer / BoostDuration * 0.5f;
						Nitro.renderer.material.mainTextureOffset = drainOffset;
						
						if(vehicleController.EngineTorque != BoostedTorque)
						{
							vehicleController.EngineTorque = BoostedTorque;
							vehicleController.NitroON = true;
						}
					}
					else
					{
						// If boosting can't go on while the control is still held, the timer is
						// emptied, and torque and the flame flag are reset.
						if(vehicleController.EngineTorque == BoostedTorque)
						{
							BoostTimer = 0;
							vehicleController.NitroON = false;
							vehicleController.EngineTorque = defaultTorque;
						}		
					}
				}
				else
				{
					vehicleController.NitroON = false;
				}

				// Recharge runs only while the control is released, at deltaTime/3, so a full
				// refill takes three times BoostDuration (12 s for 4). The else branch clamps any
				// overshoot back to BoostDuration.
				if(BoostTimer < BoostDuration && vehicleController.TorqueBoost > 0)
				{
					if(!pressed)
					{
						BoostTimer += Time.deltaTime / 3;
						Vector2 rechargeOffset = Nitro.renderer.material.mainTextureOffset;
						rechargeOffset.x = BoostTimer / BoostDuration * 0.5f;
						Nitro.renderer.material.mainTextureOffset = rechargeOffset;
						
						if(vehicleController.EngineTorque == BoostedTorque)
						{
							vehicleController.EngineTorque = defaultTorque;
						}	
					}
				}
				else
				{
					BoostTimer = BoostDuration;
				}
			}
		}
	}
}
