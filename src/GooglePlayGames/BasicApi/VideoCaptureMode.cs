/*
 * Video capture modes: Unknown is -1, File is 0, Stream is 1.
 */
namespace GooglePlayGames.BasicApi
{
    public enum VideoCaptureMode
    {
        Unknown = -1,
        File = 0,
        Stream = 1,
    }

}
