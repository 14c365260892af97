using System;

namespace Agilent.Physics
{
    /// <summary>
    /// Base of the event shims. Their delegates are added on a server in another AppDomain or
    /// process, so the shim stays with the client and the server calls back into it through a proxy.
    /// </summary>
    public abstract class PhysicsResultShim1 : MarshalByRefObject
    {
        /// <summary>
        /// No lease: a shim lives as long as its subscription, so a client that waits longer than
        /// the default lease for a trigger still gets its events.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
