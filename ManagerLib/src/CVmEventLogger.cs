/*
 * Writes a user event against a virtual machine on its host when a task session starts or stops.
 * The event text is built as labelled lines: Source, Action (the job name), Operation, Status, ID
 * and an empty Description. Each call opens and disposes its own SOAP connection.
 */
using IxreRex;
using DBManager;


namespace SyraVo
{
    class CVmEventLogger
    {
        private const string SOURCE = "Cyleno Backup";

        private CDBHost _host;
        private CDBSessionInfo _taskSess;
        private string _vmRef;

        public CVmEventLogger(CDBHost host, CDBSessionInfo taskSess, string vmRef)
        {
            _host = host;
            _taskSess = taskSess;
            _vmRef = vmRef;
        }
        public void LogStart()
        {
            using (CSoapConnection connection = SSoapConnection.Create(_host))
            {
                string description = FormatEvent(SOURCE, FormatAction(_taskSess), "Started", FormatStatus(true), _taskSess.Id.ToString(), "");
                connection.LogUserEvent(_vmRef, "VirtualMachine", description);
            }
        }
        /// <summary>
        /// The status is "Successful" only when the task session's status is Success. Any other
        /// status is logged as "Failed".
        /// </summary>
        public void LogStop()
        {
            using (CSoapConnection connection = SSoapConnection.Create(_host))
            {
                string description = FormatEvent(SOURCE, FormatAction(_taskSess), "Stopped", FormatStatus(_taskSess.Status == CDBSessionInfo.EStatus.Success), _taskSess.Id.ToString(), "");
                connection.LogUserEvent(_vmRef, "VirtualMachine", description);
            }
        }

        private string FormatStatus(bool success)
        {
            if (!success)
                return "Failed";
            return "Successful";
        }

        /// <summary>
        /// Reaches the job through the task session's session, so the task session must already
        /// belong to a session and a job.
        /// </summary>
        private string FormatAction(CDBSessionInfo taskSess)
        {
            return string.Format("Job \"{0}\"", taskSess.GetSession().GetJob().Name);
        }

        private string FormatEvent(string source, string action, string operation, string status, string id, string description)
        {
            return string.Format("Source: {0}\nAction: {1}\nOperation: {2}\nStatus: {3}\nID: {4}\nDescription: {5}",
                                    source, action, operation, status, id, description);
        }
    }
}
