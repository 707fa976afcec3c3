using UnityEngine;

/// <summary>
/// A lazily created singleton that hands messages to the phone's other apps.
/// </summary>
public class ShareManager {
  private static ShareManager _instance;

  private ShareManager() {
  }

  public static ShareManager instance {
    get {
      if(_instance == null) {
        _instance = new ShareManager();
      }
      return _instance;
    }
  }

  /// <summary>
  /// Opens the mail app on a new message; subject and body are escaped for the URL.
  /// </summary>
  public void ComposeEmail(string to, string subject, string body) {
    Application.OpenURL("mailto:" + to + "?subject=" + System.Uri.EscapeDataString(subject) +
      "&body=" + System.Uri.EscapeDataString(body));
  }
}
