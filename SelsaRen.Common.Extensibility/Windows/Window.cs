using System;

namespace SelsaRen.Common.Extensibility.Windows
{
    /// <summary>
    /// A tool window the host created for an add-in.
    /// </summary>
    public class Window
    {
        /// <summary>
        /// Occurs when a tool window closes with its host.
        /// </summary>
        public static event Action<Window> OnClose;

        internal void Close()
        {
            OnClose?.Invoke(this);
        }
    }
}
