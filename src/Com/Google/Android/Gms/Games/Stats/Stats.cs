using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Games.Stats
{
    /// <summary>
    /// Per-player statistics exposed by the Play Games stats interface; getters mirror the Java
    /// method names.
    /// </summary>
    public interface PlayerStats
    {
        float getAverageSessionLength();
        float getChurnProbability();
        int getDaysSinceLastPlayed();
        int getNumberOfPurchases();
        int getNumberOfSessions();
        float getSessionPercentile();
        float getSpendPercentile();
        float getSpendProbability();
        float getHighSpenderProbability();
        float getTotalSpendNext28Days();
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    /// <summary>
    /// An interface for retrieving player stats.
    /// </summary>
    public interface Stats
    {
        /// <summary>
        /// Asynchronously retrieves the current player's stats (only available for the authorized
        /// account).
        /// </summary>
        Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResult> loadPlayerStats(
                Com.Google.Android.Gms.Common.Api.GoogleApiClient apiClient, bool forceReload);
    }

    /// <summary>
    /// The result of a request to retrieve stats for the current player.
    /// </summary>
    public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result
    {
        /// <summary>
        /// Gets the resulting PlayerStats object.
        /// </summary>
        PlayerStats getPlayerStats();
    }
}

namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>
    /// An interface for all objects representing the result of an action.
    /// </summary>
    public interface Result
    {
        /// <summary>
        /// Returns the status of the requested operation.
        /// </summary>
        Status getStatus();
    }

    /// <summary>
    /// A callback which is invoked once a pending result is ready.
    /// </summary>
    public interface ResultCallback<R> where R : Result
    {
        /// <summary>
        /// Invoked when the result is ready.
        /// </summary>
        void onResult(R result);
    }
}
