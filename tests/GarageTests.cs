/*
 * Tests of the vehicle and upgrades screens, each seeding saves or GlobalSettings statics and then
 * walking the menu as a player would. OpenGarage goes splash, main screen, race list, first race,
 * running a second after each tap so fades finish; OpenUpgrades continues one screen further.
 * Results are read three ways: statics in GlobalSettings, saved values through GetSecureInt and
 * Saved, and the model on the stand through Car and Shown. Purchases open the shared OK dialog,
 * which Confirm answers, while owned items switch at once and need only a short run.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>JOBS #7-#12: the vehicle and upgrades screens, reached from the race list as the player does.</summary>
public class GarageTests : GameTest
{
	/// <summary>
	/// SV and UP end in a slash so child names append directly; OK is the whole path of the
	/// purchase confirm button.
	/// </summary>
	const string SV = "/UIRoot/SelectVehicle/", UP = "/UIRoot/Upgrades/", OK = "/UIRoot/OK_Cancel/OKPurchase";

	// Menu -> race list -> race 1, whose button opens the vehicle screen.
	void OpenGarage(Action setup = null)
	{
		StartGame();
		// The setup runs once the menu scene has started and before any screen is opened, so the
		// vehicle screen is built with its changes.
		setup?.Invoke();
		Tap("/UIRoot/Splash/SplashImage");
		Run(1);
		Tap("/UIRoot/MainScreen/GoToSelectRace");
		Run(1);
		Tap("/UIRoot/SelectRace/Race0");
		Run(1);
		// Every caller relies on the vehicle screen being the active one from here on.
		Assert.True(Find(SV).activeSelf);
	}

	void OpenUpgrades()
	{
		OpenGarage();
		Tap(SV + "GoToUpgrades");
		Run(1);
	}

	void Confirm()
	{
		// The first half second lets the dialog appear before the tap; the second lets the
		// purchase and the fade-out settle before any assertion.
		Run(0.5f);
		Tap(OK);
		Run(0.5f);
	}

	/// <summary>
	/// Looked up again on each call, so after a vehicle change it returns the new clone rather than
	/// the old one.
	/// </summary>
	static Transform Car() { return UpgradeVisual.Car(Find("/VehicleParent").transform); }

	static bool Shown(string part) { return GlobalFunctions.FindTransform(Car(), part).gameObject.activeSelf; }

	/// <summary>
	/// Child 0 of the upgrades screen is skipped, so Upgrade(0) is its second child and Upgrade(2)
	/// its fourth.
	/// </summary>
	static GameObject Upgrade(int id) { return Find("/UIRoot/Upgrades").transform.GetChild(1 + id).gameObject; }

	/// <summary>
	/// Reads a saved array back as int[]; after buying vehicle 1, Saved("VLock") gives {0, 0, 1,
	/// 1}.
	/// </summary>
	static int[] Saved(string key) { return (int[])GlobalFunctions.SetArray(key, null, true).ToBuiltin(typeof(int)); }

	[Fact]
	public void Job07_ChooseOrBuyVehicle()
	{
		// The listener is started before the purchase so the stats post has somewhere to arrive.
		var stats = Server();
		OpenGarage();
		Assert.Equal("RidgeRanger(Clone)", Car().name);
		Assert.Null(Car().GetComponent<VehicleController>());
		Assert.Null(Car().GetComponent<Rigidbody>());
		Assert.Null(GlobalFunctions.FindTransform(Car(), "CamBonnet"));
		Assert.Equal("ULPadlock", Get<UISprite>(SV + "Vehicle3/LockedV").spriteName);

		Tap(SV + "Vehicle1");
		Assert.True(Find("/UIRoot/OK_Cancel").activeSelf);
		Confirm();
		Assert.Equal(10, GlobalSettings.PlayerStars);
		Assert.Equal(10, GlobalFunctions.GetSecureInt("PlayerS", 0));
		Assert.Equal(new[] { 0, 0, 1, 1 }, Saved("VLock"));
		Assert.Equal(1, GlobalFunctions.GetSecureInt("VehicleChoice", 0));
		Assert.Equal("TrailTruck(Clone)", Car().name);
		Assert.Equal("Padlock", Get<UISprite>(SV + "Vehicle3/LockedV").spriteName);
		Assert.False(Host.Press(Find(SV + "Vehicle3"), true));
		var post = stats.GetContextAsync();
		// The post is sent asynchronously; the wait is bounded at five seconds and must succeed.
		Assert.True(post.Wait(5000));
		Assert.Contains("vehicle=1", post.Result.Request.Url.Query);
		// Closing the response answers the game's request; stopping frees the port for later
		// tests.
		post.Result.Response.Close();
		stats.Stop();

		// An owned vehicle is chosen without the dialog. The default of 1 in the read differs from
		// the expected 0, so a missing key cannot pass.
		Tap(SV + "Vehicle0");
		Run(0.1f);
		Assert.Equal(0, GlobalFunctions.GetSecureInt("VehicleChoice", 1));
		Assert.Equal("RidgeRanger(Clone)", Car().name);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void Job08_ChooseOrBuySkin()
	{
		OpenGarage();
		Tap(SV + "Skin2");
		Confirm();
		Assert.Equal(10, GlobalFunctions.GetSecureInt("PlayerS", 0));
		Assert.Equal(new[] { 0, 1, 0, 1 }, Saved("SLock"));
		Assert.Equal(2, GlobalFunctions.GetSecureInt("SkinChoice", 0));
		// Sprite and material names pair a vehicle index with a skin index: Vehicle1's icon
		// becomes "1_2", and car 0's body "0_2".
		Assert.Equal("1_2", Get<UISprite>(SV + "Vehicle1/Icon").spriteName);
		Assert.Equal("0_2", GlobalFunctions.FindTransform(Car(), "Body").renderer.material.name);

		Tap(SV + "Skin0");
		Run(0.1f);
		Assert.Equal(0, GlobalFunctions.GetSecureInt("SkinChoice", 2));
		Assert.Equal("0_0", GlobalFunctions.FindTransform(Car(), "Body").renderer.material.name);
	}

	[Fact]
	public void Job09_SteeringSensitivityPerVehicle()
	{
		// With vehicle 1 already unlocked, tapping it selects it without the purchase dialog.
		GlobalFunctions.SaveArray("VLock", new[] { 0, 0, 1, 1 }, true);
		OpenGarage();
		GameObject slider = Find(SV + "Sensitivity");
		slider.GetComponent<UISlider>().sliderValue = 0.8f;
		// The value is set directly, then Scenes.Callback runs the slider's callback as a drag
		// would.
		Scenes.Callback(slider);
		// One value per vehicle, separated by '|': vehicle 0 now holds 0.8, vehicle 1 keeps 0.5.
		Assert.StartsWith("0.8|0.5|", PlayerPrefs.GetString("SteeringSensitivity"));
		Tap(SV + "Vehicle1");
		Assert.Equal(0.5f, slider.GetComponent<UISlider>().sliderValue);
		Tap(SV + "Vehicle0");
		Assert.Equal(0.8f, slider.GetComponent<UISlider>().sliderValue);
	}

	[Fact]
	public void Job10_BuyUpgrade()
	{
		OpenUpgrades();
		Assert.Equal("$1500", Text(UP + "Points"));
		Assert.False(Shown("Suspension_1"));
		Host.Tap(Upgrade(0));
		Confirm();
		// $1500 shown, all of it spent on upgrade 0, so money saved is 0; the -1 default keeps a
		// missing key from matching.
		Assert.Equal(0, GlobalFunctions.GetSecureInt("PlayerP", -1));
		Assert.Equal(new[] { 1500, 1, 1, 1 }, Saved("upgrades")[..4]);
		Assert.True(Shown("Suspension_1"));
		Assert.False(Shown("Suspension_0"));
		Assert.Equal("$0", Text(UP + "Points"));
		Assert.Equal("on", Upgrade(0).transform.Find("Checkmark").GetComponent<UISprite>().spriteName);
		Assert.Equal("Padlock", Upgrade(2).transform.Find("Checkmark").GetComponent<UISprite>().spriteName);
		Assert.False(Host.Press(Upgrade(2), true));
	}

	[Fact]
	public void Job11_SwitchOwnedUpgrades()
	{
		OpenGarage(() => GlobalSettings.UpgradeStatus[0][2][1] = GlobalSettings.UpgradeStatus[0][2][2] = 1);
		Assert.False(Host.Press(Find(SV + "UGToggle0"), true));   // not bought: no touches, before SetToggle too
		Tap(SV + "GoToUGToggle");
		Assert.False(Host.Press(Find(SV + "UGToggle0"), true));
		Assert.Equal("on", Get<UISprite>(SV + "UGToggle2/OnOff").spriteName);
		Assert.True(Shown("Tyres_1"));

		Tap(SV + "UGToggle2");
		// The saved array holds vehicle 0's UpgradeStatus four to a row, so UpgradeStatus[0][2][2]
		// sits at 2 * 4 + 2 = 10.
		Assert.Equal(0, Saved("upgrades")[2 * 4 + 2]);
		Assert.Equal("off", Get<UISprite>(SV + "UGToggle2/OnOff").spriteName);
		Assert.Equal("UG_2_0", Get<UISprite>(SV + "UGToggle2/Icon").spriteName);
		Assert.True(Shown("Tyres_0"));
		Assert.False(Shown("Tyres_1"));

		Tap(SV + "GoToUpgrades");
		Run(1);
		// On the upgrades screen an owned upgrade switches back on with no Confirm.
		Host.Tap(Upgrade(2));
		Assert.Equal(1, Saved("upgrades")[2 * 4 + 2]);
		Assert.Equal("on", Upgrade(2).transform.Find("Checkmark").GetComponent<UISprite>().spriteName);
		Assert.True(Shown("Tyres_1"));
	}

	[Fact]
	public void Job12_RepairVehicle()
	{
		GlobalFunctions.SaveArray("DamageData", new[] { 60f, 100f, 100f, 100f }, true);
		OpenUpgrades();
		Assert.Equal("60%", Text(UP + "HealthPercent"));
		// Health 60% and repair $400; after paying, money is 1500 - 400 = 1100.
		Assert.Equal("$400", Text(UP + "Repair/Value"));
		Tap(UP + "Repair");
		Confirm();
		Assert.Equal(1100, GlobalFunctions.GetSecureInt("PlayerP", -1));
		Assert.Equal(100, Saved("DamageData")[0]);
		Assert.Equal("Condition 100%", Text(UP + "Repair/Description"));
		Assert.Equal("100%", Text(UP + "HealthPercent"));
		// At full health the repair button no longer takes touches.
		Assert.False(Host.Press(Find(UP + "Repair"), true));
	}

	[Fact]
	public void ALockedVehicleTooDearForTheStarsCannotBePressed()
	{
		GlobalFunctions.SetSecureInt("PlayerS", 4);
		OpenGarage();
		Assert.Equal("LockedV", Get<UISprite>(SV + "Vehicle1/LockedV").spriteName);
		Assert.False(Host.Press(Find(SV + "Vehicle1"), true));
	}

	[Fact]
	public void TheStandShowsEachVehiclesOwnUpgrades()
	{
		GlobalFunctions.SaveArray("VLock", new[] { 0, 0, 1, 1 }, true);
		// Only vehicle 1 gets this upgrade, so the stand shows it only once that vehicle is
		// chosen.
		OpenGarage(() => GlobalSettings.UpgradeStatus[1][3][2] = 1);
		Assert.False(Shown("Nitro_1"));
		Tap(SV + "Vehicle1");
		Run(0.1f);
		Assert.Equal("TrailTruck(Clone)", Car().name);
		Assert.True(Shown("Nitro_1"));
	}
}
