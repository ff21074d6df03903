namespace CommonTools
{
  /// <summary>
  /// Defines interface of objects, which can make
  /// a summary for the process.
  /// </summary>
  public interface ISummarazible
  {
    /// <summary>
    /// Returns a summary text for the process.
    /// </summary>
    string GetSummary();
  }
}
