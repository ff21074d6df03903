/*
 * Builds the agent's log argument: the configured log options, if any, followed by a comma and the
 * log path.
 */
using CommonTools;

namespace AgentProvider
{
    class AgentFactoryHelper
    {
        public static string FormatAgentLogOptions(string logPath)
        {
            if (SOptions.Instance.AgentLogOptions.Length != 0)
            {
                return SOptions.Instance.AgentLogOptions + "," + logPath;
            }
            return logPath;
        }
    }
}
