// Stand-in for the EasyMobile plug-in: IAP.cs names the namespace and uses nothing from it, so
// the namespace only holds this empty marker.
namespace EasyMobile
{
    internal static class NamespaceMarker
    {
    }
}
