/*
 * Shop panel for one upgrade track: gem, shield or multiplier, chosen by the flags. Start reads
 * the level from UpgradesManager, takes the next table entry for the price and the previous one
 * for the percentage, or shows a max-level state when no entry is left. Buying takes two clicks:
 * GetItClicked swaps in the confirm button, a click elsewhere reverts it, and ConfirmClicked runs
 * Buy. Buy deducts TOTAL-GEMS, raises the level and has the other panels recheck prices. Update
 * spins the gem, fades the warning and slides the panel by hidden.
 */
using UnityEngine;
using System.Collections;

public class UpgradeHud : MonoBehaviour {
  public HudManager hudManager;
  public TextMesh titleTxt;
  public TextMesh descriptionTxt;
  public TextMesh priceTxt;
  public TextMesh notEnoughGemsTxt;
  public Button getItButton;
  public Button confirmButton;
  public GameObject boughtIndicator;
  public Transform gemMesh;
  public Transform backgroundBox;
  public bool gemUpgrades;
  public bool shieldUpgrades = true;
  public bool multiplierUpgrades;
  float ypos;
  string upgradeTypeString;
  int upgradePrice;
  int upgradeLevel;
  bool bought;
  bool waitingConfirm;
  public bool hidden = true;
  float notEnoughGemsFlashing;

	void Start () {
    ypos = transform.localPosition.y;
    Vector3 pos = transform.localPosition;
    pos.y = ypos + 35f;
    transform.localPosition = pos;
    getItButton.clickDelegate = GetItClicked;
    confirmButton.clickDelegate = ConfirmClicked;
    UpgradesManager.Upgrade nextUpgrade = null, lastUpgrade = null;
    // The three blocks run in order and each overwrites the type, level and upgrades, so with
    // several flags set the last block's values stand.
    if(gemUpgrades)
    {
      upgradeTypeString = "GEM";
      // upgradeLevel is the next 1-based level, so its entry is at upgradeLevel-1 and the previous
      // entry at upgradeLevel-2. For example, gemLevel 2 gives next gemUpgrades[2] and previous
      // gemUpgrades[1].
      upgradeLevel = UpgradesManager.instance.gemLevel + 1;
      // If the table has fewer entries than upgradeLevel, nextUpgrade stays null and the panel
      // shows the max level.
      if(UpgradesManager.instance.gemUpgrades.Length >= upgradeLevel) {
        nextUpgrade = UpgradesManager.instance.gemUpgrades[upgradeLevel - 1];
      }
      if(upgradeLevel > 1) {
        lastUpgrade = UpgradesManager.instance.gemUpgrades[upgradeLevel - 2];
      }
    }
    if(shieldUpgrades)
    {
      upgradeTypeString = "SHIELD";
      upgradeLevel = UpgradesManager.instance.shieldLevel + 1;
      if(UpgradesManager.instance.shieldUpgrades.Length >= upgradeLevel) {
        nextUpgrade = UpgradesManager.instance.shieldUpgrades[upgradeLevel - 1];
      }
      if(upgradeLevel > 1) {
        lastUpgrade = UpgradesManager.instance.shieldUpgrades[upgradeLevel - 2];
      }
    }
    if(multiplierUpgrades)
    {
      upgradeTypeString = "MULTIPLIER";
      upgradeLevel = UpgradesManager.instance.multiplierLevel + 1;
      if(UpgradesManager.instance.multiplierUpgrades.Length >= upgradeLevel) {
        nextUpgrade = UpgradesManager.instance.multiplierUpgrades[upgradeLevel - 1];
      }
      if(upgradeLevel > 1) {
        lastUpgrade = UpgradesManager.instance.multiplierUpgrades[upgradeLevel - 2];
      }
    }
    if(nextUpgrade != null)
    {
      upgradePrice = nextUpgrade.price;
      titleTxt.text = upgradeTypeString + (multiplierUpgrades ? " UPG.\nLVL " : " UPGRADE\nLVL ") + upgradeLevel;
      priceTxt.text = upgradePrice.ToString();
      float nextValue = nextUpgrade.value;
      if(gemUpgrades) {
        float lastValue = lastUpgrade!=null?lastUpgrade.value:1f;
        // This is the percentage change from the previous value, with 1 used when there is none.
        // Going from 3 to 4 gives 100*1/3 = 33.3, shown as 33%.
        float inc = 100f * Mathf.Abs(lastValue - nextValue) / lastValue;
        descriptionTxt.text = "INCREASE THE\nAMOUNT OF GEMS\nBY " + (int)inc + "%";
      }
      if(shieldUpgrades) {
        float lastValue = lastUpgrade!=null?lastUpgrade.value:1f;
        float dec = 100f * Mathf.Abs(lastValue - nextValue) / lastValue;
        // The first shield level has no previous entry, so it gets a fixed text instead of a
        // percentage. Going from 1.6 to 1.5 gives 6%.
        if(lastUpgrade != null) {
          descriptionTxt.text = "SLOW DOWN THE BOOST\nSPEED AFTER THE CRASH\nBY " + (int)dec + "%";
        } else {
          descriptionTxt.text = "A POWER SHIELD WILL\nPROTECT YOUR SHIP\nAGAINST A CRASH";
        }
      }
      if(multiplierUpgrades) {
        float lastValue = lastUpgrade!=null?lastUpgrade.value:1f;
        float inc = 100f * Mathf.Abs(lastValue - nextValue) / lastValue;
        descriptionTxt.text = "INCREASE THE\nSTARTING MULTIPLIER\nBY " + (int)inc + "%";
      }
    } else {
      titleTxt.text = upgradeTypeString + (multiplierUpgrades ? " UPG.\nLVL " : " UPGRADE\nLVL ") + upgradeLevel;
      priceTxt.text = string.Empty;
      descriptionTxt.text = "MAX LEVEL!";
      descriptionTxt.transform.localScale *= 1.4f;
      getItButton.gameObject.SetActive(false);
      confirmButton.gameObject.SetActive(false);
      boughtIndicator.SetActive(true);
      gemMesh.gameObject.SetActive(false);
      boughtIndicator.transform.localPosition += new Vector3(2.5f, 0f, 0f);
    }
	}

