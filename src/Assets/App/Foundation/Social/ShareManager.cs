/*
 * Shares a score message, with a screen capture when possible, after checking Android
 * write-storage permission. ShareScreen shares at once when permission is held, and otherwise
 * RequestPermission asks for it. A grant leads to a screen share. The other outcomes either ask
 * again through a dialog or share without the screen. Share builds the message from the best score
 * and runs the optional callback when the helper finishes.
 */
using System;
using MelvoVel.Foundation;
using UnityEngine;

public class ShareManager
{
  public static void ShareScreen(MonoBehaviour mono, Action callback = null)
  {
    var hasPermission = MelvoVel.Foundation.Helper.HasPermission(AndroidPermission.WRITE_EXTERNAL_STORAGE);

    if (hasPermission)
    {
      Share(mono, true, callback);
    }
    else
    {
      RequestPermission(mono, callback);
    }
  }

  public static void RequestPermission(MonoBehaviour mono, Action callback)
  {
    MelvoVel.Foundation.Helper.RequestPremission(AndroidPermission.WRITE_EXTERNAL_STORAGE, (p) =>
    {
      Share(mono, true, callback);
    }, (p) =>
    {
      // Sets UiManager.eligibleForClick back to true before showing the dialog. Accepting asks
      // again, so this loop repeats until the user grants permission or chooses to share anyway.
      UiManager.eligibleForClick = true;

      MelvoVel.Foundation.Helper.ShowAndroidAlertDialog(
          LocaleManager.Translate(LocaleString.ACCESS_PERMISSION),
          LocaleManager.Translate(LocaleString.NEEDS_READ_WRITE),
          LocaleManager.Translate(LocaleString.ACCEPT),
          LocaleManager.Translate(LocaleString.SHARE_ANYWAY),
          () =>
          {
            RequestPermission(mono, callback);
          },
          () =>
          {
            Share(mono, false, callback);
          });
    }, (p) =>
    {
      Share(mono, false, callback);
    });
  }

  public static void Share(MonoBehaviour mono, bool shareWithScreen = true, Action callback = null)
  {
    AnalyticsService.Report("Score_Shared");

    var shareTitle = LocaleManager.Translate(LocaleString.SHARED_TITLE);
    string shareMsg;
    var _bestScore = StatManager.GetBestScore();

    // A best score of zero gives no score to quote, so a plain download invitation is shared
    // instead.
    if (_bestScore == 0)
    {
      shareMsg = LocaleManager.Translate(LocaleString.DOWNLOAD_THIS_AMAZING_GAME);
    }
    else
    {
      shareMsg = LocaleManager.Translate(LocaleString.JUST_MANAGED_A_SCORE, _bestScore.ToString());
    }

    if (shareWithScreen)
    {
      MelvoVel.Foundation.Helper.ShareScreen(mono, shareTitle, shareMsg, () =>
      {
        if (callback != null)
          callback();
      });
    }
    else
    {
      MelvoVel.Foundation.Helper.ShareImage(shareTitle, shareMsg, null, () =>
      {
        if (callback != null)
          callback();
      });
    }
  }
}
