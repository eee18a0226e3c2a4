/*
 * Binds the FTDI D2XX driver library through P/Invoke: FT_STATUS mirrors its result codes, and
 * FTD2XX holds the native entry points plus constants for purge masks, line settings and flow
 * control. LoadTxt binds one export of another native library. FT_OpenEx yields the handle that
 * the configuration, read, write, purge and queue calls take, and FT_Close releases it. With
 * SetLastError off, each call reports success or failure only through its return value.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenraVex.Communication
{
    /// <summary>
    /// This enum has been add in order to replace the delphi FT_STATUS type.
    /// That type is declared in FTD2XX.DLL delphi interface file as follows :
    /// FT_STATUS = (
    /// FT_OK,
    /// FT_INVALID_HANDLE,
    /// FT_DEVICE_NOT_FOUND,
    /// FT_DEVICE_NOT_OPENED,
    /// FT_IO_ERROR,
    /// FT_INSUFFICIENT_RESOURCES,
    /// FT_INVALID_PARAMETER,
    /// FT_INVALID_BAUD_RATE,
    ///
    /// FT_DEVICE_NOT_OPENED_FOR_ERASE,
    /// FT_DEVICE_NOT_OPENED_FOR_WRITE,
    /// FT_FAILED_TO_WRITE_DEVICE,
    /// FT_EEPROM_READ_FAILED,
    /// FT_EEPROM_WRITE_FAILED,
    /// FT_EEPROM_ERASE_FAILED,
    /// FT_EEPROM_NOT_PRESENT,
    /// FT_EEPROM_NOT_PROGRAMMED,
    /// FT_INVALID_ARGS,
    /// FT_NOT_SUPPORTED,
    /// FT_OTHER_ERROR
    /// );
    /// </summary>
    public enum FT_STATUS : int
    {
        /// <summary>
        /// Values are implicit and sequential from 0, so they match the native codes by position
        /// only; inserting or reordering a member shifts every later value, e.g.
        /// FT_DEVICE_NOT_OPENED_FOR_ERASE is 8 because it follows FT_INVALID_BAUD_RATE at 7.
        /// </summary>
        FT_OK = 0,
        FT_INVALID_HANDLE,
        FT_DEVICE_NOT_FOUND,
        FT_DEVICE_NOT_OPENED,
        FT_IO_ERROR,
        FT_INSUFFICIENT_RESOURCES,
        FT_INVALID_PARAMETER,
        FT_INVALID_BAUD_RATE,

        FT_DEVICE_NOT_OPENED_FOR_ERASE,
        FT_DEVICE_NOT_OPENED_FOR_WRITE,
        FT_FAILED_TO_WRITE_DEVICE,
        FT_EEPROM_READ_FAILED,
        FT_EEPROM_WRITE_FAILED,
        FT_EEPROM_ERASE_FAILED,
        FT_EEPROM_NOT_PRESENT,
        FT_EEPROM_NOT_PROGRAMMED,
        FT_INVALID_ARGS,
        FT_NOT_SUPPORTED,
        FT_OTHER_ERROR
    }

    public static class FTD2XX
    {
        private const string FTDI_DLL_NAME = "FTD2XX64.dll";

        public const uint FT_OPEN_BY_SERIAL_NUMBER = 1;

        /// <summary>
        /// Purge flags are separate bits and combine into the FT_Purge mask: FT_PURGE_RX |
        /// FT_PURGE_TX = 3 clears both buffers.
        /// </summary>
        public const byte FT_PURGE_RX = 1;
        public const byte FT_PURGE_TX = 2;

        public const uint FT_BAUD_9600 = 9600;
        public const byte FT_BITS_8 = (byte)(8);
        public const byte FT_BITS_7 = (byte)(7);
        public const byte FT_BITS_6 = (byte)(6);
        public const byte FT_BITS_5 = (byte)(5);
        /// <summary>
        /// Stop-bit constants are codes, not counts: one stop bit is 0 and one and a half is 1.
        /// </summary>
        public const byte FT_STOP_BITS_1 = (byte)(0);
        public const byte FT_STOP_BITS_1_5 = (byte)(1);
        public const byte FT_STOP_BITS_2 = (byte)(2);
        public const byte FT_PARITY_NONE = (byte)(0);
        public const byte FT_PARITY_ODD = (byte)(1);
        public const byte FT_PARITY_EVEN = (byte)(2);
        public const byte FT_PARITY_MARK = (byte)(3);
        public const byte FT_PARITY_SPACE = (byte)(4);

        /// <summary>
        /// Each flow-control mode is its own bit in the high byte; FT_SetFlowControl takes one of
        /// them plus the XON and XOFF characters, which matter only for FT_FLOW_XON_XOFF.
        /// </summary>
        public const UInt16 FT_FLOW_NONE = 0x0000;
        public const UInt16 FT_FLOW_RTS_CTS = 0x0100;
        public const UInt16 FT_FLOW_DTR_DSR = 0x0200;
        public const UInt16 FT_FLOW_XON_XOFF = 0x0400;

        [DllImport(FTDI_DLL_NAME, SetLastError = false)]
        public static extern FT_STATUS FT_CreateDeviceInfoList(
            out uint lpdwNumDevs);

        /// <summary>
        /// pcSerialNumber and pcDescription point to caller-allocated buffers that the native call
        /// writes into, so they must stay pinned, e.g. with fixed, and be large enough for the
        /// strings.
        /// </summary>
        [DllImport(FTDI_DLL_NAME, SetLastError = false)]
        public static unsafe extern FT_STATUS FT_GetDeviceInfoDetail(
            uint dwIndex, out uint lpdwFlags, out uint lpdwType,
            out uint lpdwID, out uint lpdwLocId, void* pcSerialNumber,
            void* pcDescription, out UIntPtr ftHandle);

        /// <summary>
        /// With FT_OPEN_BY_SERIAL_NUMBER as dwFlags, pvArg1 points to a null-terminated serial
        /// number string; ftHandle is usable only when the status is FT_OK.
        /// </summary>
        [DllImport(FTDI_DLL_NAME, SetLastError = false)]
        public static unsafe extern FT_STATUS FT_OpenEx(void* pvArg1,
            uint dwFlags, out UIntPtr ftHandle);

        [DllImport(FTDI_DLL_NAME, SetLastError = false)]
        public static extern FT_STATUS FT_Close(UIntPtr ftHandle);

        /// <summary>
        /// The count actually read comes back in lpdwBytesReturned and can fall short of
        /// dwBytesToRead when the timeout set through FT_SetTimeouts runs out.
        /// </summary>
        [DllImport(FTDI_DLL_NAME, SetLastError = false)]
        public static unsafe extern FT_STATUS FT_Read(UIntPtr ftHandle,
            void* lpBuffer, uint dwBytesToRead, out uint lpdwBytesReturned);

        [DllImport(FTDI_DLL_NAME, SetLastError = false)]
        public static unsafe extern FT_STATUS FT_Write(UIntPtr ftHandle,
            void* lpBuffer, uint dwBytesToWrite, out uint lpdwBytesWritten);

        [DllImport(FTDI_DLL_NAME, SetLastError = false)]
        public static extern FT_STATUS FT_Purge(UIntPtr ftHandle,
            uint dwMask);

        [DllImport(FTDI_DLL_NAME, SetLastError = false)]
        public static extern FT_STATUS FT_SetTimeouts(UIntPtr ftHandle,
            uint dwReadTimeout, uint dwWriteTimeout);

        [DllImport(FTDI_DLL_NAME, SetLastError = false)]
        public static extern FT_STATUS FT_GetQueueStatus(
            UIntPtr ftHandle, out uint lpdwAmountInRxQueue);

        [DllImport(FTDI_DLL_NAME, SetLastError = false)]
        public static extern FT_STATUS FT_SetBaudRate(
            UIntPtr ftHandle, uint dwBaudRate);

        [DllImport(FTDI_DLL_NAME, SetLastError = false)]
        public static extern FT_STATUS FT_SetDataCharacteristics(
            UIntPtr ftHandle, byte uWordLength,
            byte uStopBits, byte uParity);

        [DllImport(FTDI_DLL_NAME, SetLastError = false)]
        public static extern FT_STATUS FT_SetFlowControl(
            UIntPtr ftHandle, UInt16 usFlowControl, byte uXon, byte uXoff);
    }

    public static class LoadTxt
    {
        /// <summary>
        /// Cdecl must match the native export, or the stack is left unbalanced; pFileName points to
        /// the file name and ftHandle is the kind of handle FT_OpenEx returns.
        /// </summary>
        [DllImport("LoadTxt.dll",
            EntryPoint = "_ExecDLTexte",
            CallingConvention = CallingConvention.Cdecl,
            SetLastError = false)]
        public static unsafe extern int ExecDLTexte(void* pFileName,
            UIntPtr ftHandle);
    }
}
