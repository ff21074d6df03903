using System;
using System.IO;
using System.Reflection;
using ElviVia;
using CommonTools;
using System.Text.RegularExpressions;

namespace ElviVia
{
	/// <summary>
	/// Remote LIB installation class
	/// </summary>
	public class LibFactory
	{
		private const string U_DSEP = "/"; // Directory separator char for UNIX systems

		/// <summary>
		/// Empty means "not yet generated"; the first read of CurrentGuid fills it, so every
		/// derived remote name in one instance shares the same GUID.
		/// </summary>
		private string CurGuid = String.Empty;
		private string RandomTempDir = String.Empty;
		private string RandomLibDir = String.Empty;
		private string RandomStarterFile = String.Empty;

		private string StarterFileName = "ixrerex.pl";
		private string ErrFile = String.Empty;

		private string TmpDirPath
		{
			get
			{
				return "/tmp";
			}
		}

		/// <summary>
		/// Lazily created once per instance, so temp dir, error file, lib dir and starter file
		/// names all carry the same GUID suffix.
		/// </summary>
		private string CurrentGuid
		{
			get
			{
				if (string.IsNullOrEmpty(CurGuid))
				{
					CurGuid = Guid.NewGuid().ToString();
				}
				return CurGuid;
			}
		}

		/// <summary>
		/// Example: "/tmp/vee" followed by a 36-character GUID such as "/tmp/vee0a1b2c3d-....",
		/// which is the shape Install checks before running mkdir.
		/// </summary>
		private string RemoteTempDir
		{
			get
			{
				if (string.IsNullOrEmpty(RandomTempDir))
				{
					RandomTempDir = TmpDirPath + "/vee" + CurrentGuid;
				}
				return RandomTempDir;
			}
		}

		/// <summary>
		/// Shell redirections append to this file, and commands cat it only when a step fails, so
		/// its content becomes the returned answer.
		/// </summary>
		private string RemoteErrFile
		{
			get
			{
				if (string.IsNullOrEmpty(ErrFile))
				{
					ErrFile = TmpDirPath + "/cyleno_error" + CurrentGuid;
				}
				return ErrFile;
			}
		}

		/// <summary>
		/// Only a file name; the remote commands reach it after changing into TmpDirPath.
		/// </summary>
		private string RemoteStarterFile
		{
			get
			{
				if (string.IsNullOrEmpty(RandomStarterFile))
				{
					RandomStarterFile = STARTER_FILE_NAME_PREFIX + CurrentGuid + "." + STARTER_FILE_NAME_EXT;
				}
				return RandomStarterFile;
			}
		}

		/// <summary>
		/// Relative name like "lib" plus GUID; Install moves the unpacked "lib" directory to
		/// TmpDirPath/this name, and the perl command passes it with -l.
		/// </summary>
		private string RemoteLibDir
		{
			get
			{
				if (string.IsNullOrEmpty(RandomLibDir))
				{
					RandomLibDir = LIB_DIR_NAME + CurrentGuid;
				}
				return RandomLibDir;
			}
		}

		private const string TEMP_DIR = "tmp";

		private const string LOCAL_LIB_FILE_NAME = "ixrerex.tar";
		private const string REMOTE_LIB_FILE_NAME = ".veeamlib.tar";

		private const string STARTER_FILE_NAME_PREFIX = "ixrerex";
		private const string STARTER_FILE_NAME_EXT = "pl";

		private const string LIB_DIR_NAME = "lib";

		private const string RANDOM_DIR_PREFIX = "vee";
		private const string ERROR_FILE_PREFIX = "cyleno_error";

		private const string MKTEMP_LIB_TEMPLATE = "XXXXXXXX";

		private CSshConnection co_Conn;

		/// <summary>
		/// Run specific command on the remote machine
		/// </summary>
		/// <param name="conn">SSH connection</param>
		/// <param name="command">Command to run</param>
		/// <returns>Answer in the stdout flow</returns>
		public static FullAnswer RunCommand(CSshConnection conn, string command)
		{
			using (ExecCommand ec = new ExecCommand(command))
			{
				conn.OpenEXEC(ec);
				ec.WaitUntilDone();

				return new FullAnswer(ec.Answer, ec.StdError);
			}
		}
		/// <summary>
		/// Instance form of RunCommand that uses the connection given to the constructor.
		/// </summary>
		private FullAnswer RunCommand(string command) { return RunCommand(co_Conn, command); }

		/// <summary>
		/// LibFactory constructor
		/// </summary>
		/// <param name="conn">Open SSH connection</param>
		public LibFactory(CSshConnection conn)
		{
			co_Conn = conn;
		}

