/*
 * Byte-sized clock settings where each value equals the divisor in its name, e.g. Pdm32MDiv125 is
 * 0x7D, which is 125.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants
{
    public enum CoMoPdmClk : byte
    {
        Pdm32MDiv8 = 0x08,
        Pdm32MDiv10 = 0x0A,
        Pdm32MDiv11 = 0x0B,
        Pdm32MDiv15 = 0x0F,
        Pdm32MDiv16 = 0x10,
        Pdm32MDiv21 = 0x15,
        Pdm32MDiv23 = 0x17,
        Pdm32MDiv30 = 0x1E,
        Pdm32MDiv31 = 0x1F,
        Pdm32MDiv32 = 0x20,
        Pdm32MDiv42 = 0x2A,
        Pdm32MDiv63 = 0x3F,
        Pdm32MDiv125 = 0x7D,
    }
}
