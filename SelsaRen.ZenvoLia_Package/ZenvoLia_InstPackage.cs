namespace SelsaRen.ZenvoLia_Package
{
    using System;
    using System.Runtime.InteropServices;
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Shell;
    using Microsoft.VisualStudio.Shell.Interop;

    using System.ComponentModel.Design;

    using EnvDTE;
    using EnvDTE80;
    using System.Windows.Forms;
    using SelsaRen.Common.Extensibility;
    using SelsaRen.Decrypt.Ssms.Addin;

    /// <summary>
    /// This is the class that registers the package with Visual Studio. 
    /// </summary>
    // This attribute tells the registration utility (regpkg.exe) that this class needs
    // to be registered as package.
    [PackageRegistration(UseManagedResourcesOnly = true)]
    // This attribute is used to register the informations needed to show the this package
    // in the Help/About dialog of Visual Studio.
    [InstalledProductRegistration("#110", "#112", "1.0", IconResourceID = 400)]
    // This attribute is needed to let the shell know that this package exposes some menus.
    [ProvideMenuResource("Menus.ctmenu", 1)]

    // We have to let Visual Studio know that there is no solution or project associated with this package, or it will not load it.
    // VSConstants.UICONTEXT_NoSolution represents the context where there is no solution or project,
    // so we are loaded when this UIContext is active.

    // at start-up anyway before user opens project or solution
    [ProvideAutoLoad(UIContextGuids80.NoSolution)]

    [Guid(GuidList.guidZenvoLia_PackagePkgString)]
    public sealed class ZenvoLia_InstPackage : Package, ILocalServiceProvider
    {

        VsPackageLoader loader;

        public string Host
        {
            get
            {
                return "SSMS";
            }
        }

        public string DllType
        {
            get
            {
                return "Inst";
            }
        }

        public string HostVersion
        {
            get
            {
                // Supported host versions are kept as one pipe-separated string, so "110|120|130"
                // lists three versions. Keep that format when adding one.
                return "110|120|130";
            }
        }

        /// <summary>
        /// The loader is created before base.Initialize so it exists before the package finishes
        /// loading. QueryClose and OnToolWindowCreated use it without a null check, so they assume
        /// Initialize has already run.
        /// </summary>
        protected override void Initialize()
        {
            loader = new VsPackageLoader();

            Addin currentAddin = new Addin();

            // The package passes itself as the loader's host and names the IDE explicitly, so the
            // shared loader can tell this host apart from others.
            loader.InitializeLoader(this, currentAddin, Common.Extensibility.Enums.IDE.SSMS);

            base.Initialize();
        }

        protected override int QueryClose(out bool canClose)
        {
            loader.QueryCloseLoader(out canClose);

            // The base class is asked only when the loader lets the shell close.
            return canClose ? base.QueryClose(out canClose) : VSConstants.S_OK;
        }

        #region ILocalServiceProvider Members

        public object GetServiceLocal(Type serviceType)
        {
            return GetService(serviceType);
        }

        #endregion

        public IServiceProvider GetSystemServiceProvider()
        {
            // The package is itself the service provider, so callers get the same services that
            // GetServiceLocal resolves.
            return this;
        }

        public void OnToolWindowCreated(object w)
        {
            loader.OnToolWindowCreated(w);
        }

    }
}
