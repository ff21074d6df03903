/*
 * Holds a user name, a flag for using the current user, and a password kept only in the form
 * returned by ProtectedStorage.PutLocalString. GetPassword passes that stored form through
 * ProtectedStorage.GetLocalString. Clone rebuilds the copy from GetPassword, so the copy's stored
 * password is produced anew rather than copied.
 */
using System;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Data.SqlClient;
using CommonTools;

namespace DBManager
{
	[Serializable]
	public class CCredentials : ICloneable
	{
		private bool _currentUser;
		string _userName = "";
		/// <summary>
		/// Starts as the stored form of an empty string, so a new instance never holds a raw
		/// password value.
		/// </summary>
		string _password = ProtectedStorage.PutLocalString("");

		public CCredentials()
		{
		}

		public CCredentials(string userName, string password)
		{
			UserName = userName;
			SetPassword(password);
		}

		[System.ComponentModel.DefaultValue(false)]
		public bool CurrentUser
		{
			get { return _currentUser; }
			set { _currentUser = value; }
		}

		[System.ComponentModel.DefaultValue("")]
		public String UserName
		{
			get { return _userName; }
			set { _userName = value; }
		}

		[System.ComponentModel.DefaultValue("")]
		public String Password
		{
			get { return _password; }
			set { _password = value; }
		}

		public void SetPassword(string password)
		{
			_password = ProtectedStorage.PutLocalString(password);
		}

		public string GetPassword()
		{
			return ProtectedStorage.GetLocalString(_password);
		}


		#region ICloneable Members

		public object Clone()
		{
			CCredentials copy = new CCredentials(UserName, GetPassword());
			copy.CurrentUser = CurrentUser;
			return copy;
		}

		#endregion
	}

}
