/*
 * Statistics panel. Open fills each text with a translated label, a line break and its StatManager
 * value before opening the panel, and closing refreshes the menu. Sharing runs behind the global
 * click lock and checks the storage write permission after the button sound. It then shares with a
 * screenshot, or, when permission is refused, goes through the image share path with null for the
 * image.
 */
using MelvoVel.Foundation;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StatsPanel : Panel
{
	
    [SerializeField]
    private Text title, bestSocre, gamePlayed, totalScore, average, timeSpent;

    public override void Open()
    {
       title.text = LocaleManager.Translate("stats");
       bestSocre.text = LocaleManager.Translate("best_score") + "\n" + StatManager.GetBestScore();
       gamePlayed.text = LocaleManager.Translate("game_played") + "\n" + StatManager.GetTotalPlayed();
       totalScore.text = LocaleManager.Translate("total_score") + "\n" + StatManager.GetTotalScore();
       average.text = LocaleManager.Translate("avg") + "\n" + StatManager.GetAverage();
       timeSpent.text = LocaleManager.Translate("time_spent") + "\n" + StatManager.GetFormattedTotalTimeSpent();
       base.Open();
    }
    
    public override void Close()
    {
        base.Close();
        UiManager.GetView<MenuUi>().Refresh();
    }

    public void Share()
    {
    	if (UiManager.eligibleForClick)
    	{
       		// Share does not take the lock itself; its callback only releases it.
       		ShareManager.ShareScreen(this, delegate 
          	{ 
             	UiManager.eligibleForClick = true; 
          	});
    	}
    }
    
    public void OnBackButtonPressed()
    {
        if (ModalManager.isOpenModal)
        {
            ModalManager.CloseModal();
        }
    }
    
    public void ShareScreen()
    {
        if (UiManager.eligibleForClick)
        {
            UiManager.eligibleForClick = false;

            SoundManager.Play(SoundName.Button, delegate ()
            {
                // If the storage write permission is granted, the screenshot is shared straight
                // away; otherwise the permission is requested first.
                bool hasPermission = Helper.HasPermission(AndroidPermission.WRITE_EXTERNAL_STORAGE);

                if (hasPermission)
                {
                    InternalShare();
                }
                else
                {
                    InternalRequestPermission();
                }
            });
        }
    }
    
    private void InternalRequestPermission()
    {
        // The first callback shares with a screenshot. The second releases the lock and shows a
        // dialog whose accept button asks again and whose other button shares without a
        // screenshot. The third callback shares without a screenshot.
        Helper.RequestPremission(AndroidPermission.WRITE_EXTERNAL_STORAGE,
            delegate (string p)
            {
                InternalShare();
            },
            delegate (string p)
            {
                UiManager.eligibleForClick = true;

                Helper.ShowAndroidAlertDialog
                (
                    LocaleManager.Translate("access_permission"),
                    LocaleManager.Translate("needs_read_write"),
                    LocaleManager.Translate("accept"),
                    LocaleManager.Translate("share_anyway"), delegate ()
                {
                    InternalRequestPermission();
                },
                delegate ()
                {
                    InternalShare(false);
                }
                );
            },
            delegate (string p)
            {
                InternalShare(false);
            });
    }
    
    private void InternalShare(bool shareWithScreen = true)
    {
        AnalyticsService.Report("Score_Shared");

        string subject = LocaleManager.Translate("shared_title");
        string message;

        int bestScore = StatManager.GetBestScore();
        // A best score of 0 uses the download_this_amazing_game text; any other score is passed to
        // just_managed_a_score as a string, so 42 becomes "42".
        message = bestScore == 0 ? LocaleManager.Translate("download_this_amazing_game") : LocaleManager.Translate("just_managed_a_score", bestScore.ToString());

        if (shareWithScreen)
        {
            // Both share paths release the click lock in their callback.
            Helper.ShareScreen(this, subject, message, delegate ()
            {
                UiManager.eligibleForClick = true;
            });
        }
        else
        {
            Helper.ShareImage(subject, message, null, delegate ()
            {
                UiManager.eligibleForClick = true;
            });
        }
    }
}
