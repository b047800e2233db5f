using SelsaRen.Decrypt.Helpers;
using System;

namespace SelsaRen.Decrypt.Controls
{
    /// <summary>
    /// Object filter event arguments
    /// </summary>
    public class ObjectFilterEventArgs : EventArgs
    {
        /// <summary>
        /// Getter and setter for the ObjectFilterValues
        /// </summary>
        public ObjectFilterValues ObjectFilterValues { get; set; }
    }
}
