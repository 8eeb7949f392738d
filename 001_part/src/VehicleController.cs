/*
 * Drives one race vehicle in Unity by turning throttle input into wheel torque, brakes, gear
 * changes, engine sound and a ground shadow, and by deciding when the car must be reset. Start
 * reads the sibling components and the shared vehicle array, then configures every wheel collider.
 * Update computes drive, brake, revs and speed from the current inputs and flags. LateUpdate then
 * applies torque and brakes to the colliders, checks for wrong direction, wrong route, flips and
 * stuck cars, and runs the reset countdown. A reset is prepared in Update (ResetAngle, ResetPos)
 * before LateUpdate's ResetPhysical teleports the car. After a reset, the car sits on a separate
 * layer until GhostCheck finds no nearby vehicle.
 */
using UnityEngine;
using System;
using System.Collections;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class VehicleController : MonoBehaviour
{
	/// <summary>
	/// Field initializers run before this body, so layer1 and layer2 already hold 9 and 12. That
	/// gives layermask1 = 512, layermask2 = 4096 and RayLayers = 4608.
	/// </summary>
	public VehicleController()
	{
		layermask1 = 1 << layer1;
		layermask2 = 1 << layer2;
		RayLayers = layermask1 | layermask2;
	}
	
	/// <summary>
	/// In GUI mode the body is frozen and the brake light is hidden, then this component removes
	/// itself. Otherwise the spawn pose is stored so that ReStartRace in Update can put the car
	/// back there.
	/// </summary>
	public virtual void  Awake()
	{
		if (GlobalSettings.isGUI)
		{
			rigidbody.isKinematic = true;
			BrakeLight.SetActive(false);
			DestroyImmediate(this);
		} else
		{
			ResetButton = GameObject.Find("Reset_Vehicle");
			StartPosition = transform.position;
			StartRotation = transform.rotation;
		}
	}
	
	/// <summary>
	/// Layer indices that the constructor turns into bit masks. 9 is also the layer that GhostCheck
	/// restores after a reset.
	/// </summary>
	private int layer1 = 9;
	
	private int layer2 = 12;
	
	private int layermask1;
	
	private int layermask2;
	
	[HideInInspector]
	public int RayLayers;
	
	[HideInInspector]
	public float DistFromCam;
	
	/// <summary>
	/// Set for a single frame whenever the car is teleported, so the shadow snaps to the ground
	/// normal instead of easing toward it.
	/// </summary>
	private bool ResetPenumbra;
	
	[HideInInspector]
	public int RacePos;
	
	private GlobalFunctions GlobalFunctions;
	
	private GlobalSettings globalSettings;
	
	private SurfaceManger surfaceManager;
	
	private AntiRollF antiRollF;
	
	private AntiRollR antiRollR;
	
	private ProcessWayPoint processWayPoint;
	
	private ProcessWayPoint TargetProcessWayPoint;
	
	private ProcessWayPoint PlayerWayPoint;
	
	private AI_Driver TargetAI_Driver;
	
	private AI_Driver ai_Driver;
	
	[HideInInspector]
	public float WheelReplayRot;
	
	[HideInInspector]
	public bool isDying;
	
	[HideInInspector]
	public bool isDead;
	
	[HideInInspector]
	public bool isStuck;
	
	/// <summary>
	/// Counts the seconds an AI car spends facing away from the spline while slower than 5 mph. It
	/// goes back to zero as soon as either condition clears.
	/// </summary>
	private float isStuckTimer;
	
	[HideInInspector]
	public bool StopMe;
	
	[HideInInspector]
	public bool NitroON;
	
	[HideInInspector]
	public WheelSkidmarks FrontSlipLeft;
	
	[HideInInspector]
	public WheelSkidmarks FrontSlipRight;
	
	[HideInInspector]
	public WheelSkidmarks RearSlipLeft;
	
	[HideInInspector]
	public WheelSkidmarks RearSlipRight;
	
	private InGameVehicleArray inGameVehicleArray;
	
	[HideInInspector]
	public bool EnvCollide;
	
	[HideInInspector]
	public Vector2 OT_Extents;
	
	[HideInInspector]
	public Vector2 OT_Size;
	
	[HideInInspector]
	public float CheckY;
	
	private float WheelCircum;
	
	public int crashThreshold = 20;
	
	[HideInInspector]
	public string resetReason;
	
	private Vector3 StartPosition;
	
	private Quaternion StartRotation;
	
	private GameObject Player_0;
	
	public bool PlayerCar = true;
	
	[HideInInspector]
	public int vehicleID;
	
	/// <summary>
	/// Revs ramp from 0 at zero seconds to 1 at three seconds during the pre-race countdown.
	/// </summary>
	public AnimationCurve aiStartRev = new AnimationCurve(new Keyframe[] {new Keyframe(0, 0, 0f, 0f), new Keyframe(3, 1, 0f, 0f)});
	
	private float AisoundTimer;
	
	[HideInInspector]
	public int PlayerID;
	
	[HideInInspector]
	public int ArrayID;
	
	public LayerMask TrackLayers;
	
	[HideInInspector]
	public float Damage;
	
	public GameObject BrakeLight;
	
	[HideInInspector]
	public AudioSource audio1;
	
	[HideInInspector]
	public AudioSource audio2;
	
	[HideInInspector]
	public AudioSource CollisonAudio;
	
	[HideInInspector]
	public bool isGrounded;
	
	/// <summary>
	/// Height of the car above the track, measured once in Start by a downward ray. The shadow fade
	/// in Update is relative to it.
	/// </summary>
	public float DefVehicleHieght;
	
	[HideInInspector]
	public float WheelRadius = 0.300f;
	
	private float CW;
	
	private float CC;
	
	public WheelCollider[] wheelCOLLIDERS;
	
	public GameObject[] wheelOBJ;
	
	public GameObject[] wheelPhysics;
	
	public GameObject[] SuspensionNode;
	
	[HideInInspector]
	public GameObject CheckDir;
	
	public GameObject penumbra;
	
	private float RotationValue;
	
	[HideInInspector]
	public bool BackTrack;
	
	public float MaxSpeed = 140;
	
	[HideInInspector]
	public float MPH;
	
	private float LastMPH;
	
	private float KPH;
	
	[HideInInspector]
	public int forward;
	
	public string driveType = "4wd";
	
	private int GearID;
	
	[HideInInspector]
	public string GearDisplay = "N";
	
	public bool reversible;
	
	/// <summary>
	/// Indexed by GearID, which ranges from 0 to 3, so GearRatio and ShiftRPM need at least four
	/// entries each.
	/// </summary>
	public float[] GearRatio;
	
	public int[] ShiftRPM;
	
	[HideInInspector]
	public float Drag;
	
	[HideInInspector]
	public float AngularDrag;
	
	[HideInInspector]
	public float ResetAngle;
	
	[HideInInspector]
	public Vector3 ResetPos;
	
	public float MaxEngineRPM = 8000.0f;
	
	public float GearChangeRPM = 5000.0f;
	
	public float MinEngineRPM = 1200.0f;
	
	[HideInInspector]
	public float EngineRPM;
	
	private float wheelRPM;
	
	[HideInInspector]
	public float DriveRPM;
	
	[HideInInspector]
	public bool inMotion;
	
	[HideInInspector]
	public float brake_max = 100;
	
	[HideInInspector]
	public float EngineTorque = 600.0f;
	
	[HideInInspector]
	public float TorqueBoost = 100.0f;
	
	[HideInInspector]
	public float ForwardStiffness = 0.06f;
	
	[HideInInspector]
	public float SidewaysStiffness = 0.012f;
	
	public float CG = 0.2f;
	
	public float CGz = 0.2f;
	
	[HideInInspector]
	public float AntiRollStrengh = 5000.0f;
	
	/// <summary>
	/// Distance from the raised ray origin down to the track, refreshed each Update. CarTrackZH is
	/// the height the ray origin is lifted along the car's up axis.
	/// </summary>
	[HideInInspector]
	public float CarTrackZ;
	
	public float CarTrackZH = 0.5f;
	
	public float carTrackZO;
	
	public float SuspensionDistance = 0.15f;
	
	public int SuspensionStiffness = 1000;
	
	public int SuspensionDamping = 80;
	
	public float SuspensionTargetPosition;
	
	[HideInInspector]
	public bool isStatic = true;
	
	[HideInInspector]
	public float GroundHieght;
	
	[HideInInspector]
	public bool isBroken;
	
	public object wheelColliders;
	
	private WheelCollider wheelCol;
	
	[HideInInspector]
	public float drive;
	
	[HideInInspector]
	public float lastTimeUpright;
	
	[HideInInspector]
	public int timeSince;
	
	[HideInInspector]
	public float AccInput;
	
	[HideInInspector]
	public float PreRevs;
	
	[HideInInspector]
	public float Accdelta;
	
	private float Steerdelta;
	
	private float test;
	
	private Vector2 touchDef;
	
	[HideInInspector]
	public float brake;
	
	[HideInInspector]
	public float steerAngle;
	
	[HideInInspector]
	public float DirectionVelocity;
	
	/// <summary>
	/// Engine revs as a fraction of MaxEngineRPM, never below 0.25. It drives the pitch and volume
	/// in EngineSound.
	/// </summary>
	[HideInInspector]
	public float MaxMinRevRatio = 10;
	
	private GameObject ManagePlayer;
	
	[HideInInspector]
	public bool ResetCar;
	
	[HideInInspector]
	public bool Reset;
	
	private bool WrongWay;
	
	private bool OffTrack;
	
	private bool Flipped;
	
	private GameObject ResetButton;
	
	private ResetVehicle resetVehicle;

	/// <summary>
	/// Seconds that the reset countdown in ResetOn starts from.
	/// </summary>
	private int timeDelay = 4;
	
	private int time;
	
	private float timmer;
	
	/// <summary>
	/// Set to 0.2 when the reset UI first appears, so ResetOff can tell the first frame after a
	/// reset from later frames.
	/// </summary>
	private float timmerKillRS;
	
	private bool SoundINI;
	
	private AI_RecordSpeed ai_RecordSpeed;
	
	/// <summary>
	/// Zero when the car is solid. A positive value counts the seconds since ResetPhysical moved
	/// the car onto the separate layer.
	/// </summary>
	private float Ghost;
	
	/// <summary>
	/// Stays true from the start of the race until TurnOffKinetic clears it. While it is set,
	/// Update keeps throttle at full and the brake off.
	/// </summary>
	private bool KineticOn = true;
	
	/// <summary>
	/// Moves from 0 toward 1 at 0.5 per second after death, so the DeathDrag curve is fully applied
	/// after about two seconds.
	/// </summary>
	[HideInInspector]
	public float deathDrag;
	
	[HideInInspector]
	public bool CameraLock;
	
	public bool RestOn;
	
	public virtual void  Start()
	{
		// The constructor layer masks and the GUI check in Awake have already run; outside the GUI
		// the body must be dynamic to race.
		if (!GlobalSettings.isGUI)
			rigidbody.isKinematic = false;
		
		CheckDir = transform.Find("CheckDir").gameObject;
		
		if (!PlayerCar)
		{
			DestroyImmediate(transform.Find("CamBonnet").gameObject);
			DestroyImmediate(transform.Find("CamwheelLeft").gameObject);
		} else
		{
			ManagePlayer = GameObject.Find("ManagePlayer");
			resetVehicle = (ResetVehicle) ResetButton.GetComponent(typeof(ResetVehicle));
			timmer = timeDelay;
		}
		
		antiRollF = (AntiRollF) transform.GetComponent(typeof(AntiRollF));
		antiRollR = (AntiRollR) transform.GetComponent(typeof(AntiRollR));
		processWayPoint = (ProcessWayPoint) transform.GetComponent(typeof(ProcessWayPoint));
		surfaceManager = (SurfaceManger) GetComponent(typeof(SurfaceManger));
		
		// Skidmark components are expected on the first four wheel colliders, ordered front left,
		// front right, rear left, rear right.
		FrontSlipLeft = (WheelSkidmarks) wheelCOLLIDERS[0].GetComponent(typeof(WheelSkidmarks));
		FrontSlipRight = (WheelSkidmarks) wheelCOLLIDERS[1].GetComponent(typeof(WheelSkidmarks));
		RearSlipLeft = (WheelSkidmarks) wheelCOLLIDERS[2].GetComponent(typeof(WheelSkidmarks));
		RearSlipRight = (WheelSkidmarks) wheelCOLLIDERS[3].GetComponent(typeof(WheelSkidmarks));
		
		if (GlobalSettings.Replay)
			PlayerCar = false;
		
		if (FindObjectOfType(typeof(GlobalSettings)))
			globalSettings = (GlobalSettings) FindObjectOfType(typeof(GlobalSettings));
		
		if (FindObjectOfType(typeof(AI_RecordSpeed)))
		{
			ai_RecordSpeed = (AI_RecordSpeed) FindObjectOfType(typeof(AI_RecordSpeed));
			
			if (ai_RecordSpeed.RecordAI_0)
				PlayerCar = false;
		}
		
		if (!antiRollF.isGrounded && !antiRollR.isGrounded)
			isGrounded = false;
		
		// Rigidbody.centerOfMass is a struct, so each axis is changed on a copy and written back.
		Vector3 centerOfMass = rigidbody.centerOfMass;
		centerOfMass.y = CG;
		rigidbody.centerOfMass = centerOfMass;
		centerOfMass = rigidbody.centerOfMass;
		centerOfMass.z = CGz;
		rigidbody.centerOfMass = centerOfMass;
		rigidbody.angularDrag = AngularDrag;
		BrakeLight.SetActive(false);
		// Wheel radius comes from the wheel mesh's z extent, rounded to one decimal. For example,
		// 0.347 becomes 0.3, which gives a circumference of about 1.885.
		WheelRadius = Mathf.Round(((MeshFilter) wheelOBJ[0].GetComponent(typeof(MeshFilter))).mesh.bounds.extents.z * 10) / 10;
		WheelCircum = 3.141f * (WheelRadius * 2);
		OT_Extents = new Vector2(Mathf.Round(((MeshFilter) penumbra.GetComponent(typeof(MeshFilter))).mesh.bounds.extents.x * 10) / 10, Mathf.Round(((MeshFilter) penumbra.GetComponent(typeof(MeshFilter))).mesh.bounds.extents.z * 10) / 10);
		OT_Size = new Vector2(OT_Extents.x * 2, OT_Extents.y * 2);
		
		// wheelOBJ is indexed alongside wheelCOLLIDERS, so it needs at least as many entries.
		// Spring and friction settings are structs, so each is read, changed and assigned back.
		for (int i = 0; i < wheelCOLLIDERS.Length; i++)
		{
			wheelCOLLIDERS[i].transform.position = wheelOBJ[i].transform.position;
			wheelCOLLIDERS[i].radius = WheelRadius;
			wheelCOLLIDERS[i].enabled = true;
			wheelCOLLIDERS[i].suspensionDistance = SuspensionDistance;
			JointSpring spring = wheelCOLLIDERS[i].suspensionSpring;
			spring.spring = SuspensionStiffness;
			wheelCOLLIDERS[i].suspensionSpring = spring;
			spring = wheelCOLLIDERS[i].suspensionSpring;
			spring.damper = SuspensionDamping;
			wheelCOLLIDERS[i].suspensionSpring = spring;
			spring = wheelCOLLIDERS[i].suspensionSpring;
			spring.targetPosition = SuspensionTargetPosition;
			wheelCOLLIDERS[i].suspensionSpring = spring;
			WheelFrictionCurve friction = wheelCOLLIDERS[i].forwardFriction;
			friction.stiffness = ForwardStiffness;
			wheelCOLLIDERS[i].forwardFriction = friction;
			friction = wheelCOLLIDERS[i].sidewaysFriction;
			friction.stiffness = SidewaysStiffness;
			wheelCOLLIDERS[i].sidewaysFriction = friction;
		}
		
		Ray ray = new Ray(transform.position, -Vector3.up);
		RaycastHit hit = new RaycastHit();
		
		if (Physics.Raycast(ray, out hit, 20, (int) TrackLayers))
			DefVehicleHieght = hit.distance;
		
		if (FindObjectOfType(typeof(InGameVehicleArray)))
			inGameVehicleArray = (InGameVehicleArray) FindObjectOfType(typeof(InGameVehicleArray));
		
		// Start reads the shared vehicle array here, so an InGameVehicleArray must exist in the
		// scene. Index 0 is taken as the reference player vehicle.
		Player_0 = (GameObject) inGameVehicleArray.Vehicles[0];
		PlayerWayPoint = (ProcessWayPoint) Player_0.GetComponent(typeof(ProcessWayPoint));
		ai_Driver = (AI_Driver) transform.GetComponent(typeof(AI_Driver));

		// The car finds its own slot by exact position match. If two cars share a position, the
		// last matching index wins.
		for (int i = 0; i < inGameVehicleArray.Vehicles.length; i++)
		{
			GameObject vehicle = (GameObject) inGameVehicleArray.Vehicles[i];
			
			if (vehicle.transform.position == transform.position)
				ArrayID = i;
		}
		
		// Expects at least three AudioSource components. The order returned by GetComponents
		// decides which one is engine, secondary engine and collision audio.
		Component[] audioSources = GetComponents(typeof(AudioSource));
		audio1 = (AudioSource) audioSources[0];
		audio2 = (AudioSource) audioSources[1];
		CollisonAudio = (AudioSource) audioSources[2];
		audio1.volume = GlobalSettings.SFX;
		audio2.volume = 0.2f;
	}
	
	public virtual void  Update()
	{
		// Cleared every frame; only a restart in this frame or a reset in LateUpdate sets it
		// again.
		ResetPenumbra = false;
		
		if (GlobalSettings.isPaused || GlobalSettings.StopSound)
		{
			audio1.Stop();
			audio2.Stop();
		} else
		{
			if (!audio1.isPlaying && SoundINI)
			{
				audio1.Play();
				audio2.Play();
			}
			
			if (!GlobalSettings.Replay)
			{
				// The body is made dynamic so its velocities can be zeroed, then frozen again. The
				// car then goes back to its spawn pose from Awake.
				if (GlobalSettings.ReStartRace)
				{
					rigidbody.isKinematic = false;
					rigidbody.velocity = Vector3.zero;
					rigidbody.angularVelocity = Vector3.zero;
					rigidbody.isKinematic = true;
					ZeroInputs();
					transform.position = StartPosition;
					transform.rotation = StartRotation;
					AisoundTimer = 0;
					rigidbody.drag = 0;
					rigidbody.angularDrag = AngularDrag;
					isStuck = false;
					KineticOn = true;
					CameraLock = true;
					StartCoroutine(CameraLockOff());
					ResetPenumbra = true;
				}
				
				if (GlobalSettings.FinishRace && rigidbody.isKinematic)
					rigidbody.isKinematic = false;
				
				if (isDead && PlayerCar || StopMe)
				{
					if (StopMe)
						rigidbody.drag = 1;
					
					ZeroInputs();
					
					// The first else belongs to the deathDrag test and freezes the body once the
					// curve is done. The second else belongs to isDead, so a car that is only
					// stopped has its death drag cleared.
					if (isDead)
					if (deathDrag < 1)
					{
						deathDrag += Time.deltaTime * 0.5f;
						rigidbody.drag = globalSettings.DeathDrag.Evaluate(deathDrag);
						rigidbody.angularDrag = globalSettings.DeathDrag.Evaluate(deathDrag);
					} else
						rigidbody.isKinematic = true;
					else
						deathDrag = 0;
					
					drive = 0;
					AccInput = 0;
					GearID = 0;
				}
				
				if (ResetCar && PlayerCar)
				{
					CameraLock = true;
					
					// If either entry in column 6 of the death spline data for the current
					// waypoint is positive, a safe waypoint is chosen first. The angle and
					// position computed next feed ResetPhysical in LateUpdate.
					if (processWayPoint.DeathSplinesData[processWayPoint.cdID[2], 0, 6] > 0 || processWayPoint.DeathSplinesData[processWayPoint.cdID[2], 1, 6] > 0)
						processWayPoint.SetSafeWayPoint();
					
					ResetAngle = processWayPoint.resetAngle();
					ResetPos = processWayPoint.resetPos();
				}
				
				// Only the first two colliders steer.
				wheelCOLLIDERS[0].steerAngle = steerAngle;
				wheelCOLLIDERS[1].steerAngle = steerAngle;
				// Measured against the CheckDir yaw from the previous frame, before CheckDir is
				// turned to the current spline heading. Mathf.DeltaAngle keeps the result between
				// -180 and 180.
				CheckY = Mathf.DeltaAngle(this.CheckDir.transform.eulerAngles.y, transform.eulerAngles.y);
				this.CheckDir.transform.rotation = Quaternion.Euler(0, processWayPoint.buildSplineData.RotationData[processWayPoint.cdID[2], 0], 0);
				
				if (!GlobalSettings.StartRace)
				{
					rigidbody.isKinematic = true;
					AisoundTimer += Time.deltaTime;
					PreRevs = aiStartRev.Evaluate(AisoundTimer);
					revsFromInput(PreRevs);
				} else
				{
					if (KineticOn)
					{
						StartCoroutine("TurnOffKinetic");
						rigidbody.isKinematic = false;
						AccInput = 1;
						brake = 0;
					}
					
					// While upside down, airborne, off route or after the player dies, the engine
					// only revs freely and no torque is sent.
					if (!isUpright() || (!isGrounded || processWayPoint.offTrackReset || GlobalSettings.PlayerDead))
					{
						if (Reset || StopMe)
							revsFromInput(0); else revsFromInput(AccInput);
						
						drive = 0;
					}
					
					if (isUpright())
					{
						lastTimeUpright = Time.time;
						Flipped = false;
						
						// Negative throttle while rolling forward acts as a brake. For example,
						// AccInput of -0.6 gives brake 0.6, and any positive throttle gives 0.
						if (forward == 1)
							brake = -1 * Mathf.Clamp(AccInput, -1, 0);
						else
							brake = 0;
						
						if (isDead || StopMe)
						{
							AccInput = 0;
							ZeroInputs();
						} else if (isGrounded)
						{
							// EngineRPM eases toward the DriveRPM of the previous frame, because
							// DriveRPM is recalculated below.
							drive = (EngineTorque * GearRatio[GearID]) * AccInput;
							EngineRPM = Mathf.Lerp(EngineRPM, Mathf.Clamp(DriveRPM, MinEngineRPM, MaxEngineRPM), Time.deltaTime * 5);
						} else
							drive = 0;
						
						// For example, 6000 of 8000 rpm gives 0.75, while 1000 rpm gives the floor
						// of 0.25.
						MaxMinRevRatio = Mathf.Round(Mathf.Max(Mathf.Abs(EngineRPM / MaxEngineRPM), 0.25f) * 100) / 100;
						DriveRPM = Mathf.Clamp((wheelCOLLIDERS[0].rpm + wheelCOLLIDERS[1].rpm) / 2 * GearRatio[GearID], -MaxEngineRPM, MaxEngineRPM);
						DirectionVelocity = transform.InverseTransformDirection(rigidbody.velocity).z;
						// Forward speed in metres per second times 2.236 gives roughly miles per
						// hour.
						MPH = DirectionVelocity * 2.236f;

						// DriveRPM above 100 counts as forward, below -100 as reverse, and
						// anything in between as stopped.
						if (DriveRPM > 100)
							forward = 1;
						else if (DriveRPM <= 100 && DriveRPM > -100)
							forward = 0;
						else
							forward = -1;
						
						ShiftGears();
					} else
					{
						// The cast truncates, so timeSince > 1 only once at least two full seconds
						// have passed since the car was last upright.
						timeSince = (int) (Time.time - lastTimeUpright);
						
						if (timeSince > 1)
						{
							if (PlayerCar)
								resetReason = "! Rolled Vehicle !";
							
							Flipped = true;
							ZeroInputs();
						}
					}
				}
				
				GhostCheck();
				
				// While the wheels turn forward, drive may not go negative or above the torque of
				// the current gear.
				if (DriveRPM > 40)
					drive = Mathf.Clamp(drive, 0f, EngineTorque * GearRatio[GearID]);
				
				EngineSound(MaxMinRevRatio);
				Mathf.Clamp(audio1.pitch, 0, 1.8f);
				Mathf.Clamp(audio2.pitch, 0, 1.8f);
				WheelReplayRot = antiRollF.RotationL;
			}
			
			Vector3 origin = transform.position;
			// The ray origin is raised CarTrackZH along the car's own up axis, so the ray still
			// starts above the track when the car tilts.
			origin += (Quaternion.Euler(transform.eulerAngles)) * ((Vector3.up) * CarTrackZH);
			Ray ray = new Ray(origin, -Vector3.up);
			RaycastHit hit = new RaycastHit();
			float alpha = 1;
			
			if (Physics.Raycast(ray, out hit, 20, (int) TrackLayers))
			{
				Debug.DrawRay(origin, ray.direction * 20, Color.yellow);
				CarTrackZ = hit.distance;
				GroundHieght = origin.y - CarTrackZ;
				// The shadow fades as the car rises above its default height. At 2 units over
				// CarTrackZH plus DefVehicleHieght, alpha is 1 - 0.54 = 0.46, and it reaches 0 at
				// about 3.7 units.
				alpha = 1 - Mathf.Clamp((hit.distance - CarTrackZH - DefVehicleHieght) * 0.27f, 0, 1);
				
				if (ResetPenumbra || GlobalSettings.CountDown > 0)
					penumbra.transform.up = hit.normal; else
					penumbra.transform.up = Vector3.Lerp(penumbra.transform.up, hit.normal, Time.deltaTime * 5);
				
				penumbra.transform.position = new Vector3(transform.position.x, GroundHieght + 0.1f, transform.position.z);
				penumbra.transform.RotateAround(penumbra.transform.position, penumbra.transform.up, transform.localEulerAngles.y);
				float scaleX, scaleZ;
				// The shadow shrinks with the tilt difference between car and ground. A 45 degree
				// roll gives 0.5, so scaleX becomes 1 - 0.135 = 0.865.
				scaleX = Mathf.Min(Mathf.Abs(Mathf.DeltaAngle(penumbra.transform.eulerAngles.z, transform.eulerAngles.z)), 90) / 90;
				scaleZ = Mathf.Min(Mathf.Abs(Mathf.DeltaAngle(penumbra.transform.eulerAngles.x, transform.eulerAngles.x)), 90) / 90;
				scaleX = 1 - scaleX * 0.27f;
				scaleZ = 1 - scaleZ * 0.2f;
				penumbra.transform.localScale = new Vector3(scaleX, 1, scaleZ);
			} else
				alpha = 0;
			
			Color color = penumbra.renderer.material.color;
			color.a = alpha;
			penumbra.renderer.material.color = color;
			carTrackZO = CarTrackZ - CarTrackZH;
			DistFromCam = (GlobalSettings.CameraCurrent.transform.position - transform.position).sqrMagnitude;
			// Audio restarts in later frames only after this first full pass has run.
			SoundINI = true;
			// Kept so that ShiftGears can tell next frame whether the car is slowing down.
			LastMPH = MPH;
		}
	}
	
	public virtual void  LateUpdate()
	{
		// Runs after Update has filled in ResetAngle and ResetPos for this frame.
		if (ResetCar)
		{
			ZeroInputs();
			ResetPhysical();
			BrakeLight.SetActive(false);
			ResetPenumbra = true;
			CameraLock = true;
			StartCoroutine(CameraLockOff());
		}
		
		// Assumed true, then cleared by the first wheel without a ground hit. Brakes apply only
		// while every wheel checked so far is touching the ground.
		isGrounded = true;
		WheelHit wh;
		
		if (!GlobalSettings.Replay)
		{
			for (int i = 0; i < wheelOBJ.Length; i++)
			{
				WheelCollider wheelCol = wheelCOLLIDERS[i];
				
				// The comparison is case-sensitive, so a driveType other than these three strings
				// leaves motor torque as it was.
				if (driveType == "Fwd")
				{
					wheelCOLLIDERS[0].motorTorque = drive;
					wheelCOLLIDERS[1].motorTorque = drive;
				} else if (driveType == "Rwd")
				{
					wheelCOLLIDERS[2].motorTorque = drive;
					wheelCOLLIDERS[3].motorTorque = drive;
				} else if (driveType == "4wd")
					wheelCOLLIDERS[i].motorTorque = drive;
				
				if (!wheelCol.GetGroundHit(out wh))
					isGrounded = false;
				
				if (isGrounded)
					wheelCol.brakeTorque = brake_max * brake;
				else
					wheelCol.brakeTorque = 0;
			}
		}
		
		if (GlobalSettings.StartRace)
		{
			int cutOff;
			
			if (PlayerCar)
				cutOff = 130;
			else
			{
				cutOff = 150;
				
				// An AI car counts as stuck after more than one second spent more than 70 degrees
				// off the spline heading while slower than 5 mph.
				if (!checkDirection(70) && MPH < 5)
				{
					isStuckTimer += Time.deltaTime;
					
					if (isStuckTimer > 1)
					{
						isStuck = true;
						isStuckTimer = 0;
					}
				} else
					isStuckTimer = 0;
			}
			
			// Wrong direction counts only while the car is near the ground, less than one unit
			// past CarTrackZH.
			if (!checkDirection(cutOff) && CarTrackZ < CarTrackZH + 1)
			{
				WrongWay = true;
				resetReason = "! Wrong Direction !";
			} else
				WrongWay = false;
			
			if (processWayPoint.offTrackReset)
			{
				OffTrack = true;
				resetReason = "! Wrong Route !";
			} else
				OffTrack = false;
			
			// Reset flags are raised only when no AI_RecordSpeed exists. The first else belongs to
			// the condition test, and the second else clears all flags once the car is dead.
			if (!ai_RecordSpeed)
			if (!isDead)
			if (WrongWay || OffTrack || Flipped || isStuck)
				Reset = true;
			else
				Reset = false;
			else
			{
				Reset = false;
				WrongWay = false;
				OffTrack = false;
				Flipped = false;
				isStuck = false;
			}
		}
		
		// Only the player's car drives the reset UI, and only during the race when no reset or
		// restart is already in progress.
		if (PlayerCar && !ResetCar && !GlobalSettings.ReStartRace && GlobalSettings.StartRace)
		if (!Reset)
			ResetOff(); else
			ResetOn();
	}
	
	public virtual void  ResetOn()
	{
		// The first call shows the button with its reason, fades it in, and arms ResetOff through
		// timmerKillRS.
		if (!ResetButton.activeSelf)
		{
			ResetButton.SetActive(true);
			resetVehicle.uiReason.text = resetReason;
			GlobalFunctions.AlphaZero(globalSettings.ResetComponents, 0.5f, 1);
			timmerKillRS = 0.2f;
		}
		
		// Counts down from timeDelay. Once at or below one second left, ResetCar is set, and
		// LateUpdate of the next frame teleports the car.
		if (timmer > 1)
		{
			timmer -= Time.deltaTime;
			resetVehicle.uiCount.text = time.ToString();
			time = (int) (timmer % 60);
		} else
		{
			// The timer goes back to timeDelay, so the next countdown starts from the same value.
			timmer = timeDelay;
			ResetCar = true;
			Reset = false;
			WrongWay = false;
			OffTrack = false;
			Flipped = false;
		}
	}
	
	public virtual void  ResetOff()
	{
		if (timmerKillRS > 0)
		{
			// The exact match with 0.2 holds only on the first call after ResetOn, so the flags
			// are cleared and the fade-out starts once. The button is hidden after about 0.2 more
			// seconds.
			if (timmerKillRS == 0.2f)
			{
				ResetButton.collider.enabled = false;
				ResetCar = false;
				Reset = false;
				timmer = timeDelay;
				GlobalFunctions.AlphaZero(globalSettings.ResetComponents, 0.2f, 0);
			}
			
			timmerKillRS -= Time.deltaTime;
		} else
		if (ResetButton.activeSelf)
		{
			ResetButton.collider.enabled = true;
			ResetButton.SetActive(false);
		}
	}
	
	/// <summary>
	/// Called from Update only while the car is upright and started.
	/// </summary>
	public virtual void  ShiftGears()
	{
		if (forward == 1)
		{
			// Near top speed, for example above 137 mph when MaxSpeed is 140, or while rubber
			// banding, extra drag is added to the current drag every call, so it builds up frame
			// by frame.
			if (MPH > MaxSpeed - 3 || ai_Driver.RubberBand)
				rigidbody.drag = surfaceManager.CurrentDrag + rigidbody.drag + 0.08f;
			else
			if (!isDead)
				rigidbody.drag = surfaceManager.CurrentDrag;
			
			// Forward speed times 60 divided by the wheel circumference gives wheel rpm. For
			// example, 20 m/s gives about 637 rpm, and a ratio of 4 gives about 2547.
			if (DirectionVelocity * 60 / WheelCircum * GearRatio[GearID] > ShiftRPM[GearID])
			if (GearID < 3)
				GearID++;
			
			// Shifts down one gear when the engine is below 2500 rpm and the car is slower than
			// last frame.
			if (GearID > 0)
			if (EngineRPM < 2500)
			if (MPH < LastMPH)
				GearID--;
			
			GearDisplay = (GearID + 1).ToString();
		} else if (AccInput <= 0)
		if (PlayerCar)
		if (forward == 0)
		{
			if (!rigidbody.isKinematic)
			{
				rigidbody.velocity = new Vector3(0, 0, 0);
				isStatic = true;
				GearDisplay = "N";
			}
		} else
		if (forward == -1)
			GearDisplay = "R";
	}
	
	/// <summary>
	/// Revs free of the drivetrain, easing more slowly in the air. An input of 0 targets 1200 rpm
	/// and an input of 0.5 targets 4000 rpm with the default limits.
	/// </summary>
	public virtual void  revsFromInput(float accInput)
	{
		float rate = 10;
		
		if (!isGrounded) rate = 3;
		
		MaxMinRevRatio = Mathf.Max(accInput, 0.25f);
		EngineRPM = Mathf.Lerp(EngineRPM, Mathf.Clamp(accInput * MaxEngineRPM, MinEngineRPM, MaxEngineRPM), Time.deltaTime * rate);
	}
	
	public virtual void  EngineSound(float MaxMinRevRatio)
	{
		if (GlobalSettings.PlayerDead || GlobalSettings.ToNext)
		{
			audio1.volume = Mathf.Lerp(audio1.volume, 0, Time.deltaTime * 2);
			audio2.volume = Mathf.Lerp(audio2.volume, 0, Time.deltaTime * 2);
		} else
		{
			audio1.volume = GlobalSettings.SFX;
			// Using the ratio from Update, a ratio of 0.75 gives a pitch of 1.05 and a
			// second-source volume of 1.125 times SFX.
			audio2.volume = (MaxMinRevRatio * 1.5f) * GlobalSettings.SFX;
			audio1.pitch = MaxMinRevRatio * 1.4f;
			audio2.pitch = MaxMinRevRatio * 1.4f;
			Mathf.Clamp(audio1.pitch, 0, 1.8f);
			Mathf.Clamp(audio2.pitch, 0, 1.8f);
		}
	}
	
	/// <summary>
	/// Sets brake to 1, so grounded wheels get the full brake_max torque in LateUpdate.
	/// </summary>
	public virtual void  ZeroInputs()
	{
		if (PlayerCar)
			GearDisplay = "N";
		
		drive = 0;
		DriveRPM = 0;
		brake = 1;
		MPH = 0;
		GearID = 0;
	}
	
	public virtual void  ResetPhysical()
	{
		// When the player is dead, the car is not moved and ResetCar stays set.
		if (!GlobalSettings.PlayerDead)
		{
			rigidbody.isKinematic = false;
			// Moves the car onto layer 17 until GhostCheck finds no vehicle close by.
			GhostPhysical(17);
			
			if (!ai_RecordSpeed)
			{
				rigidbody.velocity = Vector3.zero;
				rigidbody.angularVelocity = Vector3.zero;
			} else
			{
				ai_RecordSpeed.Reset = false;
				// When speeds are being recorded, the car resumes with the stored AI velocity for
				// its waypoint instead of standing still.
				rigidbody.velocity = processWayPoint.buildSplineData.AIVelocity[processWayPoint.cdID[3], 0];
				rigidbody.angularVelocity = processWayPoint.buildSplineData.AIVelocity[processWayPoint.cdID[3], 1];
			}
			
			rigidbody.isKinematic = true;
			transform.rotation = Quaternion.Euler(0, ResetAngle, 0);
			transform.position = ResetPos;
			
			if (PlayerCar)
				ManagePlayer.transform.position = transform.position;
			
			isGrounded = true;
			ResetCar = false;
			Flipped = false;
			Reset = false;
			isStuck = false;
			GearID = 0;
			// A positive value starts the timer in GhostCheck.
			Ghost = 0.1f;
			rigidbody.isKinematic = false;
			rigidbody.angularDrag = AngularDrag;
		}
	}
	
	public virtual void  GhostPhysical(int Layer)
	{
		gameObject.layer = Layer;
		
		// Loops over wheelPhysics but also indexes wheelCOLLIDERS, so wheelCOLLIDERS needs at
		// least as many entries.
		for (int i = 0; i < wheelPhysics.Length; i ++)
		{
			wheelPhysics[i].gameObject.layer = Layer;
			wheelCOLLIDERS[i].gameObject.layer = Layer;
		}
	}
	
	public virtual bool isUpright()
	{
		// A roll between 66 and 294 degrees counts as not upright. For example, 70 is flipped and
		// 300 is upright.
		int zRot = (int) Mathf.Round(transform.eulerAngles.z);
		bool isUpR = true;
		
		if (zRot > 65 && zRot < 295)
			isUpR = false;
		
		return isUpR;
	}
	
	/// <summary>
	/// True when CheckY lies within plus or minus CutOff degrees, bounds included.
	/// </summary>
	public virtual bool checkDirection(int CutOff)
	{
		bool isDirect = true;
		
		if (CheckY < -CutOff || CheckY > CutOff)
			isDirect = false;
		
		return isDirect;
	}
	
	public virtual bool inRange(float FrontLook, float RearLook, GameObject to)
	{
		bool inRange = false;
		float signedDist = 0.0f;
		Vector3 toTarget = to.transform.position - CheckDir.transform.position;
		// The squared distance is signed by whether the target lies ahead of CheckDir's forward
		// axis, so the two bounds below are compared squared.
		signedDist = Vector3.Dot(toTarget, CheckDir.transform.forward) > 0 ? (CheckDir.transform.position - to.transform.position).sqrMagnitude : -(CheckDir.transform.position - to.transform.position).sqrMagnitude;
		
		// With 15 ahead and 35 behind, a target 10 units ahead gives 100, which is in range. A
		// target 40 units behind gives -1600, which is out of range.
		if (!(signedDist <= -Mathf.Pow(RearLook, 2)) && !(signedDist >= Mathf.Pow(FrontLook, 2)))
			inRange = true;
		
		return inRange;
	}
	
	public virtual void  GhostCheck()
	{
		if (Ghost > 0)
		{
			Ghost += Time.deltaTime;
			float otherZ = 0.0f;
			float ownZ = processWayPoint.OT_ZLocalC;
			bool keepGhost = false;
			
			// Index PlayerID is skipped. The car stays on the separate layer while any other car
			// targets it, or while their track spans plus a margin of 1 overlap within range.
			for (int i = 0; i < inGameVehicleArray.Vehicles.length; i++)
			if (i != PlayerID)
			{
				GameObject vehicle = (GameObject) inGameVehicleArray.Vehicles[i];
				TargetProcessWayPoint = (ProcessWayPoint) vehicle.GetComponent(typeof(ProcessWayPoint));
				TargetAI_Driver = (AI_Driver) vehicle.GetComponent(typeof(AI_Driver));
				otherZ = TargetProcessWayPoint.OT_ZLocalC;
				
				if (TargetAI_Driver.TargetName == PlayerID.ToString()) keepGhost = true;
				if (inRange(15, 35, (GameObject) inGameVehicleArray.Vehicles[i]))
				if (otherZ >= ownZ)
				{
					if ((otherZ - TargetProcessWayPoint.Dynamic_Extent - 1) < ownZ + processWayPoint.Dynamic_Extent) keepGhost = true;
				} else if ((otherZ + TargetProcessWayPoint.Dynamic_Extent + 1) > ownZ - processWayPoint.Dynamic_Extent) keepGhost = true;
			}
			
			// The solid layer is restored only after more than 1.5 on the timer, about 1.4 seconds
			// after a reset, and only once nothing overlaps.
			if (!keepGhost && Ghost > 1.5f)
			{
				GhostPhysical(9);
				Ghost = 0;
			}
		}
	}
	
	/// <summary>
	/// Keeps the camera locked until the coroutine resumes after its yield.
	/// </summary>
	public virtual IEnumerator CameraLockOff()
	{
		yield return 4;
		CameraLock = false;
	}
	
	/// <summary>
	/// Clears KineticOn once the coroutine resumes, which ends the forced full throttle at the race
	/// start.
	/// </summary>
	public virtual IEnumerator TurnOffKinetic()
	{
		yield return 10;
		KineticOn = false;
	}
}
