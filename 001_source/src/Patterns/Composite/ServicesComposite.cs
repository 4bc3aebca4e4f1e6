/*
 * Groups IService instances so they can be initialized, started, stopped and disposed as one
 * service. Each member's OnMessage is forwarded to this object's subscribers with the composite as
 * sender. IsActive is true while any member is active. AddService both stores a member and
 * subscribes to its messages, and RemoveService undoes both.
 */
using System;
using System.Collections.Generic;

namespace ValnoLio.Frameworks.Patterns.Composite
{
    using Commons.Interfaces;
    using Commons.Delegates;
    using System.Linq;

    public class ServicesComposite : IService
    {
        /// <summary>
        /// Chains to the named constructor with a fixed default name.
        /// </summary>
        public ServicesComposite() : this("组合服务") { }

        private List<IService> services=new List<IService>();
        public ServicesComposite(string name)
        {
            Name = name;
        }

        ~ServicesComposite()
        {
            // The finalizer disposes members only if at least one still reports active.
            if (IsActive)
                Dispose();
        }

        public void AddService(IService service)
        {
            // Adding the same service twice stores it twice and subscribes twice, so each of its
            // messages is forwarded twice. RemoveService takes back only one entry and one
            // subscription.
            service.OnMessage += new OnMessageHandler(service_OnMessage);
            services.Add(service);
        }
        public void RemoveService(IService service)
        {
            service.OnMessage -= new OnMessageHandler(service_OnMessage);
            services.Remove(service);
        }

        private OnMessageHandler onMessage;
        /// <summary>
        /// 服务触发信息
        /// </summary>
        public event OnMessageHandler OnMessage
        {
            add
            {
                OnMessageHandler oldHandler;
                OnMessageHandler newHandler;

                do
                {
                    oldHandler = onMessage;
                    newHandler = (OnMessageHandler)Delegate.Combine(oldHandler, value);
                } while (System.Threading.Interlocked.CompareExchange(ref onMessage, newHandler, oldHandler) != oldHandler);
            }
            remove
            {
                OnMessageHandler oldHandler;
                OnMessageHandler newHandler;

                do
                {
                    oldHandler = onMessage;
                    newHandler = (OnMessageHandler)Delegate.Remove(oldHandler, value);
                } while (System.Threading.Interlocked.CompareExchange(ref onMessage, newHandler, oldHandler) != oldHandler);
            }
        }

        public bool IsActive
        {
            get {
                // With no members, Any returns false, so an empty composite is never active.
                return services.Any(s=>s.IsActive);
            }
        }

        private string name;
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }
        public void Start()
        {
            // Only inactive members are started, and Stop only stops active ones, while Initialize
            // and Dispose call every member. A member that adds or removes services during these
            // loops makes the enumeration throw InvalidOperationException.
            foreach (IService s in services)
    		{
                if (!s.IsActive)
                    s.Start();
    		}
        }

        
        public void Stop()
        {
            foreach (IService s in services)
            {
                if (s.IsActive)
                    s.Stop();
            }
        }

        public void Initialize()
        {
            foreach (IService s in services)
            {
                s.Initialize();
            }
        }

        public void Dispose()
        {
            foreach (IService s in services)
            {
                s.Dispose();
            }
        }

        private void service_OnMessage(object sender, Commons.Delegates.OnMessageEventArgs e)
        {
            // Subscribers see the composite as sender; the member that raised the message is not
            // passed on, though its event arguments are.
            if (onMessage != null)
                onMessage(this, e);
        }
    }
}
