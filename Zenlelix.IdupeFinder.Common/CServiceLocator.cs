using System.Diagnostics.CodeAnalysis;

using Castle.Core.Resource;
using Castle.MicroKernel.Releasers;
using Castle.Windsor;
using Castle.Windsor.Configuration.Interpreters;

namespace Zenlelix.IdupeFinder.Common {
	public static class CServiceLocator {

		public static TService GetInstance<TService>( ) {
			// Every call builds a fresh container from the embedded XML and disposes it
			// afterwards, so singletons are never shared between calls.
			// The container tracks nothing it hands out, so disposing it leaves the service (the
			// Duplicate Finder's window among them) to the caller.
			using ( var container = new WindsorContainer( new XmlInterpreter( _resource ) ) ) {
				container.Kernel.ReleasePolicy = new NoTrackingReleasePolicy( );
				return container.Resolve<TService>( );
			}
		}

		private static readonly IResource _resource = new AssemblyResource( "assembly://Zenlelix.IdupeFinder.Common/ServiceLocator.xml" );

	}

}
