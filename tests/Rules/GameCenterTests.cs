/*
 * Checks that GameCenterManager, with a player signed in, answers sign-in and both UI calls with
 * true before each call returns. Every call also raises OnBusy with true and then false.
 */
using System;
using System.Collections.Generic;
using MelvoVel.Foundation;
using Xunit;

[Collection("engine")]
public class GameCenterTests
{
    [Fact]
    public void ASignedInPlayerIsAnsweredAtOnceAndEachCallEndsBusy()
    {
        List<bool> busy = new List<bool>(), answers = new List<bool>();
        Action<bool> record = busy.Add;
        GameCenterManager.OnBusy += record;
        GameCenterManager.Authenticate(answers.Add);
        GameCenterManager.Authenticate(answers.Add);
        GameCenterManager.ShowLeaderboardUi(answers.Add);
        GameCenterManager.ShowAchievementsUi(answers.Add);
        // OnBusy is static and so outlives this test, so the handler is removed before asserting.
        // Then later tests' calls cannot add to this list.
        GameCenterManager.OnBusy -= record;
        Assert.Equal(new[] { true, true, true, true }, answers);
        Assert.Equal(new[] { true, false, true, false, true, false, true, false }, busy);
    }
}
