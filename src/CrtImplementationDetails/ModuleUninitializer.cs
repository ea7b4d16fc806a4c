/*
 * Collects cleanup handlers and runs them when the application domain unloads or the process
 * exits. The static constructor creates the lock and the single instance, and the instance
 * constructor subscribes SingletonDomainUnload to both events. AddHandler pushes a handler onto
 * the stack under the lock, and the unload handler invokes the stored handlers under the same
 * lock.
 */
using System;
using System.Security;
using System.Runtime.ConstrainedExecution;
using System.Security.Permissions;
using System.Runtime.CompilerServices;
using System.Collections;
using CMCCommon;

namespace CrtImplementationDetails
{
    internal class ModuleUninitializer : Stack
    {
        private static object @lock;
        internal static ModuleUninitializer _ModuleUninitializer;

        [SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            // Monitor.Enter with a ref flag sets lockTaken only once the lock is held, so the
            // finally releases the lock only if it was actually acquired.
            bool lockTaken = false;

            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                System.Threading.Monitor.Enter(@lock, ref lockTaken);

                // Prepares the handler ahead of time so it can run inside a constrained region at
                // unload.
                RuntimeHelpers.PrepareDelegate(handler);

                Push(handler);
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(@lock);
                }
            }
        }

        [SecurityCritical]
        static ModuleUninitializer()
        {
            @lock = new object();

            _ModuleUninitializer = new ModuleUninitializer();
        }

        [SecuritySafeCritical]
        private ModuleUninitializer()
        {
            EventHandler handler = new EventHandler(this.SingletonDomainUnload);

            AppDomain.CurrentDomain.DomainUnload += handler;
            AppDomain.CurrentDomain.ProcessExit += handler;
        }

        [SecurityCritical, PrePrepareMethod]
        private void SingletonDomainUnload( object source, EventArgs arguments )
        {
            bool lockTaken = false;

            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                System.Threading.Monitor.Enter(@lock, ref lockTaken);

                System.Collections.IEnumerator enumerator = this.GetEnumerator();
                try
                {
                    // Stack enumeration starts from the top, so the last handler added runs first;
                    // a handler that throws ends the loop, and the rest do not run.
                    while (enumerator.MoveNext())
                    {
                        ((EventHandler)enumerator.Current).Invoke(source, arguments);
                    }
                }
                finally
                {
                    System.IDisposable disposable = enumerator as System.IDisposable;
					if (disposable != null)
					{
						disposable.Dispose();
					}
                }            
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(@lock);
                }
            }
        }
    }
}
