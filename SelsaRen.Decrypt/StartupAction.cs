namespace SelsaRen.Decrypt
{
    /// <summary>
    /// Defines possible values for application startup action
    /// </summary>
    public enum StartupAction
    {
        /// <summary>
        /// ShowNewProject opens a new project on startup, and ShowLastProject reopens the last one.
        /// </summary>
        ShowNewProject,
        ShowLastProject,
        None
    }
}
