/*
 * Represents a license problem as an exception whose message is a resource string formatted with
 * the platform newline. The constructor is private, so instances come only from the static
 * Generate methods, and each of those always throws; a caller catches the exception and calls Show
 * to display it.
 */
using System;
using System.Windows.Forms;
using CommonTools;
using ManagerLib;
using ManagerLib.Properties;

namespace SyraVo
{
    public class CLicenseException : CommonException
    {
        private CLicenseException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Displays the message in a modal box with one OK button and an exclamation icon, titled
        /// with the product name.
        /// </summary>
        public void Show()
        {
            MessageBox.Show(Message, EnvironmentEx.GetProductName(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }


        public static void GenerateCorupted()
        {
            throw new CLicenseException(string.Format(Resources.LicenseCorrupted, Environment.NewLine));
        }

        public static void GenerateEmpty()
        {
            throw new CLicenseException(string.Format(Resources.LicenseEmpty, Environment.NewLine));
        }

        public static void GenerateEvalFinished()
        {
            throw new CLicenseException(string.Format(Resources.LicenseEvalFinished, Environment.NewLine));
        }

        public static void GenerateExpirationElapsed()
        {
            throw new CLicenseException(string.Format(Resources.LicenseExpirationElapsed, Environment.NewLine));
        }

        public static void GenerateUnknown()
        {
            throw new CLicenseException(string.Format(Resources.LicenseUnknown, Environment.NewLine));
        }

        public static void GenerateNotEnoughLicenses()
        {
            throw new CLicenseException(string.Format(Resources.LicenseNotEnoughLicenses, Environment.NewLine));
        }
    }
}
