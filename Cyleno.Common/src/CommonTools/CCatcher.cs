/*
 * Formats exceptions and error text and sends them to the log, a message box or the console.
 * FormatMessage joins an exception's message with each inner exception's message, one per line,
 * and can add stack traces. Write splits text into lines and logs each line as an error. Show logs
 * the full text with stacks, then shows the shorter text without stacks in a dialog.
 */
using System;
using System.Text;
using System.Windows.Forms;


namespace CommonTools
{
	/// <summary>
	/// Common exceptions catcher
	/// </summary>
	public static class CCatcher
	{
  public static void Write(string error)
  {
   // Each non-empty line becomes its own log entry, so blank lines are dropped.
   string[] errors = error.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
   foreach (string e in errors)
   {
    LogFile.AppendToLog(e, LogFile.Severity.Error);
   }
  }
  public static void Write(Exception ex)
  {
   Write(CCatcher.FormatMessage(ex, true));
  }
  public static void Show(Exception ex)
  {
   // If logging fails, the error is ignored so the dialog still appears.
   try
   {
    Write(CCatcher.FormatMessage(ex, true));
   }
   catch {}
   MessageBox.Show(CCatcher.FormatMessage(ex), EnvironmentEx.GetProductName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
  }
  public static void ToConsole(Exception ex)
  {
   string[] errors = CCatcher.FormatMessage(ex).Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
   foreach (string e in errors)
   {
    Console.WriteLine(e);
   }
  }
  public static string FormatMessage(Exception ex)
  {
   return FormatMessage(ex, false);
  }
  public static string FormatMessage(Exception ex, bool withStack)
  {
   StringBuilder builder = new StringBuilder();
   // Walks the inner-exception chain, e.g. outer "A" with inner "B" gives "A", newline, "B". A
   // stack trace is appended straight after its message, with no separator added.
   do
   {
    if (builder.Length > 0)
    {
     builder.Append(Environment.NewLine);
    }
    builder.Append(ex.Message);
    if (withStack && ex.StackTrace != null)
    {
     builder.Append(ex.StackTrace);
    }
    ex = ex.InnerException;
   }
   while (ex != null);
   return builder.ToString();
  }
 }
}
