/*
 * Signals that the agent's channel closed while a caller was waiting for a prompt.
 */
namespace AgentProvider
{
    using System;

    public class AgentClosedException : Exception
    {
        public AgentClosedException()
        {
        }
    }
}
