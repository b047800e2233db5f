using System;

namespace SelsaRen.Decrypt.Controls
{
    /// <summary>
    /// Arguments of <see cref="SqlObjectEventHandler"/>.
    /// </summary>
    public class SqlObjectEventHandlerArgs : EventArgs
    {
    }
}
