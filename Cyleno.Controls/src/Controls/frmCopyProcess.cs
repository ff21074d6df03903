/*
 * Shows a progress dialog for a FileCopyManager copy and runs the copy on a worker thread.
 * StartCopyOperation builds the form, shows it, starts Copy on a new thread, then pumps messages
 * until _wh is first signalled: by BeforeStartCopy, a progress event or a copy failure. It
 * therefore returns once the copy has started or failed, not when it ends. CopyProgess (run on the
 * UI thread via Invoke) records the current file, byte counts and sizes, and the once-a-second
 * TimerTick turns them into percent, elapsed time, rate and remaining time. When StartCopy
 * returns, Copy unhooks the handlers, deletes an unfinished target file on cancel or failure,
 * closes the form and calls the callback.
 */
#region "."

using System;
using System.Threading;
using System.Windows.Forms;
using Cyleno.ESX.IO;
using CommonTools;

#endregion

namespace Cyleno.Controls
{
    internal class frmCopyProcess : Form
    {
        #region "Copy Process controls"
        /// <summary>
        /// Static, so it sets the title prefix for every form created afterwards;
        /// StartCopyOperation copies it into Text and TimerTick prepends it to the percent text.
        /// </summary>
        public static string ProcessType
        {
            set
            {
                processType = value;
            }
        }
        #endregion
        #region "."
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label lblTimeElapsed;
        private System.Windows.Forms.Label lblBytesTransferred;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label lblTransferRate;
        private System.Windows.Forms.Label lblTimeRemaining;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblTargetFileName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnCopyCancel;
        private System.Windows.Forms.ProgressBar progressbarCopyCurrent;
        private System.Windows.Forms.Label lblSourceFileName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.PictureBox picTransferOperation;
        private System.Windows.Forms.ToolTip tooltipMain;

        /// <summary>
        /// Auto-reset, so each Set releases one wait: either the polling loop in StartCopyOperation
        /// or the five-second wait in btnCopyCancel_Click.
        /// </summary>
        private EventWaitHandle _wh = new AutoResetEvent(false);
        private FileCopyManager _copyManager;
        private bool _cancel = false;
        private EventHandler _callBack;
        private string _currentCopyFileName = string.Empty;
        /// <summary>
        /// A System.Timers.Timer raises Elapsed on a pool thread, which is why TimerTick marshals
        /// itself onto the UI thread.
        /// </summary>
        private System.Timers.Timer _timer = new System.Timers.Timer();
        private long _currentFileBytesCopied = 0;
        private long _totalBytesCopied = 0;
        /// <summary>
        /// Sum of the file sizes in the manager's list at the last progress event; TimerTick adds
        /// this to the current file's unsent bytes to get the bytes still to copy.
        /// </summary>
        private long _permanentBytes;
        /// <summary>
        /// Taken from the event only when a new file starts, and used by TimerTick as the 100 %
        /// base.
        /// </summary>
        private long _totalSize;
        private DateTime _startOperationTime;
        private string _totalPercentText = string.Empty;
        private DateTime _startCurrentCopyFileTime;
        private IFileInfo _currentCopyFile;
        /// <summary>
        /// Set when the current file reached 100 %, so a cancel after it keeps that file.
        /// </summary>
        private bool _currentFileComplete;
        private IDirectoryInfo _currentTargetDir;
        private string _currentNewFileName;
        /// <summary>
        /// Set by CreateHandle; until then CopyProgess drops events because Invoke needs a window
        /// handle.
        /// </summary>
        private bool _greateHandle;
        private string _lblBytesTransferredText, _lblTimeElapsedText, _lblTransferRateText, _lblTimeRemainingText, _lblSourceFileNameText, _lblTargetFileNameText;
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// Time spent in file-replace dialogs, subtracted from the elapsed time so that waiting on
        /// the user is not shown as copy time.
        /// </summary>
        private TimeSpan _totalMsBrowseDialog = new TimeSpan(0);
        #endregion

