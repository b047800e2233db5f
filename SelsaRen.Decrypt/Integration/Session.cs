using SelsaRen.Common.MsSQL.Db;

namespace SelsaRen.Decrypt.Integration
{
    /// <summary>
    /// A server connection of the host; the host's session object is its connection string.
    /// </summary>
    public class Session
    {
        private readonly MsSQLConnectionInfo m_server;

        public Session(object currentSession, MsSQLConnectionInfo server)
        {
            CurrentSession = currentSession;
            m_server = server;
        }

        public object CurrentSession { get; }

        public MsSQLConnectionInfo Server => m_server ?? new MsSQLConnectionInfo(CurrentSession?.ToString());
    }
}