  /// <summary>
  /// Hides GetIt when the stored gems do not cover the price. Other panels call this after a
  /// purchase.
  /// </summary>
  public void WillShow()
  {
    int totalGems = PlayerPrefs.GetInt("TOTAL-GEMS", 0);
    if(totalGems < upgradePrice) {
      getItButton.gameObject.SetActive(false);
    }
  }
	
	void Update () {
    gemMesh.Rotate(new Vector3(0, 0, 1));
    if(Input.GetMouseButtonDown(0)) {
      if(waitingConfirm) {
        RaycastHit hit;
        // A press whose ray hits any collider other than the confirm button cancels the
        // confirmation. A press that hits nothing leaves it pending.
        if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
        {
          if(hit.collider.gameObject != confirmButton.gameObject)
          {
            getItButton.gameObject.SetActive(true);
            confirmButton.gameObject.SetActive(false);
            waitingConfirm = false;
          }
        }
      }
    }
    if(notEnoughGemsFlashing > 0f) {
      // Dividing by timeScale makes the one-second fade from alpha 1 to 0 follow real time, not
      // scaled game time.
      notEnoughGemsFlashing -= Time.deltaTime * 1f / Time.timeScale;
      Color c = new Color(1f, 0f, 0f, notEnoughGemsFlashing);
      notEnoughGemsTxt.color = c;
      if(notEnoughGemsFlashing <= 0f) {
        notEnoughGemsTxt.gameObject.SetActive(false);
      }
    }
    Vector3 p = transform.localPosition;
    if (hidden) {
      p.y = ypos+35f;
    } else {
      p.y = ypos;
    }
    // Showing eases toward ypos at ten times real delta time; hiding jumps 35 units up at once.
    if(!hidden) {
      transform.localPosition = Vector3.Lerp(transform.localPosition, p, (Time.deltaTime/Time.timeScale)*10f);
    } else {
      transform.localPosition = p;
    }
	}

