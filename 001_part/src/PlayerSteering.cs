/*
 * Turns on-screen left/right buttons or device tilt into a steering value each frame and writes a
 * steer angle to the player vehicle's controller. Start gathers the vehicle, buttons and
 * sensitivity; Update eases the value, maps it through a settings curve and scales it.
 */
using UnityEngine;

[System.Serializable]
public class PlayerSteering : MonoBehaviour
{
	private GameObject Left;
	private GameObject Right;
	
	private UIImageButton Bleft;
	private UIImageButton BRight;
	
	private SteerLeft steerLeft;
	private SteerRight steerRight;
	
	private GlobalSettings globalSettings;	
	private InGameVehicleArray inGameVehicleArray;
	
	private VehicleController vehicleController;
	
	private float SteerInput;
	private float SteeringSensitivity;
	
	private float steer;
	 
	void  Awake ()
	{		
		Left = GameObject.Find("SteerLeft");
		Right = GameObject.Find("SteerRight");
	}
	
	void Start ()
	{	
		if(FindObjectOfType(typeof (GlobalSettings)))
			globalSettings = FindObjectOfType(typeof (GlobalSettings)) as GlobalSettings;
		
		if(FindObjectOfType(typeof (InGameVehicleArray)))
			inGameVehicleArray = FindObjectOfType(typeof (InGameVehicleArray)) as InGameVehicleArray;
		var Player = inGameVehicleArray.Vehicles[0] as GameObject;
		
		vehicleController = Player.transform.GetComponent (typeof (VehicleController)) as VehicleController;	
		
		// Sensitivity is this curve read at the chosen vehicle's stored setting; Update squares it
		// as the easing rate.
		SteeringSensitivity = globalSettings.steeringSensitivity.Evaluate (GlobalSettings.SteeringSensitivity[GlobalSettings.VehicleChoice]);
		
		Bleft = Left.GetComponent (typeof (UIImageButton)) as UIImageButton;
		BRight = Right.GetComponent (typeof (UIImageButton)) as UIImageButton;
		
		steerLeft = Left.GetComponent (typeof (SteerLeft)) as SteerLeft;
		steerRight = Right.GetComponent (typeof (SteerRight)) as SteerRight;
		
		// Tilt steering reads the accelerometer, so the buttons are hidden.
		if(GlobalSettings.TouchSteer == 1)
		{
			Left.gameObject.SetActive(false);
			Right.gameObject.SetActive(false);
		}
	}
	
	void Update()
	{
		if(GlobalSettings.isPaused || GlobalSettings.FinishRace || !vehicleController.PlayerCar)
			return;
		
		if(GlobalSettings.TouchSteer == 0)
		{
			if(steerLeft.leftPress && !steerRight.rightPress)
				steer = Mathf.Clamp(Mathf.Lerp(steer, -1.08f, Time.deltaTime * Mathf.Pow(SteeringSensitivity, 2)), -1, 1);
	
			if(steerRight.rightPress && !steerLeft.leftPress)
				steer = Mathf.Clamp(Mathf.Lerp(steer, 1.08f, Time.deltaTime * Mathf.Pow(SteeringSensitivity, 2)), -1, 1);
		
			if(!steerLeft.leftPress && !steerRight.rightPress)
			{
				// With no button held, steer eases toward zero, rounded to hundredths, and snaps
				// to 0 inside ±0.08 so it settles.
				if(steer > 0.08f || steer < -0.08f)
					steer = Mathf.Round( Mathf.Lerp(steer, 0, Time.deltaTime * 10) * 100) / 100;
				else
					steer = 0;
			}
		}
		else
			steer = Input.acceleration.x * SteeringSensitivity;
		
		SteerInput = globalSettings.SteerCurve.Evaluate(steer);
		
		if(Application.isEditor) SteerInput = Input.GetAxis("Horizontal");
		
		// Reverse (rounded DriveRPM below zero) gives 20 degrees per unit input instead of 15:
		// input 0.5 yields 7.5 forward, 10 reversing.
		vehicleController.steerAngle = ((Mathf.Round(vehicleController.DriveRPM) >= 0) ? 15 : 20) * SteerInput;
		if(vehicleController.isDead)
			vehicleController.steerAngle = 0;
	}
	
}
