/*
 * Command object that starts a snapshot of a virtual machine through either the VimApi or the
 * VimApi25Int service and keeps the returned task reference in VimApi form. A caller builds it,
 * hands it to an Execute loop, then reads Task. Do may run again after a retryable failure, and
 * Task holds the result of the call that succeeded.
 */
using VimApi;
using CommonTools;

namespace IxreRex.ServiceOperations
{
  #region CreateSnapshotOp
  class CCreateSnapshotOperation : IServiceOperation20, IServiceOperation25Int
  {
    ManagedObjectReference _mor;
    string _name;
    string _description;
    bool _memory;
    bool _quiesce;

    /// <summary>
    /// Null until a Do call succeeds.
    /// </summary>
    public ManagedObjectReference Task { get { return _task; } }
    ManagedObjectReference _task;

    #region constructors

    #region core constructors
    public CCreateSnapshotOperation(ManagedObjectReference mor, string name, string description, bool memory, bool quiesce)
    {
      //mor refers to VM
      _mor = mor;
      _name = name;
      _description = description;
      _memory = memory;
      _quiesce = quiesce;
    }
    #endregion

    #endregion

    #region IServiceOperation20 Members
    void IServiceOperation20.Do(VimService service)
    {
      LogFile.AppendToLog(1, @"[Soap] Create snapshot, ref ""{0}"", name ""{1}"", description ""{2}"", memory ""{3}"", quiesce ""{4}""", _mor.Value, _name, _description, _memory, _quiesce);
      _task = service.CreateSnapshot_Task(_mor, _name, _description, _memory, _quiesce);
    }
    #endregion

    #region IServiceOperation25Int Members
    void IServiceOperation25Int.Do(VimApi25Int.VimService service)
    {
      LogFile.AppendToLog(1, @"[Soap25Int] Create snapshot, ref ""{0}"", name ""{1}"", description ""{2}"", memory ""{3}"", quiesce ""{4}""", _mor.Value, _name, _description, _memory, _quiesce);
      // The VM reference goes into VimApi25Int form for the call and the returned task comes back
      // into VimApi form, so Task has one type for both services.
      _task = CFactory20.CreateMor(service.CreateSnapshot_Task(CFactory25Int.CreateMor(_mor), _name, _description, _memory, _quiesce));
    }
    #endregion
  }
  #endregion

}
