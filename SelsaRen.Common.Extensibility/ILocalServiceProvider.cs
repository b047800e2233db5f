using System;

namespace SelsaRen.Common.Extensibility
{
    /// <summary>
    /// The host the loader joins an add-in to: it serves the host's objects by their type.
    /// </summary>
    public interface ILocalServiceProvider
    {
        object GetServiceLocal(Type serviceType);
    }
}
