/*
 * Device status codes whose values are all written out, from eDS_Ignore at -1 and eDS_Unknown at 0
 * up to eDS_VatIncompatible at 24, so reordering members leaves their numbers unchanged. The
 * trailing comments give each value in hexadecimal, where eDS_Ignore appears as 0xFFFFFFFF, the
 * 32-bit two's complement of -1.
 */
namespace SiCommonAPI.Consts
{
  public enum SiEDeviceStatus
  {
    eDS_Ignore = -1, // 0xFFFFFFFF
    eDS_Unknown = 0,
    eDS_Ready = 1,
    eDS_ReadyOnlyMillCalib = 2,
    eDS_ReadyOnlyScanCalib = 3,
    eDS_Busy = 4,
    eDS_BusyMultiplex = 5,
    eDS_InvalidSoftware = 6,
    eDS_SoftwareMissing = 7,
    eDS_NoCalibrationData = 8,
    eDS_InvalidIpConfiguration = 9,
    eDS_RestorationTypeNotSupported = 10, // 0x0000000A
    eDS_Unavailable = 11, // 0x0000000B
    eDS_NoValidInstrumentsForMaterial = 12, // 0x0000000C
    eDS_MaterialTypeNotSupported = 13, // 0x0000000D
    eDS_DownloadingSoftware = 14, // 0x0000000E
    eDS_UpdateStatusInProgress = 15, // 0x0000000F
    eDS_NoLicense = 16, // 0x00000010
    eDS_Blocked = 17, // 0x00000011
    eDS_BlockSizeNotSupported = 18, // 0x00000012
    eDS_WornInstruments = 19, // 0x00000013
    eDS_Starting = 20, // 0x00000014
    eDS_ErrorHardware = 21, // 0x00000015
    eDS_MaterialLow = 22, // 0x00000016
    eDS_MaterialClassIncompatible = 23, // 0x00000017
    eDS_VatIncompatible = 24, // 0x00000018
  }
}
