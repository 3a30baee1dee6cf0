namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// The visiblity of an Event to a player.
    /// <list type="table|bullet|none">
    ///  <item>
    /// <term>Hidden</term>
    /// <description>
    /// Hidden to a player unless they know its Event ID.
    /// </description>
    /// </item>
    /// <item>
    /// <term>Revealed</term>
    /// <description>
    /// Revealed is unlocked to players when they load one of their top scores
    /// using <see cref="IEventsClient">FetchAllEvents</see> or
    /// <see cref="IEventsClient">FetchEvent</see>.
    /// </description>
    /// </item>
    /// </list>
    /// 
    /// Only Revealed events will be returned in a FetchAllEvents unless they
    /// request the event using FetchEvent.
    /// </summary>
    /// <seealso cref="GooglePlayGames.BasicApi.Events.IEvent" />
    /// <seealso cref="GooglePlayGames.BasicApi.Events.IEventsClient" />
    public enum EventVisibility
    {
        /// <summary>
        /// Numbering starts at 1, so an unset value of 0 is neither Hidden nor Revealed.
        /// </summary>
        Hidden = 1,
        Revealed = 2
    }
}
