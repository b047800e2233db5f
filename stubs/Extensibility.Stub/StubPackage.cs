// Stand-in for the shared extensibility stub package (SelsaRen.Common.Extensibility.Stub.dll) that
// the Registrator installs once per host: it names its kind the way the Registrator reads it.
using System.Runtime.InteropServices;

namespace SelsaRen.Common.Extensibility.Stub
{
    /// <summary>
    /// The stub package, known to the host by its Guid.
    /// </summary>
    [Guid("6b1e3c0a-5a43-4d8e-9d0c-3f4f1f6a2b11")]
    public class StubPackage
    {
        public string DllType => "Stub";

        public string Host => "VS";

        public string HostVersion => "14.0|15.0";
    }
}
