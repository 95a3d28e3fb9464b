// Stand-in for the right-to-left text plug-in: languageDropDown names the RTL namespace and uses
// nothing from it, so the namespace only holds this empty marker.
namespace RTL
{
    internal static class NamespaceMarker
    {
    }
}