        #region "Constructors"
        /// <summary>
        /// Private: forms are only made through StartCopyOperation. The designer sets a Marquee
        /// bar, which is replaced by a continuous bar for a 0–100 progress value, and the
        /// designer's placeholder label texts are blanked until the first update.
        /// </summary>
        private frmCopyProcess()
        {
            this.InitializeComponent();
            progressbarCopyCurrent.Style = ProgressBarStyle.Continuous;
            progressbarCopyCurrent.Step = 1;
            this.lblBytesTransferred.Text = this.lblTimeElapsed.Text = this.lblTransferRate.Text = this.lblTimeRemaining.Text = this.lblSourceFileName.Text = this.lblTargetFileName.Text = string.Empty;
        }
        #endregion

        #region "Events"
        public delegate void OnAfterEndCopyEvent(object sender, System.EventArgs e);
        private delegate void EmptyParametersDelegete();
        private static string processType = "Copying:";
        private static Form _parentForm = null;
        #endregion

        #region "Methods Ovverloaded"
        public static void StartCopyOperation(FileCopyManager parCopyManager, IWin32Window parParent)
        {
            StartCopyOperation(parCopyManager, parParent, null);
        }

        /// <summary>
        /// The wait cursor is set only when the parent is a Form and this call runs on that form's
        /// own thread. The callback is stored before the thread starts, so Copy always sees it.
        /// </summary>
        public static void StartCopyOperation(FileCopyManager parCopyManager, IWin32Window parParent, EventHandler parCallBack)
        {
            frmCopyProcess copyForm = new frmCopyProcess();

            copyForm.Text = processType;
            copyForm._copyManager = parCopyManager;

            // Picks the header picture from the copy direction; any other operation type gets the
            // generic picture.
            switch (parCopyManager.TypeCopyOperation)
            {
                case TypeCopyOperation.WinToEsx:
                    copyForm.picTransferOperation.Image = Cyleno.Controls.Properties.Resources.uploadFTP;
                    break;

                case TypeCopyOperation.EsxToWin:
                    copyForm.picTransferOperation.Image = Cyleno.Controls.Properties.Resources.downloadFTP;
                    break;

                case TypeCopyOperation.Esx1ToEsx2:
                    copyForm.picTransferOperation.Image = Cyleno.Controls.Properties.Resources.esx2esx;
                    break;

                default:
                    copyForm.picTransferOperation.Image = Cyleno.Controls.Properties.Resources.FILECOPY;
                    break;
            }
            copyForm.Show();
            copyForm._callBack = parCallBack;

            Thread t = new Thread(copyForm.Copy);
            t.Start();

            _parentForm = parParent as Form;
            if (_parentForm != null && _parentForm.InvokeRequired == false)
            {
                _parentForm.Cursor = Cursors.WaitCursor;
            }

            // Polls the handle every 100 ms and calls DoEvents in between so the dialog keeps
            // painting and the Cancel button stays usable while this thread waits.
            bool signaled = false;
            while (!signaled)
            {
                signaled = copyForm._wh.WaitOne(100, false);
                Application.DoEvents();
            }

            if (_parentForm != null && _parentForm.InvokeRequired == false)
            {
                _parentForm.Cursor = Cursors.Default;
            }
        }
        #endregion

