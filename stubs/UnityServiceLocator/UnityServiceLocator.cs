// Stand-in for UnityServiceLocator of the Unity.ServiceLocation package (not served): the CommonServiceLocator
// adapter that resolves from a Unity container.
using System;
using System.Collections.Generic;
using CommonServiceLocator;

namespace Unity
{
    public class UnityServiceLocator : ServiceLocatorImplBase
    {
        private readonly IUnityContainer container;

        public UnityServiceLocator(IUnityContainer container)
        {
            this.container = container;
        }

        protected override object DoGetInstance(Type serviceType, string key)
        {
            return container.Resolve(serviceType, key);
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            return container.ResolveAll(serviceType);
        }
    }
}
