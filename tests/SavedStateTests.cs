/*
 * Checks that saved values reach the GlobalSettings statics when its object wakes. It also checks
 * that the delete-saves button brings the defaults back, and that an altered secure value falls
 * back to its default.
 */
using UnityEngine;
using Xunit;

public class SavedStateTests : GameTest
{
	/// <summary>
	/// Each call builds a new GlobalSettings object, whose start-up reads PlayerPrefs again.
	/// </summary>
	static void Wake() { Host.Build(() => Scenes.Obj("GlobalSettings", null, typeof(GlobalSettings))); }

	[Fact]
	public void SavedStateLoadsAtStartAndDefaultsComeBackAfterDeleteSaves()
	{
		GlobalFunctions.SetSecureInt("PlayerP", 4321);
		GlobalFunctions.SetSecureInt("PlayerS", 7);
		GlobalFunctions.SaveArray("VLock", new int[] { 0, 0, 0, 1 }, true);
		PlayerPrefs.SetInt("LevelDifficulty", 2);
		PlayerPrefs.Save();
		// The prefs are saved and reloaded before waking, so the read goes through what was
		// written.
		PlayerPrefs.Reload();
		Wake();
		Assert.Empty(Host.Exceptions);
		Assert.Equal(4321, GlobalSettings.PlayerPoints);
		Assert.Equal(7, GlobalSettings.PlayerStars);
		Assert.Equal(new[] { 0, 0, 0, 1 }, GlobalSettings.VehicleLocked);
		Assert.Equal(2, GlobalSettings.LevelDifficulty);

		GameObject button = Scenes.Obj("Delete", null, typeof(BoxCollider), typeof(deleteSaves));
		Host.Press(button, true);
		Wake();
		Assert.Equal(1500, GlobalSettings.PlayerPoints);
		Assert.Equal(15, GlobalSettings.PlayerStars);
		Assert.Equal(0, GlobalSettings.LevelDifficulty);
		Assert.Equal(1, GlobalSettings.VehicleLocked[3]);
	}

	[Fact]
	public void ATamperedSecureValueFallsBackToItsDefault()
	{
		GlobalFunctions.SetSecureInt("PlayerP", 99999);
		// Altering the stored text makes the secure read fail, so the default of 1500 comes back.
		PlayerPrefs.SetString("PlayerP", PlayerPrefs.GetString("PlayerP").Replace(".", "0."));
		Wake();
		Assert.Equal(1500, GlobalSettings.PlayerPoints);
	}
}
