// Race scene, pause part: the pause button and screen (volumes, steering, restart, quit), the loading splash,
// the replay screen, replay recording and the replay cameras, the quit prompt and the death screen's restart.
using UnityEngine;

public static partial class Scenes
{
	static partial void RacePause(int level)
	{
		GameObject screen = Obj("PauseScreen", Button("Pause", null, typeof(Pause)));
		GameObject steer = Button("Steer", screen, typeof(UICheckbox), typeof(SelectSteer));
		steer.GetComponent<SelectSteer>().state = 1;
		Sprite("Checkmark", steer);
		Obj("SliderSFX", screen, typeof(UISlider));
		Obj("SliderMVol", screen, typeof(UISlider));
		Button("ReStartRace", screen, typeof(ReStartRace));
		QuitButton(screen);

		Label("SplashStatus", Obj("SplashScreen"));
		GameObject replay = Obj("ReplayScreen");
		Label("ReplayTxt", replay, "Replay");
		Button("ExitReplay", replay, typeof(ExitReplay));

		// Replays: recording and playback on the race manager, the cameras they switch between; the replay
		// switches to the overhead camera at waypoint 1 and to a replay camera (slow motion, zoom) at 2.
		GameObject player = GameObject.Find("ManagePlayer");
		player.AddComponent<ManageReplay>();
		player.AddComponent<ManageReplayCameras>().ChildCamera = new Camera[]
		{
			Host.Find("/ManagePlayer/Penumbra").GetComponent<Camera>(), Host.Find("/ManagePlayer/Track").GetComponent<Camera>()
		};
		Camera cam = Obj("ReplayCamera_2", null, typeof(Camera), typeof(ReplayCameraSettings)).GetComponent<Camera>();
		cam.enabled = false;
		cam.GetComponent<ReplayCameraSettings>().PlayBackSpeed = 0.5f;
		Transform centre = Host.Find("Route_0/WayPointsCntr").transform;
		centre.GetChild(1).GetComponent<WayPointData>().ReplayCameraID = ReplayCamera.OverHeadCamera;
		centre.GetChild(2).GetComponent<WayPointData>().ReplayCamera = cam;

		// Escape opens the quit prompt (QuitBG is the results board's blocker, made by the pickups part).
		GameObject quit = Obj("Quit_Cancel", null, typeof(SetQuitCancel));
		Label("QuitText", quit, "Quit the game?");
		Button("CancelQuit", quit, typeof(CancelQuit));
		Obj("QuitCatch", null, typeof(QuitCatch));

		// The death screen restarts or quits, the results board quits (saving the replay).
		GameObject death = GameObject.Find("DeathScreen");
		Button("ReStartRaceDeath", death, typeof(ReStartRaceDeath));
		QuitButton(death);
		QuitButton(GameObject.Find("RaceEnd"));
	}

	static void QuitButton(GameObject screen) { Label("BackToMenus", Button("GoToMainMenu", screen, typeof(GoToMainMenu))); }
}
