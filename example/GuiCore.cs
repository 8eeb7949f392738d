// Menu scene, start-up part: the input blocker, the splash, the main screen with the driver-name box and the
// paid-edition link, the OK/Cancel dialog, the music and the ad object (JOBS #1, #2, #3, #18, #21, #41).
using UnityEngine;

public static partial class Scenes
{
	static partial void GuiCore(GameObject ui)
	{
		Obj("Ads", null, typeof(GoogleMobileAdsScript));
		Obj("SoundTracks", null, typeof(ManageSoundTracks));
		Obj("Disable", ui, typeof(BoxCollider), typeof(UISprite), typeof(SetDisable));

		GameObject main = Obj("MainScreen", ui);
		Late(() => main.AddComponent<SetMainScreen>());
		GameObject name = Button("PlayerName", main, typeof(UIInput), typeof(ButtonVolume));
		name.GetComponent<UIInput>().label = Label("Label", name, "Driver 1");
		Wire(name, () => main.GetComponent<SetMainScreen>().SaveUserName());
		Button("PaidLink", main, typeof(PaidLink));

		GameObject splash = Obj("Splash", ui, typeof(SetSplash));
		Button("SplashImage", splash, typeof(GoToMain)).GetComponent<UISprite>().spriteName = "Splash";

		GameObject ok = Obj("OK_Cancel", ui, typeof(SetOkCancel));
		Sprite("OKCancelBG", ok, "DialogBG");
		Button("OKPurchase", ok, typeof(OKPurchase));
		Button("CancelPurchase", ok, typeof(CancelPurchase));
	}
}
