// Stand-in for the Valmebex.Common and Valmebex.LoggerFramework.Sensors libraries: our files import
// these namespaces but use nothing in them. A compiled library holds a namespace only through a
// type, so each declares one empty internal class and nothing else.
namespace Valmebex.Common
{
    internal static class NamespaceMarker
    {
    }
}

namespace Valmebex.LoggerFramework.Sensors
{
    internal static class NamespaceMarker
    {
    }
}