        #region "Methods"
        /// <summary>
        /// Runs on the worker thread. The using block disposes the manager once the form is closed
        /// and the callback has run, so the callback still gets a live manager as sender.
        /// </summary>
        private void Copy()
        {
            using (FileCopyManager s = _copyManager)
            {
                _copyManager.OnCopyProcess += CopyProgess;
                _copyManager.OnBeforeStartCopy += BeforeStartCopy;
                _copyManager.OnConfirmFileReplace += ConfirmFileReplace;
                _copyManager.OnConfirmFolderReplace += ConfirmFolderReplace;
                _timer.Elapsed += TimerTick;
                try
                {
                    try
                    {
                        _copyManager.StartCopy();
                    }
                    catch (Exception ex)
                    {
                        //--erro ao copiar...o BEGIN ABORT já foi executado...Chamar o finally
                        _wh.Set();
                        // A failure whose message contains this text, in any case, gets a short
                        // fixed message; every other failure shows its own message.
                        if (ex.Message.ToUpper().Contains("NO SPACE LEFT ON DEVICE"))
                        {
                            MessageBox.Show("No space left on device", "Error Copying File or Folder", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else
                        {
                            MessageBox.Show(ex.Message, "Error Copying File or Folder", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        // Marks the run as cancelled so the finally block removes the partly
                        // written target file.
                        _cancel = true;
                    }
                }
                finally
                {
                    _copyManager.OnCopyProcess -= CopyProgess;
                    _timer.Stop();
                    // On cancel or failure, the file that was being written is deleted from the
                    // target, unless it was complete. Delete errors are ignored because the copy
                    // is already ending.
                    if (_cancel && _currentCopyFile != null && !_currentFileComplete)
                    {
                        try
                        {
                            // A Windows target is deleted through System.IO; any other target is
                            // cast to an ESX directory and deleted through its SOAP protocol. A
                            // failed cast lands in the empty catch below.
                            if (_currentTargetDir is WinDirectory)
                            {
                                System.IO.File.Delete(_currentTargetDir.FullName + _currentNewFileName);
                            }
                            else
                            {
                                FileManager.Delete(((ESXFileSystemInfo)((EsxDirectory)_currentTargetDir).RefESXDirectoryInfo).BaseSoapProtocol, _currentTargetDir.FullName + _currentNewFileName);
                            }
                        }
                        catch
                        {
                        }
                    }
                    _timer.Stop();
                    _copyManager.OnCopyProcess -= CopyProgess;
                    _copyManager.OnBeforeStartCopy -= BeforeStartCopy;
                    _copyManager.OnConfirmFileReplace -= ConfirmFileReplace;
                    _copyManager.OnConfirmFolderReplace -= ConfirmFolderReplace;
                    _timer.Elapsed -= TimerTick;
                }

                // Copy runs on its own thread, so once the form has a handle this branch marshals
                // Close to the UI thread. The callback is read into a local before closing and is
                // then run on the worker thread, with its exceptions swallowed.
                if (this.InvokeRequired)
                {
                    EventHandler callBack = _callBack;
                    this.Invoke(new EmptyParametersDelegete(this.Close));
                    try
                    {
                        if (callBack != null)
                        {
                            callBack(_copyManager, System.EventArgs.Empty);
                        }
                    }
                    catch
                    {
                    }
                }
                else
                {
                    EventHandler callBack = _callBack;
                    this.Close();
                    try
                    {
                        if (callBack != null)
                        {
                            callBack(_copyManager, System.EventArgs.Empty);
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Esta função só avisa que foi criado um handle
        /// </summary>
        /// <remarks>Usado para esperar que o form esteja com o Hanle criado para enviar mensagens</remarks>
        protected override void CreateHandle()
        {
            base.CreateHandle();
            _greateHandle = true;
        }

        /// <summary>
        /// Progress handler. After a cancel it only tells the manager to stop. Otherwise it moves
        /// itself to the UI thread before touching controls or the shared byte counters.
        /// </summary>
        private void CopyProgess(object sender, FileCopyManager.CopyFileEventArgs e)
        {
            if (_cancel)
            {
                e.Cancel = true;
                return;
            }

            if (!_greateHandle)
            {
                return;
            }

            if (this.InvokeRequired)
            {
                EventHandler<FileCopyManager.CopyFileEventArgs> cd = CopyProgess;
                this.Invoke(cd, sender, e);
                return;
            }

            progressbarCopyCurrent.Value = e.Progress;

            _permanentBytes = 0;
            // Only IFileInfo entries count; directories in the list add nothing.
            for (int i = 0; i < e.CopyFileSystemList.Count; i++)
            {
                if (e.CopyFileSystemList[i] is IFileInfo)
                {
                    _permanentBytes += ((IFileInfo)e.CopyFileSystemList[i]).Size;
                }
            }

            // A new file name means the previous file is done, so its last byte estimate is moved
            // into the running total before the new file's start time and target are stored.
            if (_currentCopyFileName != e.CurrentCopyFile.FullName)
            {
                _totalBytesCopied += _currentFileBytesCopied;
                _currentCopyFileName = e.CurrentCopyFile.FullName;
                _currentCopyFile = e.CurrentCopyFile;
                _currentTargetDir = e.CurrentTargetDir;
                _currentNewFileName = e.NewFileName;
                _startCurrentCopyFileTime = DateTime.Now;
                _totalSize = e.TotalSize;
            }
            // The size is divided by 100 before the multiply, so the estimate rounds down: a
            // 250-byte file at 50 % gives 2 * 50 = 100 bytes, not 125, and files under 100 bytes
            // always count as 0 until the next file starts.
            _currentFileBytesCopied = e.CurrentCopyFile.Size / 100L * e.Progress;
            // Stays true only while the last event for this file reported 100, so a cancel during
            // a later file's first event still removes that later file.
            _currentFileComplete = e.Progress == 100;

            //--Atualizar o campo do arquivo que está sendo copiado
            _lblSourceFileNameText = e.CurrentCopyFile.Host + ": " + e.CurrentCopyFile.FullName;
            _lblTargetFileNameText = e.CurrentTargetDir.Host + ": " + e.CurrentTargetDir.FullName + e.NewFileName;
            lblSourceFileName.Text = _lblSourceFileNameText;
            lblTargetFileName.Text = _lblTargetFileNameText;
            this.tooltipMain.SetToolTip(lblSourceFileName, _lblSourceFileNameText);
            this.tooltipMain.SetToolTip(lblTargetFileName, _lblTargetFileNameText);
            // Labels are cut to 55 characters plus " ..."; the tooltips set just above keep the
            // full text.
            if (_lblSourceFileNameText.Length > 55) lblSourceFileName.Text = _lblSourceFileNameText.Remove(55) + " ...";
            if (_lblTargetFileNameText.Length > 55) lblTargetFileName.Text = _lblTargetFileNameText.Remove(55) + " ...";
            // Each event releases the startup wait or a pending cancel wait.
            _wh.Set();
            this.Update();
        }

        /// <summary>
        /// Called before any bytes move; it releases StartCopyOperation and starts the one-second
        /// display timer from this point.
        /// </summary>
        private void BeforeStartCopy(object sender, System.EventArgs e)
        {
            _wh.Set();
            _startOperationTime = DateTime.Now;
            _timer.Interval = 1000;
            _timer.Start();
        }

        /// <summary>
        /// Timer tick. It recomputes all statistics from the fields that CopyProgess last wrote,
        /// then writes them into the labels and the title.
        /// </summary>
        private void TimerTick(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (this.InvokeRequired)
            {
                try
                {
                    this.Invoke(new System.Timers.ElapsedEventHandler(TimerTick), sender, e);
                }
                catch (System.NullReferenceException)
                {
                    //Exception raised when the program finish
                }
            }
            else
            {
                this.Update();
                //--Calcular o percentual
                //--Correção de arredondamento
                if (_totalSize / 100 > 0)
                {
                    // Percent done is total size minus bytes still to go, divided by one hundredth
                    // of the total. With total 1000, current file 200, 100 of it copied, and 300
                    // in the list: 1000 − (200 + 300 − 100) = 600, and 600 / 10 = 60. The format's
                    // spaces are literal and are trimmed off before display.
                    _totalPercentText = ((_totalSize - (_currentCopyFile.Size + _permanentBytes - _currentFileBytesCopied)) / (_totalSize / 100)).ToString("### ### ### ### ##0");
                }
                else
                {
                    _totalPercentText = "0";
                }

                //--Mostrar o total de bytes já transferidos
                _lblBytesTransferredText = CHumanReadable.FormatSize((double)(_totalBytesCopied + _currentFileBytesCopied));

                //--Calcular o tempo de execução
                TimeSpan _diffTimeElapsed = DateTime.Now - _startOperationTime;
                // Replace-dialog time is removed here, so the shown time covers copying only.
                _diffTimeElapsed = _diffTimeElapsed - _totalMsBrowseDialog;
                TimeSpan _diffTimeCurrentFile = (DateTime.Now - _startCurrentCopyFileTime);

                string hln;
                // Pads each part to two digits. TimeSpan.Hours excludes whole days, so runs over
                // 24 hours wrap. Only the seconds part is forced to "00" when negative.
                if (_diffTimeElapsed.Hours.ToString().Length != 1)
                {
                    hln = _diffTimeElapsed.Hours.ToString();
                }
                else
                {
                    hln = "0" + _diffTimeElapsed.Hours.ToString();
                }

                string mnt;
                if (_diffTimeElapsed.Minutes.ToString().Length != 1)
                {
                    mnt = _diffTimeElapsed.Minutes.ToString();
                }
                else
                {
                    mnt = "0" + _diffTimeElapsed.Minutes.ToString();
                }

                string scn;
                if (_diffTimeElapsed.Seconds.ToString().Length != 1)
                {
                    scn = _diffTimeElapsed.Seconds.ToString();
                }
                else
                {
                    scn = "0" + _diffTimeElapsed.Seconds.ToString();
                }
                if (scn.Contains("-"))
                {
                    scn = "00";
                }

                _lblTimeElapsedText = hln + ":" + mnt + ":" + scn; //--"hh:mm:ss"

                //--Calcular a Tx. Média
                double _avegarageTransferRate = _diffTimeCurrentFile.TotalSeconds != 0 ? _currentFileBytesCopied / _diffTimeCurrentFile.TotalSeconds : 0;
                _lblTransferRateText = CHumanReadable.FormatRate(_avegarageTransferRate);
                //índice utilizado para calcular o restante do tempo
                int idx = 0;

                //--Calcular o tempo restante
                if (_avegarageTransferRate > 0)
                {
                    // Remaining seconds are the bytes still to go divided by that rate, truncated
                    // to int. For example, 400 bytes left at 100 bytes/s gives 4 s, shown as
                    // "00:00:04".
                    idx = (int)((_permanentBytes + _currentCopyFile.Size - _currentFileBytesCopied) / _avegarageTransferRate);
                    TimeSpan dDiffRemaining = new TimeSpan(0, 0, 0, idx, 0);

                    string hln_r;
                    if (dDiffRemaining.Hours.ToString().Length != 1)
                    {
                        hln_r = dDiffRemaining.Hours.ToString();
                    }
                    else
                    {
                        hln_r = "0" + dDiffRemaining.Hours.ToString();
                    }
                    // Each remaining-time part that comes out negative is shown as "00".
                    if ((dDiffRemaining.Hours) < 0)
                    {
                        hln_r = "00";
                    }

                    string mnt_r;
                    if (dDiffRemaining.Minutes.ToString().Length != 1)
                    {
                        mnt_r = dDiffRemaining.Minutes.ToString();
                    }
                    else
                    {
                        mnt_r = "0" + dDiffRemaining.Minutes.ToString();
                    }
                    if ((dDiffRemaining.Minutes) < 0)
                    {
                        mnt_r = "00";
                    }

                    string scn_r;
                    if (dDiffRemaining.Seconds.ToString().Length != 1)
                    {
                        scn_r = dDiffRemaining.Seconds.ToString();
                    }
                    else
                    {
                        scn_r = "0" + dDiffRemaining.Seconds.ToString();
                    }
                    if ((dDiffRemaining.Seconds) < 0)
                    {
                        scn_r = "00";
                    }

                    _lblTimeRemainingText = hln_r + ":" + mnt_r + ":" + scn_r; //--"hh:mm:ss"
                }
                else
                {
                    _lblTimeRemainingText = "??:??:??"; //--"hh:mm:ss"
                }

                //--Mostrar tudo
                this.lblBytesTransferred.Text = _lblBytesTransferredText;
                this.lblTimeElapsed.Text = _lblTimeElapsedText;
                this.lblTransferRate.Text = _lblTransferRateText;
                this.lblTimeRemaining.Text = _lblTimeRemainingText;
                this.Text = processType + " " + _totalPercentText.Trim() + " % completed";
                this.Update();
            }
        }

        /// <summary>
        /// Flags the cancel for both this form and the manager, then blocks the UI thread for up to
        /// five seconds waiting for the handle; if nothing sets it in that time, the manager is
        /// disposed here.
        /// </summary>
        private void btnCopyCancel_Click(object sender, System.EventArgs e)
        {
            _cancel = true;
            _copyManager.Cancel = true;
            this.btnCopyCancel.Enabled = false;
            LogFile.AppendToLog(CommonTools.TraceLevel.INFO, "Operation cancelled");
            if (!_wh.WaitOne(5000, false) && _copyManager != null)
            {
                _copyManager.Dispose();
            }
        }

        /// <summary>
        /// Clears every tooltip when the pointer leaves the form; the next progress event sets them
        /// again.
        /// </summary>
        private void frmCopyProcess_MouseLeave(object sender, System.EventArgs e)
        {
            tooltipMain.RemoveAll();
        }

        /// <summary>
        /// The timer is paused while the user answers, and the time the dialog was open is added to
        /// _totalMsBrowseDialog so the elapsed time leaves it out.
        /// </summary>
        private void ConfirmFileReplace(object sender, FileCopyManager.ConfirmFileReplaceEventArgs e)
        {
            //--Calcular tempo para ajustar medição de vel de transferencia
            _timer.Stop();
            DateTime _startReplaceDialog = DateTime.Now;
            e.Replace = frmFileReplaceDialog.FileReplaceDialog(e.CopyFile, e.TargetFile);
            TimeSpan _endDiaglogTime = DateTime.Now - _startReplaceDialog;
            _totalMsBrowseDialog += _endDiaglogTime;
            _timer.Start();
        }

        /// <summary>
        /// Unlike the file dialog, time spent in this dialog is neither paused nor deducted from
        /// the elapsed time.
        /// </summary>
        private void ConfirmFolderReplace(object sender, FileCopyManager.ConfirmFolderReplaceEventArgs e)
        {
            frmConfirmFolderReplace frmConfirm = new frmConfirmFolderReplace(e.FolderName);
            frmConfirm.ShowDialog();
            e.Replace = frmConfirm.Result;
        }

        /// <summary>
        /// Only the designer's component container is disposed here; the timer, the wait handle and
        /// the copy manager are not touched.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: statistics labels grouped in panel1, source and target name labels,
        /// progress bar, header picture and a Cancel button on a fixed dialog with no control box,
        /// so Cancel is the only way to stop it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCopyProcess));
            this.label4 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.lblTimeElapsed = new System.Windows.Forms.Label();
            this.lblBytesTransferred = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lblTransferRate = new System.Windows.Forms.Label();
            this.lblTimeRemaining = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblTargetFileName = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btnCopyCancel = new System.Windows.Forms.Button();
            this.progressbarCopyCurrent = new System.Windows.Forms.ProgressBar();
            this.lblSourceFileName = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.picTransferOperation = new System.Windows.Forms.PictureBox();
            this.tooltipMain = new System.Windows.Forms.ToolTip(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.picTransferOperation)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            //
            // label4
            //
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(8, 8);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(73, 13);
            this.label4.TabIndex = 8;
            this.label4.Text = "Time elapsed:";
            //
            // label6
            //
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(192, 8);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(89, 13);
            this.label6.TabIndex = 13;
            this.label6.Text = "Bytes transferred:";
            //
            // lblTimeElapsed
            //
            this.lblTimeElapsed.AutoSize = true;
            this.lblTimeElapsed.Location = new System.Drawing.Point(96, 8);
            this.lblTimeElapsed.Name = "lblTimeElapsed";
            this.lblTimeElapsed.Size = new System.Drawing.Size(78, 13);
            this.lblTimeElapsed.TabIndex = 9;
            this.lblTimeElapsed.Text = "lblTimeElapsed";
            //
            // lblBytesTransferred
            //
            this.lblBytesTransferred.Location = new System.Drawing.Point(288, 6);
            this.lblBytesTransferred.Name = "lblBytesTransferred";
            this.lblBytesTransferred.Size = new System.Drawing.Size(102, 16);
            this.lblBytesTransferred.TabIndex = 12;
            this.lblBytesTransferred.Text = "lblBytesTransferred";
            this.lblBytesTransferred.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // label5
            //
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(8, 24);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(81, 13);
            this.label5.TabIndex = 10;
            this.label5.Text = "Time remaining:";
            //
            // lblTransferRate
            //
            this.lblTransferRate.Location = new System.Drawing.Point(288, 22);
            this.lblTransferRate.Name = "lblTransferRate";
            this.lblTransferRate.Size = new System.Drawing.Size(102, 16);
            this.lblTransferRate.TabIndex = 7;
            this.lblTransferRate.Text = "lblTransferRate";
            this.lblTransferRate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // lblTimeRemaining
            //
            this.lblTimeRemaining.AutoSize = true;
            this.lblTimeRemaining.Location = new System.Drawing.Point(96, 24);
            this.lblTimeRemaining.Name = "lblTimeRemaining";
            this.lblTimeRemaining.Size = new System.Drawing.Size(90, 13);
            this.lblTimeRemaining.TabIndex = 11;
            this.lblTimeRemaining.Text = "lblTimeRemaining";
            //
            // label3
            //
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(192, 24);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(70, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Transfer rate:";
            //
            // lblTargetFileName
            //
            this.lblTargetFileName.AutoSize = true;
            this.lblTargetFileName.Location = new System.Drawing.Point(56, 118);
            this.lblTargetFileName.Name = "lblTargetFileName";
            this.lblTargetFileName.Size = new System.Drawing.Size(92, 13);
            this.lblTargetFileName.TabIndex = 37;
            this.lblTargetFileName.Text = "lblTargetFileName";
            //
            // label1
            //
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 102);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(33, 13);
            this.label1.TabIndex = 34;
            this.label1.Text = "From:";
            //
            // btnCopyCancel
            //
            this.btnCopyCancel.Location = new System.Drawing.Point(168, 238);
            this.btnCopyCancel.Name = "btnCopyCancel";
            this.btnCopyCancel.Size = new System.Drawing.Size(100, 23);
            this.btnCopyCancel.TabIndex = 32;
            this.btnCopyCancel.Text = "Cancel";
            this.btnCopyCancel.UseVisualStyleBackColor = true;
            this.btnCopyCancel.Click += new System.EventHandler(this.btnCopyCancel_Click);
            //
            // progressbarCopyCurrent
            //
            this.progressbarCopyCurrent.Location = new System.Drawing.Point(16, 145);
            this.progressbarCopyCurrent.Name = "progressbarCopyCurrent";
            this.progressbarCopyCurrent.Size = new System.Drawing.Size(408, 13);
            this.progressbarCopyCurrent.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressbarCopyCurrent.TabIndex = 33;
            //
            // lblSourceFileName
            //
            this.lblSourceFileName.AutoSize = true;
            this.lblSourceFileName.Location = new System.Drawing.Point(56, 102);
            this.lblSourceFileName.Name = "lblSourceFileName";
            this.lblSourceFileName.Size = new System.Drawing.Size(95, 13);
            this.lblSourceFileName.TabIndex = 36;
            this.lblSourceFileName.Text = "lblSourceFileName";
            //
            // label2
            //
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(16, 118);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(23, 13);
            this.label2.TabIndex = 35;
            this.label2.Text = "To:";
            //
            // picTransferOperation
            //
            this.picTransferOperation.Location = new System.Drawing.Point(80, 14);
            this.picTransferOperation.Name = "picTransferOperation";
            this.picTransferOperation.Size = new System.Drawing.Size(296, 72);
            this.picTransferOperation.TabIndex = 39;
            this.picTransferOperation.TabStop = false;
            //
            // panel1
            //
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.lblTimeElapsed);
            this.panel1.Controls.Add(this.lblBytesTransferred);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.lblTransferRate);
            this.panel1.Controls.Add(this.lblTimeRemaining);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Location = new System.Drawing.Point(16, 174);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(408, 48);
            this.panel1.TabIndex = 38;
            //
            // frmCopyProcess
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(441, 275);
            this.ControlBox = false;
            this.Controls.Add(this.lblTargetFileName);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnCopyCancel);
            this.Controls.Add(this.progressbarCopyCurrent);
            this.Controls.Add(this.lblSourceFileName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.picTransferOperation);
            this.Controls.Add(this.panel1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmCopyProcess";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Copying:";
            this.MouseLeave += new System.EventHandler(this.frmCopyProcess_MouseLeave);
            ((System.ComponentModel.ISupportInitialize)(this.picTransferOperation)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
