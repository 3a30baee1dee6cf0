// Google Play Games stand-in (not the plugin): only the types that src/GooglePlayGames and src/Com
// name and do not hold, so those files compile unchanged. No game code calls them.
using System;

namespace GooglePlayGames
{
	public interface TokenClient { }
}

namespace GooglePlayGames.Android
{
	internal static class AndroidStandIn { }
}

namespace GooglePlayGames.OurUtils
{
	internal static class UtilsStandIn { }
}

namespace GooglePlayGames.IOS
{
	internal static class IOSStandIn { }
}

namespace GooglePlayGames.Native
{
	internal static class NativeStandIn { }
}

namespace GooglePlayGames.Native.PInvoke
{
	public class PlatformConfiguration { }
}

namespace GooglePlayGames.BasicApi
{
	public struct PlayGamesClientConfiguration { }
	public enum CommonStatusCodes { }
	public class PlayerStats { }
	public enum ResponseStatus { }
}

namespace GooglePlayGames.BasicApi.Events
{
	public interface IEvent { }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Invitation { }
	public class TurnBasedMatch { }
}

namespace GooglePlayGames.BasicApi.Nearby
{
	public struct EndpointDetails { }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
	public struct SavedGameMetadataUpdate { }
}

namespace GooglePlayGames.BasicApi.Video
{
	public class VideoCapabilities { }
	public class VideoCaptureState { }
}

namespace Com.Google.Android.Gms.Common.Api
{
	public class Status { }
	public class PendingResult<R> { }
	public class GoogleApiClient { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
	public class PlayerStats { }
	public class Stats_LoadPlayerStatsResultObject { }
}
