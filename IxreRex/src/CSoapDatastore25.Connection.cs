using CylenoVimLib;

namespace IxreRex
{
  public partial class CSoapDatastore25
  {
    /// <summary>
    /// Opens the file manager connection once, with this datastore's host and credentials, and
    /// hooks its events to the handlers above.
    /// </summary>
    void CreateConnection()
    {
      if (_fileManager != null)
        return;

      FileManager25 fileManager = new FileManager25();
      fileManager.Done += _fileManager_Done;
      fileManager.Progress += _fileManager_Progress;
      _fmConnId = fileManager.Connect(_connection.Host, _connection.Port, _connection.User, _connection.Password);
      _fileManager = fileManager;
    }
  }
}
