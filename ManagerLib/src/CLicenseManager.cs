/*
 * Wraps a license object so that a license file can be installed, the installed license loaded,
 * and the license checked against the running assembly. Install reads the file and runs Validate
 * before it installs the license and reloads it from the registry, so a license that makes
 * Validate throw is never installed. Validate and LoadFromRegestry both refresh Status and
 * DaysLeft from CheckProduct. Only Validate also compares the license with the assembly's product
 * name and file version.
 */
using System;
using System.Reflection;

using CommonTools;
using DBManager;

namespace SyraVo
{
  public class CLicenseManager
  {
    #region - Variables -

    CDBManager _dbManager;
    veComLic.CLicClass _Lic;
    veComLic.LicStatus _status;
    /// <summary>
    /// Set by CheckProduct through its out parameter; it stays zero until Validate or
    /// LoadFromRegestry runs.
    /// </summary>
    int _daysLeft;
    #endregion

    #region - Properties -

    public String ProductName
    {
      get { return _Lic.get_Props("Product"); }
    }
    public String ProductVersion
    {
      get { return _Lic.get_Props("Version"); }
    }
    public veComLic.LicStatus Status
    {
      get { return _status; }
    }
    public veComLic.LicType Type
    {
      get { return _Lic.Type; }
    }
    public int DaysLeft
    {
      get { return _daysLeft; }
    }
    public String LicenseInformation
    {
      get { return _Lic.get_Props("License information"); }
    }
    #endregion

    #region - Constructor -
    
    public CLicenseManager( CDBManager dbManager )
    {
      if (_dbManager == null)
        _dbManager = dbManager;
      if(_Lic == null)
        _Lic = new veComLic.CLicClass();
    }
    #endregion

    #region - Private methods -

    #endregion

    #region - Public methods -
    public void Install(String fileName)
    {
      _Lic.InitFromFile(fileName);
      Validate();
      _Lic.Install();
      _Lic.InitFromRegistry();
    }
    public void LoadFromRegestry()
    {
      _Lic.InitFromRegistry();
      _status = _Lic.CheckProduct(out _daysLeft);
    }
    public void Validate()
    {
      _status = _Lic.CheckProduct(out _daysLeft);
      switch (_status)
      {
        // NoError returns here, so the product and version checks below are skipped for it.
        case veComLic.LicStatus.NoError:
          // everything seems to be correct
          return;
        case veComLic.LicStatus.TempLicenseCorrupted:
          CLicenseException.GenerateCorupted();
          break;
        case veComLic.LicStatus.EvaluationPeriodElapsed:
          CLicenseException.GenerateEvalFinished();
          break;
        case veComLic.LicStatus.ExpirationPeriodElapsed:
          CLicenseException.GenerateExpirationElapsed();
          break;
        // These license kinds go on to the assembly checks below.
        case veComLic.LicStatus.EvaluationLicense:
        case veComLic.LicStatus.RentalLicense:
        case veComLic.LicStatus.PermanentLicense:
          break;
        default:
          CLicenseException.GenerateUnknown();
          break;
      }

      object[] versionAttributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false);
      object[] productAttributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
      if (versionAttributes.Length == 0 || productAttributes.Length == 0)
        throw new CommonException("Invalid assembly attributes");

      AssemblyFileVersionAttribute fileVersion = versionAttributes[0] as AssemblyFileVersionAttribute;
      AssemblyProductAttribute productName = productAttributes[0] as AssemblyProductAttribute;
      if (fileVersion == null || productName == null)
        throw new CommonException("Invalid assembly attributes");

      if (ProductName != productName.Product)
        throw new CommonException("Invalid product name");

      int productVersion = Int32.Parse(ProductVersion.Split('.')[0]);
      if (productVersion < Int32.Parse(fileVersion.Version.Split('.')[0]))
        throw new CommonException("Invalid product version");
    }
    #endregion
  }
}
