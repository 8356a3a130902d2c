// Stand-in for Managed DirectX's Microsoft.DirectX.DirectSound (Microsoft.DirectX.DirectSound.dll, absent
// here); its namespace also makes Microsoft.DirectX exist. Only what Voice.Wave uses: WaveFormat with the
// member types of the real struct (Channels, BlockAlign and BitsPerSample 2 bytes, the rates 4 bytes, as the
// WAV header needs) and WaveFormatTag.Pcm.
namespace Microsoft.DirectX.DirectSound
{
    public enum WaveFormatTag : short
    {
        Pcm = 1
    }

    public struct WaveFormat
    {
        public WaveFormatTag FormatTag { get; set; }
        public short Channels { get; set; }
        public int SamplesPerSecond { get; set; }
        public int AverageBytesPerSecond { get; set; }
        public short BlockAlign { get; set; }
        public short BitsPerSample { get; set; }
    }
}
