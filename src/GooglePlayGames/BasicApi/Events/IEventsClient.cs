using System;
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// Provides an interface to retrieve and increment(update) Events.
    /// </summary>
    /// <remarks>
    /// Events can be created using the online <a href="https://play.google.com/apps/publish/">console</a>.
    /// </remarks>
    public interface IEventsClient
    {
        /// <summary>
        /// Async request to retrieve all events defined in the Google Play Developer
        /// Console.
        /// </summary>
        /// <param name="source">Source.</param>
        /// <param name="callback">Callback.</param>
        void FetchAllEvents(DataSource source,
                                   Action<ResponseStatus, List<IEvent>> callback);

        /// <summary>
        /// Async request to retrieve a single event defined in the Google Play Developer
        /// Console.
        /// </summary>
        /// <param name="callback">Callback.</param>
        void FetchEvent(DataSource source, string eventId,
                               Action<ResponseStatus, IEvent> callback);

        /// <summary>
        /// Incrmeents the event.  This value is cached and will be sent to the server
        /// on the next tick.  The update is idempotent, so if it is not delivered
        /// it is safe to send another one with the same id.
        /// </summary>
        /// <param name="eventId">Event identifier.</param>
        /// <param name="stepsToIncrement">Increment amount.</param>
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
