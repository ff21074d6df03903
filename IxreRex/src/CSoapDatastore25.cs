/*
 * Adds rename, create-directory, move and copy to a SOAP datastore through a FileManager25 object
 * and a connection id, and republishes operation progress and completion as OnProgress and
 * OnComplete events. Every operation first calls CreateConnection, then builds the target
 * datastore path from the item's path, logs, and calls the manager. Move, copy and rename start an
 * asynchronous operation and then block in Wait until it ends. The two private handlers turn
 * results and progress into events, and a faulted result into a CommonException.
 */
using System;
using CommonTools;
using VimApi;
using VimApi25Int;
using CylenoVimLib;

namespace IxreRex
{
  public partial class CSoapDatastore25 : CSoapDatastore
  {
    /// <summary>
    /// Every public operation calls CreateConnection before using _fileManager or _fmConnId.
    /// </summary>
    FileManager25 _fileManager;
    uint _fmConnId;

    public delegate int SoapProgressEventHendler(object sender, SoapProgressEventArgs e);
    public delegate void SoapCompleteEventHendler(object sender, SoapCompleteEventArgs e);

    public event SoapProgressEventHendler OnProgress;
    public event SoapCompleteEventHendler OnComplete;

    public class SoapProgressEventArgs : EventArgs
    {
      public readonly int Percent;
      public readonly uint OperationID;
      public readonly bool IsCancelable;

      public SoapProgressEventArgs(uint operationID, int percent, bool isCancelable)
      {
        Percent = percent;
        OperationID = operationID;
        IsCancelable = isCancelable;
      }
    }

    public class SoapCompleteEventArgs : EventArgs
    {
      public readonly uint OperationID;
      public readonly string Result;
      public readonly string ErrorDescription;

      public SoapCompleteEventArgs(uint operationID, string result, string errDecs)
      {
        OperationID = operationID;
        Result = result;
        ErrorDescription = errDecs;
      }
    }

    public CSoapDatastore25(CSoapConnection conn, string refDs, string refDC)
      : base(conn, refDs, refDC)
    {
    }

    /// <summary>
    /// OnComplete is raised first, even on a fault, so listeners see the error text before the
    /// CommonException for orFault is thrown. Other results only raise the event.
    /// </summary>
    private void _fileManager_Done(uint operationId, OperationResult result, string errorDescription)
    {
      if (OnComplete != null)
        OnComplete(this, new SoapCompleteEventArgs(operationId, result.ToString(), errorDescription));

      if (result == OperationResult.orFault)
        throw new CommonException("Soap operation {0} failed: {1}", operationId, errorDescription);

    }

    /// <summary>
    /// With several subscribers the delegate yields the last one's return value. With no
    /// subscribers it returns 0. The byte progress is widened to int.
    /// </summary>
    private int _fileManager_Progress(uint operationId, byte Progress, bool cancelable)
    {
      int ret = 0;

      if (OnProgress != null)
        ret = OnProgress(this, new SoapProgressEventArgs(operationId, Progress, cancelable));

      return ret;
    }

    public void Rename(CSoapDatastoreItem item, string newName)
    {
      CreateConnection();

      string source = item.FullName;

      // The item stays in its own parent directory and only its last name changes. Source and
      // target both use the item's datacenter.
      string target = item.Path.Parent.Combine(newName).FullName;

      LogFile.AppendToLog(1, "[Soap] Renaming item \"{0}\" to \"{1}\"", source, target);
      bool isCancelable;
      uint operationId = _fileManager.MoveAsync(_fmConnId, item.FullName, item.Datacenter.Reference, target, item.Datacenter.Reference, out isCancelable);
      // Blocks until the move finishes. isCancelable is discarded.
      _fileManager.Wait(operationId);
    }


    /// <summary>
    /// Creates the directory in the parent's datacenter, then looks it up again to return a
    /// directory object for it.
    /// </summary>
    public CSoapDatastoreDirectory CreateDirectory(CSoapDatastoreDirectory parent, string name)
    {
      CreateConnection();

      CSoapPath path = parent.Path.Combine(name);

      LogFile.AppendToLog(1, "[Soap] Creating directory \"{0}\"", path.FullName);
      _fileManager.MakeDir(_fmConnId, path.FullName, parent.Datacenter.Reference);

      return CSoapDatastoreDirectory.Get(this, path.FullName);
    }

    /// <summary>
    /// The item keeps its name under newParent. opId is assigned before Wait, so the caller gets it
    /// once the move has ended.
    /// </summary>
    public void Move(CSoapDatastoreItem item, CSoapDatastoreItem newParent, out uint opId)
    {
      CreateConnection();

      string targetFile = newParent.Path.Combine(item.Path.Name).FullName;

      LogFile.AppendToLog(1, "[Soap] Moving item \"{0}\" to \"{1}\", size {2} ({3})"
        , item.FullName
        , targetFile
        , item.GetSize()
        , CHumanReadable.FormatSize(item.GetSize()));

      bool isCancelable;
      opId = _fileManager.MoveAsync(_fmConnId, item.FullName, item.Datacenter.Reference, targetFile, newParent.Datacenter.Reference, out isCancelable);
      _fileManager.Wait(opId);
    }

    /// <summary>
    /// Unlike Move, the caller chooses the target name. isCancelable is passed back as CopyAsync
    /// reported it.
    /// </summary>
    public void Copy(CSoapDatastoreItem item, CSoapDatastoreItem newParent, string name, out uint opId, out bool isCancelable)
    {
      CreateConnection();
      string targetFile = newParent.Path.Combine(name).FullName;

      LogFile.AppendToLog(1, "[Soap] Copying item \"{0}\" to \"{1}\", size {2} ({3})"
        , item.FullName
        , targetFile
        , item.GetSize()
        , CHumanReadable.FormatSize(item.GetSize()));

      opId = _fileManager.CopyAsync(_fmConnId, item.FullName, item.Datacenter.Reference, targetFile, newParent.Datacenter.Reference, out isCancelable);
      _fileManager.Wait(opId);
    }
  }
}
