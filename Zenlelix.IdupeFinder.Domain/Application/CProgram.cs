/*
 * Settable holder for a program's name, title and version, exposed read-only through IProgram.
 */
namespace Zenlelix.IdupeFinder.Domain.Application
{
  public class CProgram : IProgram
  {
    #region Public Properties

    public string Name { get; set; }
    public string Title { get; set; }
    public string Version { get; set; }

    #endregion Public Properties
  }
}