  void GetItClicked() {
    if(bought) return;
    getItButton.gameObject.SetActive(false);
    confirmButton.gameObject.SetActive(true);
    waitingConfirm = true;
  }

  void ConfirmClicked() {
    if(bought) return;
    StartCoroutine(Buy());
  }

  /// <summary>
  /// Clicking the panel's own collider flashes the warning when the player cannot afford the price.
  /// </summary>
  void OnMouseDown() {
    if(bought) return;
    if(notEnoughGemsTxt == null) return;
    int totalGems = PlayerPrefs.GetInt("TOTAL-GEMS", 0);
    if(totalGems < upgradePrice) {
      notEnoughGemsFlashing = 1f;
      notEnoughGemsTxt.gameObject.SetActive(true);
    }
  }

  IEnumerator Buy() {
    // The green flash and the 1.2× scale both return over 0.1 s, and they play even when the
    // purchase is refused below.
    Color col = backgroundBox.renderer.material.color;
    Color col2 = new Color(0f, 1f, 0f, 1f);
    backgroundBox.renderer.material.color = col2;
    iTween.ColorTo(backgroundBox.gameObject, col, 0.1f);
    var scal = transform.localScale;
    transform.localScale *= 1.2f;
    iTween.ScaleTo(gameObject, scal, 0.1f);
    waitingConfirm = false;
    int totalGems = PlayerPrefs.GetInt("TOTAL-GEMS", 0);
    // The balance is checked again when confirming; if it falls short, only the flash plays and
    // nothing is deducted.
    if(totalGems < upgradePrice) {
      yield break;
    }
    totalGems -= upgradePrice;
    PlayerPrefs.SetInt("TOTAL-GEMS", totalGems);
    PlayerPrefs.Save();
    if(gemUpgrades) {
      UpgradesManager.instance.gemLevel ++;
      // The track is maxed when no entry is left for the next level. With 10 gem entries, reaching
      // gemLevel 10 gives 10 < 11 and unlocks the achievement.
      bool maxed = UpgradesManager.instance.gemUpgrades.Length < UpgradesManager.instance.gemLevel + 1;
      if(maxed) {
        KapsulaSocial.UnlockAchievement(KapsulaSocial.ACH_UNLOCK_ALL_GEM);
      }
    }
    if(shieldUpgrades) {
      UpgradesManager.instance.shieldLevel ++;
      bool maxed = UpgradesManager.instance.shieldUpgrades.Length < UpgradesManager.instance.shieldLevel + 1;
      if(maxed) {
        KapsulaSocial.UnlockAchievement(KapsulaSocial.ACH_UNLOCK_ALL_SHIELD);
      }
    }
    if(multiplierUpgrades) {
      UpgradesManager.instance.multiplierLevel ++;
      bool maxed = UpgradesManager.instance.multiplierUpgrades.Length < UpgradesManager.instance.multiplierLevel + 1;
      if(maxed) {
        KapsulaSocial.UnlockAchievement(KapsulaSocial.ACH_UNLOCK_ALL_MULTIPLIER);
      }
    }
    bought = true;
    hudManager.RefreshTotalGems();
    getItButton.gameObject.SetActive(false);
    confirmButton.gameObject.SetActive(false);
    boughtIndicator.SetActive(true);
    // Other unbought panels recheck affordability against the lower balance.
    var uhs = (UpgradeHud[])FindObjectsOfType(typeof(UpgradeHud));
    foreach(UpgradeHud uh in uhs) {
      if(uh!=this && !uh.bought) {
        uh.WillShow();
      }
    }
  }
}
