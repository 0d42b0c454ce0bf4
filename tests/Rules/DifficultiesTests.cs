/*
 * Samples the Difficulties rules 300 times under a fixed random seed to collect the values each
 * score band can return.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DifficultiesTests
{
    [Fact]
    public void SpeedAndSizeFollowTheBestScoreRange()
    {
        // Seeding Unity's random generator makes the sampled sets the same on every run.
        UnityEngine.Random.InitState(7);
        HashSet<float> low = new HashSet<float>(), mid = new HashSet<float>();
        HashSet<Vector3> easy = new HashSet<Vector3>(), expert = new HashSet<Vector3>();
        for (int i = 0; i < 300; i++)
        {
            // Best 40 draws speed 4 or 5, and 41 draws 5 or 6. A score of 500 is fixed at 6, 501
            // at 7, and a negative score at 4.
            low.Add(Difficulties.GetPlatfromSpeed(40));
            mid.Add(Difficulties.GetPlatfromSpeed(41));
            Assert.Equal(6f, Difficulties.GetPlatfromSpeed(500));
            Assert.Equal(7f, Difficulties.GetPlatfromSpeed(501));
            Assert.Equal(4f, Difficulties.GetPlatfromSpeed(-1));
            // Score 0 yields every entry of platformSize. Score 801 yields two sizes and not the
            // third entry.
            easy.Add(Difficulties.GetPlatfromSize(0));
            expert.Add(Difficulties.GetPlatfromSize(801));
            Assert.False(Difficulties.PercentChance(0));
            Assert.True(Difficulties.PercentChance(100));
        }
        Assert.Equal(new HashSet<float> { 4f, 5f }, low);
        Assert.Equal(new HashSet<float> { 5f, 6f }, mid);
        Assert.Equal(new HashSet<Vector3>(Difficulties.platformSize), easy);
        Assert.DoesNotContain(Difficulties.platformSize[2], expert);
        Assert.Equal(2, expert.Count);
    }
}
