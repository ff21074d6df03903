/*
 * Severity levels for reported messages.
 */
namespace Cyleno.Common
{
  public enum Severity
  {
   Error,
   Warning,
   Message,
  }
}
