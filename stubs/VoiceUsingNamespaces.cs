// Stand-in for the namespace Excel, which VoiceAssist.cs names in a using directive and uses nothing from
// (FlexCell.Win, named beside it, is in FlexCell.Grid.cs). A namespace of a referenced assembly exists only
// through a type, so it holds one internal type.
namespace Excel
{
    internal static class NamespaceMarker
    {
    }
}