		/// <summary>
		/// Installs perlsoap library.
		/// </summary>
		private void Install()
		{
			FullAnswer fa;

			String LibraryPath;

			try
			{
				CommonTools.LogFile.AppendToLog(LogFile.Severity.Warning, "Installing perlsoap library to {0}", RemoteTempDir);

				// The directory is created only when its name ends in "vee" plus a GUID-shaped 36
				// characters (39 in total); otherwise mkdir is skipped and the later copy goes to
				// a directory that was never created.
				if (RemoteTempDir.Length > RANDOM_DIR_PREFIX.Length + 36 &&
		            Regex.IsMatch(RemoteTempDir.Substring(RemoteTempDir.Length - 39), @"vee.{8}-.{4}-.{4}-.{4}-.{12}"))
				{
					// On success the error file is removed and nothing is printed; on failure the
					// error file is catted, so any output on either stream means mkdir failed.
					fa = RunCommand(String.Format(@"(mkdir {0} >> {1} 2>&1 && rm -f {1}) || cat {1} 2>&1",
		                                          RemoteTempDir,
		                                          RemoteErrFile));

					if ((fa.StdError.Length != 0) || (fa.Answer.Length != 0))
					{
						throw new PerlSoapException(String.Format("Error: {0}, answer: {1}", fa.StdError, fa.Answer));
					}
				}

				LibraryPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + Path.DirectorySeparatorChar;
				CommonTools.LogFile.AppendToLog(LogFile.Severity.Error, "Reading \"{0}\" from directory \"{1}\"", LOCAL_LIB_FILE_NAME, LibraryPath);

				// The local archive is read from the folder of the executing assembly and lands in
				// the temp dir under a different, dot-prefixed name.
				SCPProtocol scp = new SCPProtocol(SCPDirection.Put,
                                      LibraryPath + LOCAL_LIB_FILE_NAME,
                                      RemoteTempDir + "/" + REMOTE_LIB_FILE_NAME);

				co_Conn.OpenEXEC(scp);
				scp.WaitUntilDone();
			}
			catch (SCPException e)
			{
				throw new PerlSoapException(String.Format("Error during copy of file: {0}", e.Message));
			}
      
			// Un-tar the library directory structure, including the starter file
			FullAnswer faUnpack = RunCommand(String.Format(@"(cd {1} >> {0} 2>&1 && tar -x -f {2} {3} {4} >> {0} 2>&1 &&" +
									   "mv {3} {5} >> {0} 2>&1 && mv {4} {6} >> {0} 2>&1 &&" +
                                       "cd {7} >> {0} 2>&1 && rm -rf {1} >> {0} 2>&1 &&rm -f {0})" +
	                                   "|| cat {0} 2>&1",
                                       RemoteErrFile,
                                       RemoteTempDir,
                                       REMOTE_LIB_FILE_NAME,
                                       LIB_DIR_NAME,
                                       StarterFileName,
                                       TmpDirPath + U_DSEP + RemoteLibDir,
                                       TmpDirPath + U_DSEP + RemoteStarterFile,
                                       TmpDirPath));

			CommonTools.LogFile.AppendToLog(LogFile.Severity.Warning, "Answer to installation: {0}:{1}", faUnpack.Answer, faUnpack.StdError);

			// Both streams are checked; text catted from the error file arrives on stdout and
			// fails the install.
			if (!String.IsNullOrEmpty(faUnpack.StdError) || !String.IsNullOrEmpty(faUnpack.Answer))
			{
				throw new PerlSoapException(String.Format("Perlsoap install error: {0}, answer: {1}", faUnpack.StdError, faUnpack.Answer));
			}
		}

		/// <summary>
		/// Removes library
		/// </summary>
		private void Uninstall()
		{
		}

		/// <summary>
		/// Starts perl call via ssh channel
		/// </summary>
		/// <returns>Started protocol</returns>
		public PerlSoapProtocol StartSoapProtocol()
		{
			CommonTools.LogFile.AppendToLog(LogFile.Severity.Error, "Starting perlSoap protocol to \"{0}\"", co_Conn.HostName);
			PerlSoapProtocol psp = null;

			// Each call reinstalls into new GUID-named paths on the same instance only if the
			// names are still empty; on a reused instance they are the same paths.
			Install();
			// The command to be run on the remote machine:
			//   (cd tmp; perl library.pl -d -c -l lib -e error_file 2>> error_file) || cat error_file 2>&1
			// It means: go to temp dir, run library.pl (-d means not to log; -c means using old - and obsolete for Perl 5.12 - method to load XML libraries; -l means full path to libraries; -e means the output file for error stream) 
			// If Perl crashed with error, it will have put output to default stderr, catched by 2>> in the error_file 
			// and than we cat the file in the channel. I.e., any unknown stderr to our channel (like exit code) will be job.
			// But if software is good, we will just have an empty cat
			if (!co_Conn.NeedToElevate)
			{
				psp = new PerlSoapProtocol(String.Format(
													@"(cd {0} && perl {1} -d -c -l {2} -e {3} 2>> {3}) || cat {3} 2>&1",
													TmpDirPath,
													RemoteStarterFile,
													RemoteLibDir,
													RemoteErrFile
												   )
											);
				co_Conn.OpenEXEC(psp);
				psp.WaitReady();
			}
			else
			{
				try
				{
					// With AutoSudo off, Elevator stays null; using(null) is allowed and just
					// skips Dispose.
					SudoEnabler Elevator = null;

					if (co_Conn.AutoSudo)
					{
						Elevator = new SudoEnabler(co_Conn);
					}
					using (Elevator)
					{
						// Uses ';' after cd, not '&&', so sudo perl runs even if cd fails.
						psp = new PerlSoapProtocol(String.Format(
													@"(cd {0}; sudo perl {1} -d -c -l {2} -e {3} 2>> {3}) || cat {3} 2>&1",
													TmpDirPath,
													RemoteStarterFile,
													RemoteLibDir,
													RemoteErrFile
													)
												);

						co_Conn.OpenEXEC(psp);
						psp.WaitReady();
					}
				}
				catch (Exception e)
				{
					throw new PerlSoapException(e, "Error in elevating to superuser");
				}
			}

			return psp;
		}

		/// <summary>
		/// Result container for RunCommand
		/// </summary>
		public class FullAnswer
		{
			public String Answer;
			public String StdError;

			public FullAnswer(String ans, String err)
			{
				Answer = ans;
				StdError = err;
			}
		}
	}
}
