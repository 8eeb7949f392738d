/*
 * Runs one button on an upgrade shop screen: Awake finds its child widgets and shared scene
 * objects and stores its level in the settings, and a press either opens the OK/Cancel
 * confirmation or switches an owned upgrade on or off. State lives in static GlobalSettings arrays
 * indexed by vehicle, upgrade ID and a slot: slot 0 is the price, slot 1 the bought flag and slot
 * 2 the enabled flag. DoPurchase and DoRepair spend UpgradeValue, which OnPress (or Update, for
 * repair) has already loaded. Each change is saved to prefs, UpgradeVisual redraws the vehicle if
 * one is in the scene, and the screen returns to state 0.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SelectUpgrade : MonoBehaviour
{
    /// <summary>
    /// Index into the second level of UpgradeStatus and into globalSettings.UpgradeLevel.
    /// </summary>
    public int UpgradeID;
    public int UpgradeLevel = 1;
    /// <summary>
    /// Price taken from slot 0 when the button is pressed; for the Repair button Update also keeps
    /// it in step with the current repair cost.
    /// </summary>
    [HideInInspector] public int UpgradeValue;
    [HideInInspector] public GameObject Value;
    [HideInInspector] public GameObject Sprite;
    [HideInInspector] public GameObject BackGround;
    [HideInInspector] public GameObject Description;
    public float tweenTime = 0.5f;
    private UISprite uiSprite,BGsprite;
    private UILabel DescTxt;
    private SelectUpgrade selectUpgrade;
	private GoToUpgrades goToUpgrades;
	private GlobalSettings globalSettings;
    private OKPurchase okPurchase;
    private GameObject OK_Cancel;
    /// <summary>
    /// Copied from the GameObject name in Awake; a press acts only for "Checkbox" or "Repair", and
    /// any other name does nothing.
    /// </summary>
    [HideInInspector] public string id;
		
	public void Awake()
	{
        // Transform.Find returns null for a missing child, so reading .gameObject throws unless
        // children named Value, Checkmark, Background and Description exist.
        Value = transform.Find("Value").gameObject;
        Sprite = transform.Find("Checkmark").gameObject;
        BackGround = transform.Find("Background").gameObject;
        Description = transform.Find("Description").gameObject;
 		id = transform.name;
		
		if(FindObjectOfType(typeof(GlobalSettings))) globalSettings = (GlobalSettings) FindObjectOfType(typeof(GlobalSettings));
		if(FindObjectOfType(typeof(GoToUpgrades))) goToUpgrades = (GoToUpgrades) FindObjectOfType(typeof(GoToUpgrades));
        if (FindObjectOfType(typeof(OKPurchase))) okPurchase = (OKPurchase)FindObjectOfType(typeof(OKPurchase));
        OK_Cancel = GameObject.Find("OK_Cancel");
        uiSprite = (UISprite)Sprite.GetComponent(typeof(UISprite));
        BGsprite = (UISprite)BackGround.GetComponent(typeof(UISprite));
        DescTxt = (UILabel)Description.GetComponent(typeof(UILabel));

		// A GlobalSettings must be in the scene, or this line throws because the field stays null.
		globalSettings.UpgradeLevel[UpgradeID] = UpgradeLevel;
    }

	public void Update ()
    {
        // Polled every frame but written only on change, and the cost is also copied into row 5,
        // slot 0.
        if(id == "Repair" && UpgradeValue != GlobalFunctions.RepairCost())
        {
            UpgradeValue = GlobalFunctions.RepairCost();
			GlobalSettings.UpgradeStatus[GlobalSettings.VehicleChoice][5][0] = UpgradeValue;
        }
	}

	public void OnPress(object isDown)
    {
        // Reacts only to the press, not the release.
        if(System.Convert.ToBoolean(isDown))
        {
            (transform.GetComponent(typeof(UIButtonSound)) as UIButtonSound).volume = GlobalSettings.SFX;
            int boughtFlag;
            boughtFlag = GlobalSettings.UpgradeStatus[GlobalSettings.VehicleChoice][UpgradeID][1];
            UpgradeValue = GlobalSettings.UpgradeStatus[GlobalSettings.VehicleChoice][UpgradeID][0];

            if (id == "Checkbox")
            {
                // An unbought upgrade is never bought directly; this component is handed to the
                // confirmation so the purchase can happen there.
                if (GlobalSettings.UpgradeStatus[GlobalSettings.VehicleChoice][UpgradeID][1] == 0)
                {
                    OK_Cancel.SetActive(true);
                    okPurchase.selectUpgrade = (SelectUpgrade)transform.GetComponent(typeof(SelectUpgrade));
                    GlobalFunctions.AlphaZero(globalSettings.OkCancelComponents, 0.3f, 1);
                }
                else
                {
                    // Flips the enabled flag, for example 1 to 0, and lowers the click pitch to
                    // 0.7 so turning off sounds different.
                    if (GlobalSettings.UpgradeStatus[GlobalSettings.VehicleChoice][UpgradeID][2] == 1)
                    {
                        GlobalSettings.UpgradeStatus[GlobalSettings.VehicleChoice][UpgradeID][2] = 0;
                        (transform.GetComponent(typeof(UIButtonSound)) as UIButtonSound).pitch = 0.7f;
                    }
                    else
                    {
                        GlobalSettings.UpgradeStatus[GlobalSettings.VehicleChoice][UpgradeID][2] = 1;
                        (transform.GetComponent(typeof(UIButtonSound)) as UIButtonSound).pitch = 1;
                    }
                    // Writes the upgrade table and then flushes PlayerPrefs to disk.
                    globalSettings.UpgradePrefs("upgrades", false);
                    PlayerPrefs.Save();

                    // The vehicle preview is optional, so its visuals are refreshed only if one
                    // exists.
                    if (FindObjectOfType(typeof(UpgradeVisual)))
                    {
                        var UpgradeVisual = (UpgradeVisual)FindObjectOfType(typeof(UpgradeVisual));
                        UpgradeVisual.NitroSetPlayer();
                        UpgradeVisual.TyresSetPlayer();
                        UpgradeVisual.SuspensionSetPlayer();
                        UpgradeVisual.SuperChargerSetPlayer();
                    }
                    goToUpgrades.SetState(0);
                }
            }

            // Repair always asks for confirmation, whatever the bought flag says.
            if(id == "Repair")
            {
                OK_Cancel.SetActive(true);
                okPurchase.selectUpgrade = (SelectUpgrade) transform.GetComponent(typeof(SelectUpgrade));
                GlobalFunctions.AlphaZero(globalSettings.OkCancelComponents, 0.3f, 1);
            }
        }
    }

    public void DoPurchase()
    {
        // For example, 500 points and a price of 120 leave 380, which is stored under "PlayerP".
        GlobalSettings.PlayerPoints -= UpgradeValue;
        GlobalFunctions.SetSecureInt("PlayerP", GlobalSettings.PlayerPoints);
        // Marks the upgrade bought (slot 1) and enabled (slot 2), and sets slot 3.
        GlobalSettings.UpgradeStatus[GlobalSettings.VehicleChoice][UpgradeID][1] = 1;
        GlobalSettings.UpgradeStatus[GlobalSettings.VehicleChoice][UpgradeID][2] = 1;
        GlobalSettings.UpgradeStatus[GlobalSettings.VehicleChoice][UpgradeID][3] = 1;
        globalSettings.UpgradePrefs("upgrades",false);
        (transform.GetComponent(typeof(UIButtonSound)) as UIButtonSound).pitch = 1;

        if (FindObjectOfType(typeof(UpgradeVisual)))
        {
            var UpgradeVisual = (UpgradeVisual)FindObjectOfType(typeof(UpgradeVisual));
            UpgradeVisual.NitroSetPlayer();
            UpgradeVisual.TyresSetPlayer();
            UpgradeVisual.SuspensionSetPlayer();
            UpgradeVisual.SuperChargerSetPlayer();
        }
        // Runs after the status change so unlock checks see the new purchase.
        globalSettings.CheckAllUnlock();
        goToUpgrades.SetState(0);
        // Starts the stats report without waiting for it.
        StartCoroutine(upgradeData());
    }

    public void DoRepair()
    {
        GlobalSettings.PlayerPoints -= UpgradeValue;
        GlobalFunctions.SetSecureInt("PlayerP", GlobalSettings.PlayerPoints);
        // Damage goes back to 100, shown below as "Condition 100%".
        GlobalSettings.DamageData[GlobalSettings.VehicleChoice] = 100;
        // Clearing slots 2 and 1 of row 5 leaves repair unbought, so it can be bought again.
        GlobalSettings.UpgradeStatus[GlobalSettings.VehicleChoice][5][2] = 0;
        GlobalSettings.UpgradeStatus[GlobalSettings.VehicleChoice][5][1] = 0;
        GlobalFunctions.SaveArray("DamageData", GlobalSettings.DamageData,true);
        globalSettings.UpgradePrefs("upgrades", false);
        PlayerPrefs.Save();
        (Value.GetComponent(typeof(UILabel)) as UILabel).text = "";
        DescTxt.text = "Condition" + " " + "100%";
        goToUpgrades.SetState(0);
    }

    public IEnumerator upgradeData()
    {
        string url = "http://www.stats.example/php/rocky4x4Stats.php";
        WWWForm form = new WWWForm();
        form.AddField("ID", GlobalSettings.InstallID);
        form.AddField("pass", "YOUR_STATS_PASSWORD");
        // For example, vehicle 2 with upgrade 3 is sent as "2_3".
        form.AddField("upgrade",GlobalSettings.VehicleChoice + "_" + UpgradeID);

        WWW www = new WWW(url, form);
        // Waits for the request to finish; on error it stops, and the response is never read.
        yield return www;
        if (!string.IsNullOrEmpty(www.error)) yield break; 
    }

    public void Main()
    {
    }
}
