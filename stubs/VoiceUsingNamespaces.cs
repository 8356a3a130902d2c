// Stand-in for the namespaces FlexCell.Win (a namespace of the FlexCell grid library; the grid itself is
// in FlexCell*.cs) and Excel, which VoiceAssist.cs names in using directives and uses nothing from. A
// namespace of a referenced assembly exists only through a type, so each holds one internal type.
namespace FlexCell.Win
{
    internal static class NamespaceMarker
    {
    }
}

namespace Excel
{
    internal static class NamespaceMarker
    {
    }
}
