/*
 * Declares a player stats loader that takes an API client and a flag and returns a pending result.
 * The result type extends Result and adds getPlayerStats.
 */
namespace Com.Google.Android.Gms.Games.Stats {
public interface Stats {
global::Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(global::Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);

}
public interface Stats_LoadPlayerStatsResult : global::Com.Google.Android.Gms.Common.Api.Result {
global::Com.Google.Android.Gms.Games.Stats.PlayerStats getPlayerStats();

}
}
