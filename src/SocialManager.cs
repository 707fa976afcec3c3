using UnityEngine;

/// <summary>
/// A lazily created singleton for the store pages and the platform's game service.
/// </summary>
public class SocialManager {
  private static SocialManager _instance;

  const string STORE_URL = "market://details?id=example.gamestudio.arcade";
  const string MORE_GAMES_URL = "market://search?q=pub:Game%20Studio";

  private SocialManager() {
  }

  public static SocialManager instance {
    get {
      if(_instance == null) {
        _instance = new SocialManager();
      }
      return _instance;
    }
  }

  /// <summary>
  /// The argument is a placeholder: the page opened is always this game's own.
  /// </summary>
  public void RateApp(string appId) {
    Application.OpenURL(STORE_URL);
  }

  public void OpenStoreMoreGames() {
    Application.OpenURL(MORE_GAMES_URL);
  }

  public void ShowLeaderboardUI() {
    Social.ShowLeaderboardUI();
  }

  public void ShowAchievementsUI() {
    Social.ShowAchievementsUI();
  }
}
