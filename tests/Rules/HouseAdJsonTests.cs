/*
 * Checks HouseAdJson.Parse on one fixed JSON answer under both API versions. It switches the
 * private apiVersion of the HouseAdSettings singleton by reflection and restores it in finally, so
 * other tests see the old value. Under v1 the game's moreOrder and featurePriority stay 0 and the
 * frequency read out is -1. Under v2 they read 2, 3 and 40. An answer with success false gives
 * null and -1 under either version.
 */
using System.Reflection;
using MelvoVel.HouseAd;
using Xunit;

[Collection("engine")]
public class HouseAdJsonTests
{
    const string Answer = "{\"success\":true,\"games\":[{\"buildId\":\"a.one\",\"iOSUrl\":\"ios\",\"androidUrl\":\"android\",\"moreImage\":\"more\"," +
        "\"featuredImage\":\"featured\",\"isFeatured\":true,\"updatedEpoch\":7,\"moreOrder\":2,\"featurePriority\":3}],\"featuredFrequency\":40}";

    [Theory]
    [InlineData(HouseAdSettings.ApiVersion.v1, 0, 0, -1)]
    [InlineData(HouseAdSettings.ApiVersion.v2, 2, 3, 40)]
    public void ParseReadsTheGamesWithV2sOrderPriorityAndFrequencyAndNothingFromAFailedAnswer(HouseAdSettings.ApiVersion version, int order, int priority, int frequency)
    {
        // The field is found by its private name, so GetField returns null and the test fails if
        // that field is renamed.
        FieldInfo field = typeof(HouseAdSettings).GetField("apiVersion", BindingFlags.NonPublic | BindingFlags.Instance);
        object was = field.GetValue(HouseAdSettings.GetInstance());
        field.SetValue(HouseAdSettings.GetInstance(), version);
        try
        {
            int read;
            HouseAdData game = HouseAdJson.Parse(Answer, out read)[0];
            // Comparing two object arrays checks all ten values in one assert. The last expected
            // value is the featuredFrequency read through the out parameter.
            Assert.Equal(new object[] { "a.one", "ios", "android", "more", "featured", true, 7, order, priority, frequency },
                new object[] { game.buildId, game.iOSUrl, game.androidUrl, game.moreImageDownloadLink, game.featuredImageDownloadLink, game.isFeatured, game.updatedEpoch, game.moreOrder, game.featurePriority, read });
            Assert.Null(HouseAdJson.Parse("{\"success\":false,\"games\":[]}", out read));
            Assert.Equal(-1, read);
        }
        finally
        {
            field.SetValue(HouseAdSettings.GetInstance(), was);
        }
    }
}
