/*
 * Lazily created singleton that holds the upgrade tables and the player's three upgrade levels.
 * Each level property reads PlayerPrefs directly and saves on every set, so levels persist without
 * any cached copy. In each table, index n is the upgrade bought to reach level n+1, so a track's
 * maximum level equals its table length.
 */
using UnityEngine;

public class UpgradesManager {
  private static UpgradesManager _instance;

  private UpgradesManager() {
  }

  public static UpgradesManager instance {
    get {
      if(_instance == null) {
        _instance = new UpgradesManager();
      }
      return _instance;
    }
  }

  public int gemLevel {
    get{
      return PlayerPrefs.GetInt("GEM-LEVEL", 0);
    }
    set{
      PlayerPrefs.SetInt("GEM-LEVEL", value);
      PlayerPrefs.Save();
    }
  }

  /// <summary>
  /// UpgradeHud compares value with the previous entry's value to show a percentage, and uses price
  /// as the gem cost.
  /// </summary>
  public class Upgrade {
    public float value;
    public int price;
    public Upgrade(float avalue, int aprice) {
      value = avalue;
      price = aprice;
    }
  }

  /// <summary>
  /// Ten entries, so gemLevel can reach 10.
  /// </summary>
  public Upgrade[] gemUpgrades = new Upgrade[] {
    new Upgrade(2f, 1000), new Upgrade(3f, 2000), new Upgrade(4f, 4000),
    new Upgrade(5f, 8000), new Upgrade(6f, 15000), new Upgrade(7f, 30000),
    new Upgrade(8f, 50000), new Upgrade(9f, 100000), new Upgrade(10f, 100000),
    new Upgrade(11f,100000)
  };

  public int shieldLevel {
    get{
      return PlayerPrefs.GetInt("SHIELD-LEVEL", 0);
    }
    set{
      PlayerPrefs.SetInt("SHIELD-LEVEL", value);
      PlayerPrefs.Save();
    }
  }

  public int multiplierLevel {
    get{
      return PlayerPrefs.GetInt("MULTIPLIER-LEVEL", 0);
    }
    set{
      PlayerPrefs.SetInt("MULTIPLIER-LEVEL", value);
      PlayerPrefs.Save();
    }
  }

  /// <summary>
  /// Seven entries with values falling from 1.6 to 1.0.
  /// </summary>
  public Upgrade[] shieldUpgrades = new Upgrade[] {
    new Upgrade(1.6f, 5000), new Upgrade(1.5f, 1000), new Upgrade(1.4f, 2000),
    new Upgrade(1.3f, 4000), new Upgrade(1.2f, 8000), new Upgrade(1.1f, 15000),
    new Upgrade(1.0f, 30000)
  };

  /// <summary>
  /// Fourteen entries, so multiplierLevel can reach 14.
  /// </summary>
  public Upgrade[] multiplierUpgrades = new Upgrade[] {
    new Upgrade(2f, 200), new Upgrade(3f, 400), new Upgrade(4f, 800),
    new Upgrade(5f, 1500), new Upgrade(6f, 3000), new Upgrade(7f, 5000),
    new Upgrade(8f, 10000), new Upgrade(9f, 20000), new Upgrade(10f, 40000),
    new Upgrade(11f, 50000), new Upgrade(12f, 50000), new Upgrade(13f, 50000), 
    new Upgrade(14f, 50000), new Upgrade(15f, 50000)
  };
}
