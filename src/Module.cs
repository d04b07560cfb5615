using System;

namespace F1F2DirectConnection
{
    public static class Module
    {
        // CRC-16/MODBUS over the first length bytes: starts at 0xFFFF, reflected polynomial 0xA001,
        // no final XOR.
        public static UInt16 ModbusCrc16(byte[] data, UInt16 length)
        {
            UInt16 crc = 0xFFFF;
            for (int i = 0; i < length; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    if ((crc & 1) != 0)
                        crc = (UInt16)((crc >> 1) ^ 0xA001);
                    else
                        crc >>= 1;
                }
            }
            return crc;
        }
    }
}
