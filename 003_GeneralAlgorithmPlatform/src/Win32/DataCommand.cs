/*
 * Two command codes stored as uint so each keeps its exact 32-bit value.
 */
namespace GeneralAlgorithmPlatform.Win32
{
    public enum DataCommand : uint
    {
        RID_HEADER = 0x10000005,
        RID_INPUT = 0x10000003
    }
}
