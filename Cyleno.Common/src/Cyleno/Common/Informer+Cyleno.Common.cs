/*
 * Static front end for message boxes and questions. The Message, Warning, Error and Exception
 * overloads fill in missing arguments and all end in Info, which joins text and description, picks
 * an icon and shows the box. Exception first hands the exception to Log.Exception. The Format
 * variants run string.Format before delegating. Questions go through AskCustomQuestion, which can
 * skip the dialog and return a remembered answer instead.
 */
using System;
using mb = System.Windows.Forms.MessageBoxButtons;
using mbi = System.Windows.Forms.MessageBoxIcon;
using System.Windows.Forms;
using Cyleno.Common;
using Cyleno.Common.UI;
using System.Configuration;

namespace Cyleno.Common
{
	public class Informer
	{
		//-----------------------------------------------------------------------------------------
		static Informer()
		{
			// Application.ProductName is read once, when the class is first used. DefaultCaption
			// can replace it later for every box shown without an explicit caption.
			s_defCaption = Application.ProductName;
		}
		//-----------------------------------------------------------------------------------------
		public static string DefaultCaption
		{
			get
			{
				return s_defCaption;
			}
			set
			{
				s_defCaption = value;
			}
		}
		//-----------------------------------------------------------------------------------------
		public static void Message(string text)
		{
			Informer.Message(text, null);
		}
		//-----------------------------------------------------------------------------------------
		public static void Message(string text, string desc)
		{
			Informer.Message(text, desc, null);
		}
		//-----------------------------------------------------------------------------------------
		public static void Message(string text, string desc, string caption)
		{
			Informer.Info(Severity.Message, text, desc, caption);
		}
		//-----------------------------------------------------------------------------------------
		public static void Warning(string text)
		{
			Informer.Warning(text, null);
		}
		//-----------------------------------------------------------------------------------------
		public static void Warning(string text, string desc)
		{
			Informer.Warning(text, desc, null);
		}
		//-----------------------------------------------------------------------------------------
		public static void Warning(string text, string desc, string caption)
		{
			Informer.Info(Severity.Warning, text, desc, caption);
		}
		//-----------------------------------------------------------------------------------------
		public static void Error(string text)
		{
			Informer.Error(text, null);
		}
		//-----------------------------------------------------------------------------------------
		public static void Error(string text, string desc)
		{
			Informer.Error(text, desc, null);
		}
		//-----------------------------------------------------------------------------------------
		public static void Error(string text, string desc, string caption)
		{
			Informer.Info(Severity.Error, text, desc, caption);
		}
		//-----------------------------------------------------------------------------------------
		public static void Exception(Exception exc)
		{
			// The exception's own message becomes the text of the box.
			Informer.Exception(exc, exc.Message);
		}
		//-----------------------------------------------------------------------------------------
		public static void Exception(Exception exc, string text)
		{
			Informer.Exception(exc, text, null);
		}
		//-----------------------------------------------------------------------------------------
		public static void Exception(Exception exc, string text, string caption)
		{
			Log.Exception(exc);
			// The description is empty, so only the text is shown and the exception details go
			// only to Log.
			Informer.Info(Severity.Error, text, string.Empty, caption);
		}
		//-----------------------------------------------------------------------------------------
		public static void FormatMessage(string text, params object[] args)
		{
			// The formatted result goes on as plain text, and Info inserts it as a format
			// argument, so braces it contains are not interpreted a second time.
			Message(string.Format(text, args));
		}
		//-----------------------------------------------------------------------------------------
		public static void FormatWarning(string text, params object[] args)
		{
			Warning(string.Format(text, args));
		}
		//-----------------------------------------------------------------------------------------
		public static void FormatError(string text, params object[] args)
		{
			Error(string.Format(text, args));
		}
		//-----------------------------------------------------------------------------------------
		public static void FormatException(Exception exc, string text, params object[] args)
		{
			Exception(exc, string.Format(text, args));
		}
		//-----------------------------------------------------------------------------------------
		public static Answer AskYesNo(string text)
		{
			return AskCustomQuestion(new QuestionFormSettings(AnswerTypes.YesNo) { Text = text });
		}
		//-----------------------------------------------------------------------------------------
		public static Answer AskYesNo(string text, string caption)
		{
			return AskCustomQuestion(new QuestionFormSettings(AnswerTypes.YesNo) { Text = text, Caption = caption });
		}
		//-----------------------------------------------------------------------------------------
		public static Answer AskYesNo(string text, string caption, mbi iconType)
		{
			return AskCustomQuestion(new QuestionFormSettings(AnswerTypes.YesNo)
				{ Text = text, Caption = caption, IconType = iconType });
		}
		//-----------------------------------------------------------------------------------------
		public static Answer AskCustomQuestion(QuestionFormSettings formSettings)
		{
			// A null settings object is rejected before any dialog is created.
			if (formSettings == null)
			{
				throw new ArgumentNullException("formSettings");
			}

			// The option is copied into a local and assigned back to formSettings at the end, so
			// the settings object carries the updated AskNow and LastAnswer into the next call
			// that uses it.
			QuestionFormSettings.DoNotAskOptionInfo doNotAskInfo = formSettings.DoNotAskOption;

			// Both branches below overwrite this initial value.
			Answer resultAnswer = Answer.No;

			if (doNotAskInfo.AskNow)
			{
				// The using block disposes the form once the modal dialog has closed and its state
				// has been read.
				using (QuestionForm form = new QuestionForm(formSettings, Answer.No))
				{
					resultAnswer = form.ShowDialog();
					
					// Ticking the do-not-show option turns AskNow off, so later calls with the
					// same settings return LastAnswer without showing the form.
					doNotAskInfo.AskNow = !form.DoNotShowDialogAgain;
					doNotAskInfo.LastAnswer = resultAnswer;
				}
			}
			else
			{
				resultAnswer = doNotAskInfo.LastAnswer;
			}

            formSettings.DoNotAskOption = doNotAskInfo;

			return resultAnswer;
		}
		//-----------------------------------------------------------------------------------------
		public static Answer AskCustomQuestion(SettingsBase settings, string questionName, QuestionFormSettings formSettings)
		{
            return Answer.OK;
        }
		//-----------------------------------------------------------------------------------------
		private static void Info(Severity sev, string text, string desc, string caption)
		{
			// Example: text "Saved" with desc "3 files" gives "Saved", two newlines, then "3
			// files". A null or empty desc leaves just the text.
			string fullMessage = string.IsNullOrEmpty(desc) ? text :
				string.Format("{1}{0}{0}{2}", Environment.NewLine, text, desc);

			// A Severity outside the three cases below leaves the box without an icon.
			MessageBoxIcon iconType = MessageBoxIcon.None;
			switch (sev)
			{
				case Severity.Message: iconType = MessageBoxIcon.Asterisk; break;
				case Severity.Warning: iconType = MessageBoxIcon.Exclamation; break;
				case Severity.Error: iconType = MessageBoxIcon.Warning; break;
			}

			// Only a null caption falls back to the shared default; an empty string is shown as
			// given.
			MessageBox.Show(fullMessage, caption ?? s_defCaption,
				mb.OK, iconType);
		}
		//-----------------------------------------------------------------------------------------
		private static string s_defCaption;
		//-----------------------------------------------------------------------------------------  
	}
}
