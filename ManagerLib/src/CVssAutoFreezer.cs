/*
 * Wraps a guest VSS freeze as a disposable scope: construction checks options, power state and
 * guest readiness before freezing, and Dispose thaws. The constructor and Dispose share the
 * freezer field, the ignore-errors flag and the task session, so a failure in either place follows
 * the same policy. Callers must keep the instance until the snapshot work is done and then dispose
 * it.
 */
using System;
using VimApi;
using DBManager;
using CommonTools;
using AgentProvider;
using IxreRex;

namespace SyraVo
{
    public class CVssAutoFreezer : IDisposable
    {
        /// <summary>
        /// Holds a freezer only after one was created; it stays null when freezing is disabled,
        /// skipped or failed before creation, and Dispose thaws only when it is set.
        /// </summary>
        private CVssFreezer _vssFreezer;
        private bool _ignoreErrors;
        private CDBSessionInfo _taskSess;

        /// <summary>
        /// Freezes guest writes on construction and thaws them on Dispose; when errors are ignored,
        /// a failure is recorded on the task session and the backup continues unfrozen.
        /// </summary>
        public CVssAutoFreezer(string vmName, VirtualMachinePowerState vmPowerState, CGuestOs vmGuestOs, CVssOptions options, CDBSessionInfo taskSess)
        {
            // Both fields are set before the try block, because the catch block calls Dispose,
            // which reads them.
            _ignoreErrors = options.IgnoreErrors;
            _taskSess = taskSess;

            try
            {
                if (!options.Enabled)
                { // vss freeze disabled
                    LogFile.AppendToLog(1, "VSSFreezer: Cyleno VSS freeze is not enabled for the VM \"{0}\"", vmName);
                    // Returning here leaves the freezer null, so a later Dispose does nothing.
                    return;
                }

                // Suspended and powered-off VMs both return here; only a powered-on VM goes on.
                if (vmPowerState != VirtualMachinePowerState.poweredOn)
                {
                    LogFile.AppendToLog(1, "VSSFreezer: Cyleno VSS freeze is not needed for powered off or suspended VM");
                    return;
                }

                // A failed check throws here and goes to the catch block, so no freezer is
                // created.
                CheckForVssAvailiable(vmGuestOs);

                if (options.Credentials != null)
                {
                    _vssFreezer = new CVssFreezer(vmGuestOs, options.Credentials.UserName, options.Credentials.GetPassword());
                }
                else
                {
                    // Without stored credentials, empty user name and password are passed.
                    _vssFreezer = new CVssFreezer(vmGuestOs, string.Empty, string.Empty);
                }
                _vssFreezer.Freeze();

            }
            catch (Exception e)
            {
                CommonTools.CCatcher.Write(e);
                // Dispose thaws a freezer that was created before the failure.
                Dispose();
                if (_ignoreErrors)
                {
                    _taskSess.SetVssFailed(e);
                }
                else
                {
                    // When the constructor throws, the caller never gets an instance to dispose,
                    // so the thaw must happen in this catch block.
                    throw;
                }
            }
        }

        /// <summary>
        /// Checks run in order (guest state, then tools status, then guest ID), and the first one
        /// that fails throws.
        /// </summary>
        public static void CheckForVssAvailiable(CGuestOs guestOs)
        {
            LogFile.AppendToLog(1, "VSSFreezer: Validating Cyleno VSS availability for the VM");

            if (guestOs.State != CGuestOs.EState.Running)
            {
                throw new CommonException("Failed to perform Cyleno VSS freeze: VM guest OS state is\"{0}\"", guestOs.State.ToString());
            }

            if (guestOs.ToolsStatus != VirtualMachineToolsStatus.toolsOk)
            {
                throw new CommonException("Failed to perform Cyleno VSS freeze: VMware tools status is \"{0}\"", guestOs.ToolsStatus.ToString());
            }

            // Only the listed Windows server guest types are accepted; any other guest ID fails
            // the check.
            if (guestOs.Id != CGuestOs.EId.winNetEnterprise64Guest
                && guestOs.Id != CGuestOs.EId.winNetEnterpriseGuest
                && guestOs.Id != CGuestOs.EId.winNetStandardGuest
                && guestOs.Id != CGuestOs.EId.winNetStandard64Guest
                && guestOs.Id != CGuestOs.EId.win2000ServGuest
                && guestOs.Id != CGuestOs.EId.win2000AdvServGuest
                && guestOs.Id != CGuestOs.EId.winLonghornGuest
                )
            {
                throw new CommonException("Failed to perform Cyleno VSS freeze: guest OS \"{0}\" is not supported", guestOs.Id.ToString());
            }
        }

        public void Dispose()
        {
            if (_vssFreezer != null)
            {
                try
                {
                    _vssFreezer.Unfreeze();
                }
                catch (Exception e)
                {
                    CommonTools.CCatcher.Write(e);
                    // This follows the constructor's policy: a thaw failure is recorded and
                    // swallowed, or rethrown.
                    if (_ignoreErrors)
                    {
                        _taskSess.SetVssFailed(e);
                    }
                    else
                    {
                        throw;
                    }
                }
                finally
                {
                    // Released and cleared even if thawing throws, so a second Dispose does
                    // nothing.
                    _vssFreezer.Dispose();
                    _vssFreezer = null;
                }
            }
        }
    }
}
