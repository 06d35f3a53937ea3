/*
 * Read-only name, title and version strings describing a program.
 */
namespace Zenlelix.IdupeFinder.Domain.Application
{
  public interface IProgram
  {
    #region Properties

    string Name { get; }
    string Title { get; }
    string Version { get; }

    #endregion Properties
  }
}
