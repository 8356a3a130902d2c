// Stand-in for the namespace System.Speech.Synthesis (System.Speech.dll, Windows only). VoiceAssist.cs
// names it in a using directive and uses nothing from it; a namespace of a referenced assembly exists only
// through a type, so it holds one internal type.
namespace System.Speech.Synthesis
{
    internal static class NamespaceMarker
    {
    }
}
