using System;

namespace SelsaRen.Common.Extensibility
{
    /// <summary>
    /// A server connection of the host.
    /// </summary>
    public class EFCurrentSession
    {
        public EFCurrentSession(object session, Guid id)
        {
            Session = session;
            Id = id;
        }

        /// <summary>
        /// The host's own connection object.
        /// </summary>
        public object Session { get; }

        public Guid Id { get; }
    }
}
