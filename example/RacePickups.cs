// Race scene, pickups part: stars, repair kits and points along the route (per difficulty) with the trigger
// box that collects them, the death screens (death, warning, back on track, repair), the buy
// dialogs, and the race-end board with the payout (ManageRaceEnd) and the next-race button.
using UnityEngine;

public static partial class Scenes
{
	static partial void RacePickups(int level)
	{
		GameObject routes = GameObject.Find("RoutesGroup");
		// Stars and repairs, each shown on its difficulties (levelOnS / levelOn as the Set* scripts read them).
		GameObject stars = Obj("Stars", routes, typeof(SetCollectableStars));
		levelOnS[] starsOn = { levelOnS.Easy_Medium_Difficult, levelOnS.Easy, levelOnS.Medium_Difficult, levelOnS.Difficult };
		for (int i = 0; i < starsOn.Length; i++)
			Pickup("Star_" + i, stars, i + 1, typeof(CollectStars)).GetComponent<CollectStars>().ActiveOn = starsOn[i];
		GameObject repairs = Obj("Repairs", routes, typeof(SetCollectableRepairs));
		CollectRepair kit = Pickup("Repair_0", repairs, 2, typeof(CollectRepair)).GetComponent<CollectRepair>();
		kit.ActiveOn = levelOn.Medium;
		kit.RepairValue = 25;
		Pickup("Points_0", Obj("Cash", routes, typeof(SetCollectablePoints)), 3, typeof(CollectPoints));
		GameObject collector = Obj("Collector", null, typeof(Rigidbody), typeof(BoxCollider), typeof(AudioSource), typeof(GetCollectabels));
		collector.GetComponent<Rigidbody>().isKinematic = collector.GetComponent<Collider>().isTrigger = true;
		// A scored bend: power slides and the race line pay on waypoints 2 to 5 (CenterData columns 6, 5).
		for (int i = 2; i < 6; i++)
		{
			WayPointData w = Host.Find("Route_0/WayPointsCntr/" + i).GetComponent<WayPointData>();
			w.PowerSlide = w.RecordBendData = 1;
		}

		Obj("ManageDeath", null, typeof(ManageDeath));
		Label("DeathImminentTxt", Obj("DeathImminent"), "! Get Back On The Track !");
		Label("DeathTxt", Obj("DeathScreen"), "Crashed Out");
		GameObject back = Button("BackOnTrack", null, typeof(BackToTrack));
		Label("BackTrackTxt", back, "Back On Track");
		Label("BackTrackCost", back);
		Sprite("BackTrackStar", back, "Star");
		Label("RepairTxt", Obj("RepairVehicle"), "Your vehicle is wrecked: repair it in the garage");
		Label("GoToDollarsTxt", Sprite("GoToDollars", null, "Dollars").gameObject, "Get more $");
		Button("CancelBuyDollars", Obj("BuyInGameDollars"), typeof(CancelBuyDollars));
		Button("CancelBuyStars", Obj("BuyInGameStars"), typeof(CancelBuyStars));

		// The results board: rows "0".."3" (driver and prize), bonuses, the next race.
		GameObject end = Obj("RaceEnd");
		for (int i = 0; i < 4; i++)
		{
			GameObject row = Obj(i.ToString(), end);
			Label("name", row);
			Label("Points", row);
		}
		GameObject total = Obj("PointsAvailable", end);
		Label("PointsTotalTxt", total);
		Label("Points", total);
		Label("Points", Obj("AirTime", end));
		Label("Points", Obj("PowerSlide", end));
		GameObject collected = Obj("Collected", end);
		Label("Collect", collected);
		Label("Spent", collected);
		Label("RaceEndInfo", end);
		GameObject next = Button("GoToNextShell", end, typeof(NextRaceButton));
		Label("GoToNext", next);
		Sprite("GoToNextIcon", next, "Next");
		Button("QuitBG", null).GetComponent<Collider>().enabled = false;

		GameObject player = GameObject.Find("ManagePlayer");
		player.AddComponent<ManageRaceEnd>();
		if (!Object.FindObjectOfType(typeof(GoogleMobileAdsScript))) player.AddComponent<GoogleMobileAdsScript>();
	}

	static GameObject Pickup(string name, GameObject parent, float waypoint, System.Type kind)
	{
		GameObject p = Obj(name, parent, typeof(BoxCollider), kind);
		p.GetComponent<Collider>().isTrigger = true;
		p.transform.position = OnRoute(waypoint, 0, 1);
		return p;
	}
}
