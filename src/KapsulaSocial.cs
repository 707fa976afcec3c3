using UnityEngine;

/// <summary>
/// Achievement ids, and their unlocking through the platform's game service.
/// </summary>
public static class KapsulaSocial {
  public const string ACH_UNLOCK_ALL_GEM = "ach_unlock_all_gem";
  public const string ACH_UNLOCK_ALL_SHIELD = "ach_unlock_all_shield";
  public const string ACH_UNLOCK_ALL_MULTIPLIER = "ach_unlock_all_multiplier";

  /// <summary>
  /// An achievement is unlocked by reporting it at 100% progress.
  /// </summary>
  public static void UnlockAchievement(string id) {
    Social.ReportProgress(id, 100.0, (bool success) => {});
  }
}
