// Menu scene, garage part (JOBS #7-#12): the vehicle screen "SelectVehicle" (radio buttons Vehicle<i>, Skin<i>,
// UGToggle<i>, the steering slider, the openers of the upgrades and of the race, the help button), the "Upgrades"
// screen (upgrades, repair, "$" points, health) and the showroom: the turning stand "VehicleParent" (UpgradeVisual,
// SkinManager) and the vehicle prefabs (VehicleArray) under the inactive holder "ShowroomPrefabs" (prefabs are
// outside the scene).
using UnityEngine;

public static partial class Scenes
{
	static readonly string[] GarageVehicles = { "RidgeRanger", "TrailTruck", "Grizzly", "RockRascal" };
	static readonly string[] GarageUpgrades = { "Suspension", "Brakes", "Tyres", "Nitro", "SuperCharger" };

	static partial void GuiGarage(GameObject ui)
	{
		GameObject sv = Obj("SelectVehicle", ui);
		for (int i = 0; i < 4; i++)
		{
			SelectVehicle v = GarageButton("Vehicle" + i, sv, typeof(SelectVehicle), GarageVehicles[i], "V").GetComponent<SelectVehicle>();
			v.vehicleID = i;
			v.StarValue = 5 * i;
			GarageButton("Skin" + i, sv, typeof(SelectSkin), "Paint " + (i + 1), "S").GetComponent<SelectSkin>().SkinID = i;
		}
		for (int i = 0; i < 5; i++)
		{
			GameObject t = Button("UGToggle" + i, sv, typeof(UpgradeToggle));
			t.GetComponent<UpgradeToggle>().UpgradeID = i;
			t.collider.enabled = false;   // as GoToUGToggle.SetToggle leaves a toggle not bought, until it runs
			Sprite("Icon", t, "UG_" + i + "_0");
			Sprite("OnOff", t, "clear");
		}
		GameObject slider = Obj("Sensitivity", sv, typeof(UISlider), typeof(SetSteeringSensitivity));
		Wire(slider, () => slider.GetComponent<SetSteeringSensitivity>().SaveSteering());
		Button("GoToUGToggle", sv, typeof(GoToUGToggle));
		Button("GoToRace", sv, typeof(SelectVehicleGoToLevel));
		Button("CancelSelectVehcile", sv, typeof(CancelSelectVehcile)).GetComponent<CancelSelectVehcile>().SelectVehicleScreen = sv;
		HelpButton(sv, helpType.Vehicle);

		GameObject up = Obj("Upgrades", ui);
		Sprite("CarIcon", up);
		for (int i = 0; i < 6; i++)
		{
			GameObject u = Button(i < 5 ? "Checkbox" : "Repair", up, typeof(SelectUpgrade));
			u.GetComponent<SelectUpgrade>().UpgradeID = i;
			Label("Value", u);
			Sprite("Checkmark", u);
			Sprite("Background", u);
			Label("Description", u, i < 5 ? GarageUpgrades[i] : "");
			if (i < 5) Sprite("Icon", u);
		}
		Label("Points", up).gameObject.AddComponent<UpgradePoints>();
		Obj("HealthBar", up, typeof(UISlider), typeof(SetGuiVehicleHealth));
		Label("HealthPercent", up);
		Button("Save", up, typeof(BackToVehicles)).GetComponent<BackToVehicles>().SelectVehicle = sv;
		Button("Home", up, typeof(BackToMain)).GetComponent<BackToMain>().thisScreen = MyEnum.Upgrades;
		Button("RaceMenu", up, typeof(BackToRaceMenu));
		GoToUpgrades go = Button("GoToUpgrades", sv, typeof(GoToUpgrades)).GetComponent<GoToUpgrades>();
		go.Upgrades = up;
		go.SelectVehicle = sv;

		GameObject stand = Obj("VehicleParent", null, typeof(UpgradeVisual), typeof(SkinManager));
		GameObject prefabs = Obj("ShowroomPrefabs", null, typeof(VehicleArray));
		GameObject[] cars = new GameObject[4];
		for (int i = 0; i < 4; i++) cars[i] = ShowroomCar(GarageVehicles[i], prefabs);
		prefabs.GetComponent<VehicleArray>().js = cars;
		prefabs.SetActive(false);
		// The screens hide themselves in Start: their scripts start after the others (Scenes.Late).
		Late(() =>
		{
			SetSelectVehicle set = sv.AddComponent<SetSelectVehicle>();
			set.Slider = slider;
			set.VehicleParent = stand;
			set.vehicleArrayInst = prefabs;
			up.AddComponent<SetUpgradeScreen>();
		});
	}

	// A vehicle or skin button: child 0 the icon, 1 the label, 2 the padlock, then the star price and the star.
	static GameObject GarageButton(string name, GameObject parent, System.Type script, string label, string kind)
	{
		GameObject b = Button(name, parent, script);
		Sprite("Icon", b);
		Label("Label", b, label);
		Sprite("Locked" + kind, b, "LockedV");
		Label("Value" + kind, b);
		Sprite("Stars" + kind, b, "Star");
		return b;
	}

	// A car as the showroom shows it: the race car's parts that SetGuiVehicle and the GUI branches strip, and the
	// upgrade parts UpgradeVisual switches (stock "<part>_0", upgraded "<part>_1").
	static GameObject ShowroomCar(string name, GameObject holder)
	{
		GameObject car = Obj(name, holder, typeof(Rigidbody), typeof(BoxCollider), typeof(AudioSource), typeof(AudioSource));
		GameObject wheels = Obj("Wheels", car);
		foreach (string w in new[] { "FL", "FR", "RL", "RR" })
		{
			Obj("Collider" + w, wheels, typeof(WheelCollider));
			GameObject wheel = Obj("Wheel" + w, wheels);
			Obj("Tyres_0", wheel);
			Obj("Tyres_1", wheel).SetActive(false);
		}
		foreach (string p in new[] { "PointLookAt", "CamBonnet", "CamwheelLeft", "CheckDir", "OTLookAT", "Suspension_0" }) Obj(p, car);
		foreach (string p in new[] { "Suspension_1", "Nitro_1", "SuperCharger_1" }) Obj(p, car).SetActive(false);
		Obj("Body", car, typeof(Renderer));
		car.AddComponent<VehicleController>().BrakeLight = Obj("BrakeLight", car);
		car.AddComponent<ManageNitroEffects>().NitroFlames = new[] { Obj("NitroFlame", car) };
		foreach (System.Type t in new[] { typeof(GetDamage), typeof(AI_Upgrades), typeof(SetGuiVehicle) }) car.AddComponent(t);
		return car;
	}
}
