/*
 * Builds the program description from a fixed name and title plus the executing assembly's
 * version; the preference providers put the title into their registry paths.
 */
using Zenlelix.IdupeFinder.Domain.Application;
using System.Reflection;

namespace Zenlelix.IdupeFinder.Provider.Application
{
    public class ProgramProvider : IProgramProvider
    {
        public IProgram GetItem()
        {
            var thisExe = Assembly.GetExecutingAssembly();
            return new CProgram
            {
                Name = "Zenlelix.IdupeFinder.Application",
                Title = "Duplicate Finder",
                Version = thisExe.GetName().Version.ToString()
            };
        }
    }
}
