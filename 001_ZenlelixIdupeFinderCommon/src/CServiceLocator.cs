using System.Diagnostics.CodeAnalysis;

using Castle.Core.Resource;
using Castle.Windsor;
using Castle.Windsor.Configuration.Interpreters;

namespace Zenlelix.IdupeFinder.Common {
	public static class CServiceLocator {

		public static TService GetInstance<TService>( ) {
			// Every call builds a fresh container from the embedded XML and disposes it
			// afterwards, so singletons are never shared between calls.
			using ( var container = new WindsorContainer( new XmlInterpreter( _resource ) ) )
				return container.Resolve<TService>( );
		}

		private static readonly IResource _resource = new AssemblyResource( "assembly://Zenlelix.IdupeFinder.Common/ServiceLocator.xml" );

	}

}
