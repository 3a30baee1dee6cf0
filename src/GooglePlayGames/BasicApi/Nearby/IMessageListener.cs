namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Interface for callbacks on messages from connected nearby endpoints. This should be
    /// implemented by the application.
    /// </summary>
    public interface IMessageListener
    {
        /**
         * Called when a reliable or unreliable message is received.
         *
         * Messages are not guaranteed to arrive in order.
         *
         * @param remoteEndpointId The identifier for the message sender.
         * @param data The data in the message.
         * @param isReliableMessage True if the message was sent reliably; false if it was unreliable.
         */
        void OnMessageReceived(string remoteEndpointId, byte[] data, bool isReliableMessage);

        /**
         * Called when an endpoint indicates that it wants to disconnect gracefully from the local
         * endpoint; local endpoint may also initiate such a disconnect and, if it does, this method will
         * not be called for that endpoint.
         *
         * @param remoteEndpointId the ID of the endpoint that wishes to disconnect.
         */
        void OnRemoteEndpointDisconnected(string remoteEndpointId);
    }
}
