namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Interface for Discovery Listener.  Should be implemented by the application.
    /// </summary>
    /// <remarks>
    /// Note: these are all called on the Unity thread as part of the PlayGamesPlatform.Update()
    /// call.
    /// </remarks>
    public interface IDiscoveryListener
    {
        /**
         * Called when an endpoint that is advertising for connections, and that this device
         * should be aware of, is found.
         *
         * @param discoveredEndpoint The discovered endpoint.
         */
        void OnEndpointFound(EndpointDetails discoveredEndpoint);

        /**
         * Called when an advertising endpoint is no longer visible or connectable. Due to the
         * ad-hoc nature of pDevice-to-pDevice connectivity, endpoints can (and will) appear and
         * disappear unpredictably. Host accordingly.
         *
         * @param lostEndpointId The identifier for the lost endpoint.
         */
        void OnEndpointLost(string lostEndpointId);
    }
}
