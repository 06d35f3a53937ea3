/*
 * Supplies one IProgram through a parameterless GetItem call.
 */
namespace Zenlelix.IdupeFinder.Domain.Application
{
  public interface IProgramProvider
  {
    IProgram GetItem();
  }
}
