/*
 * Implements a cancel button for the in-game dollar purchase screen. A single-touch press calls
 * AlphaZero on the screen's components using tweenTime. The KillScreen coroutine then deactivates
 * the screen after that same delay.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;
using System.Collections;

[Serializable]
public class CancelBuyDollars : MonoBehaviour
{
    private GameObject BuyInGameDollars;
    private GlobalSettings globalSettings;
    public float tweenTime;

    public CancelBuyDollars()
        : base()
    {
        // The default of 0.3 seconds can be overridden in the inspector, because the field is
        // public and serialized.
        tweenTime = 0.3f;
    }

    public virtual void Awake()
    {
        BuyInGameDollars = GameObject.Find("BuyInGameDollars");
        if (UnityEngine.Object.FindObjectOfType(typeof(GlobalSettings))) globalSettings = (GlobalSettings)UnityEngine.Object.FindObjectOfType(typeof(GlobalSettings));
    }

    public virtual void OnPress(object isDown)
    {
        if (RuntimeServices.ToBool(isDown))
        {
            if (UICamera.touchCount > 1) return;
            ((UIButtonSound)transform.GetComponent(typeof(UIButtonSound))).volume = GlobalSettings.SFX;
            GlobalFunctions.AlphaZero(globalSettings.BuyDollarsComponents, tweenTime, 0);
            StartCoroutine("KillScreen");
        }
    }

    public virtual IEnumerator KillScreen()
    {
        // Waiting the same tweenTime passed to AlphaZero keeps the screen active for that whole
        // period before it is switched off.
        yield return new WaitForSeconds(tweenTime);
        BuyInGameDollars.SetActive(false);
    }

    public virtual void Main()
    {
    }
}
