// Stand-in for the USB dongle and the sailing instrument behind it, hardware this
// machine lacks. It answers the serial link as ../shared/device-protocol.md sets it out, on its
// standard input and output, which socat joins to a pseudo-terminal linked as /dev/ttyUSB0.
// The instrument keeps one memory image that writes and reads share.
// Options: --offset N, the instrument's radio offset (it hears the dongle only while the offset
// written to the dongle lies within WINDOW of it); --rssi N, the signal level it reports.
using System;
using System.IO;
using System.Text;

static class DeviceStandIn
{
    const byte FIRMWARE_VERSION = 0x1B, BOOT_LOADER_VERSION = 0x1C, RADIO = 0xF2, RELAYED = 0xE6;
    const byte PAIRING = 0x23, GET_ID = 0x21, GET_SERIAL_NUMBER = 0x22, READ_MEMORY = 0xCD, WRITE_MEMORY = 0xCC;
    const int FSCTRL0 = 0x0C, WINDOW = 30, FLASH_BASE = 0x80000;
    const string BOOT_LOADER_ID = "NS360 BOOT V 1.2", DEVICE_ID = "NS360 V2P   1.05";

    static readonly byte[] memory = new byte[0x10000];
    static readonly byte address = 0x2B, nmea_channel = 1;
    static int device_offset, dongle_offset;
    static sbyte rssi = 20;
    static Stream input, output;

    static void Main(string[] args)
    {
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--offset") device_offset = int.Parse(args[i + 1]);
            if (args[i] == "--rssi") rssi = sbyte.Parse(args[i + 1]);
        }
        input = Console.OpenStandardInput();
        output = Console.OpenStandardOutput();
        int b;
        while ((b = input.ReadByte()) >= 0)
        {
            if (b == 'N' && input.ReadByte() == 'S') Send(Encoding.ASCII.GetBytes("NovaBTPok360"));
            else if (b == FIRMWARE_VERSION) Send(Join(new byte[] { FIRMWARE_VERSION }, Encoding.ASCII.GetBytes("012"), new byte[] { nmea_channel }));
            else if (b == BOOT_LOADER_VERSION) Send(Join(new byte[] { BOOT_LOADER_VERSION }, Encoding.ASCII.GetBytes("003")));
            else if (b == 0x26) Frame();
        }
    }

    static void Frame()
    {
        byte[] frame = Join(new byte[] { 0x26 }, Read(8));
        int total;
        if (frame[5] == 0) total = Word(frame, 6) + 8;            // memory write
        else if (frame[8] == 127) total = Word(frame, 1);         // radio request
        else total = Word(frame, 1) + 6;                          // radio register write
        frame = Join(frame, Read(total - 9));
        if (frame[5] == RADIO && frame[8] != 127)
        {
            for (int i = 8; i + 1 < 8 + frame[7]; i += 2)
            {
                if (frame[i] == FSCTRL0) dongle_offset = (sbyte)frame[i + 1];
            }
            return;
        }
        if (Math.Abs(dongle_offset - device_offset) > WINDOW || frame[10] != address) return;
        if (Crc(frame, 9, total - 11) != Word(frame, total - 2)) return;
        int at = frame.Length > 14 ? (frame[12] << 16) | (frame[13] << 8) | frame[14] : 0;
        switch (frame[11])
        {
            case PAIRING:
                Reply(PAIRING, new byte[0]);
                break;
            case GET_ID:
                Reply(GET_ID, Encoding.ASCII.GetBytes(BOOT_LOADER_ID + DEVICE_ID));
                break;
            case GET_SERIAL_NUMBER:
                Reply(GET_SERIAL_NUMBER, new byte[] { 0x12, 0x34, 0x56, 0x78, 0x9A, 0xBC, 0xDE, 0xF0, 0x01, 0x23, 0x45, 0x67 });
                break;
            case READ_MEMORY:
                int n = Word(frame, 15);
                byte[] data = new byte[n];
                Array.Copy(memory, at, data, 0, n);
                byte[] covered = Join(new byte[] { (byte)(n + 7 <= 256 ? (n + 6) % 256 : 170), 170, (byte)((n + 6) / 256), READ_MEMORY, 0 }, data);
                int crc = Crc(covered, 0, covered.Length);
                Reply(READ_MEMORY, Join(new byte[] { 0 }, data, new byte[] { (byte)(crc >> 8), (byte)crc }));
                break;
            case WRITE_MEMORY:
                Array.Copy(frame, 17, memory, at - FLASH_BASE, Word(frame, 15) - 9);
                Reply(WRITE_MEMORY, new byte[0]);
                break;
        }
    }

    /// <summary>A reply relayed from the instrument: 0xE6, length, command, payload, RSSI, LQI.</summary>
    static void Reply(byte command, byte[] payload)
    {
        int length = 2 + 1 + payload.Length + 2 + 1;
        Send(Join(new byte[] { RELAYED, (byte)length, (byte)(length >> 8), command }, payload, new byte[] { (byte)rssi, 0x7F }));
    }

    /// <summary>CRC-16, polynomial 0x8005, most significant bit first, from 0xFFFF.</summary>
    static int Crc(byte[] data, int start, int count)
    {
        int crc = 0xFFFF;
        for (int i = start; i < start + count; i++)
        {
            crc ^= data[i] << 8;
            for (int bit = 0; bit < 8; bit++)
            {
                crc = (crc & 0x8000) != 0 ? ((crc << 1) ^ 0x8005) & 0xFFFF : (crc << 1) & 0xFFFF;
            }
        }
        return crc;
    }

    static int Word(byte[] data, int at) { return (data[at] << 8) | data[at + 1]; }

    static byte[] Read(int count)
    {
        byte[] data = new byte[Math.Max(count, 0)];
        for (int i = 0; i < data.Length; i++)
        {
            int b = input.ReadByte();
            if (b < 0) Environment.Exit(0);
            data[i] = (byte)b;
        }
        return data;
    }

    static byte[] Join(params byte[][] parts)
    {
        MemoryStream all = new MemoryStream();
        foreach (byte[] part in parts) all.Write(part, 0, part.Length);
        return all.ToArray();
    }

    static void Send(byte[] data)
    {
        output.Write(data, 0, data.Length);
        output.Flush();
    }
}
