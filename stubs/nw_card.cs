// NW card stand-in: not the real card and not part of the program. A console program that opens
// the card end of a virtual serial cable (the first argument), decodes the program's frames and
// answers as the card does: welcome (1), configuration request (40) and configuration set (39).
// A frame whose CRC does not match is dropped. It prints each frame it takes and sends. Framing,
// escaping and CRC are written here from the wire formats, not taken from the program's classes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

static class nw_card
{
    const byte STX = 2;
    const byte ETX = 3;
    const byte ESC = 27;
    const byte PC = 240;
    const byte CARD_ADDRESS = 4;
    const byte BOARD_TYPE_NETWORK_CARD = 8;
    const byte LINK_PC_PROTOCOL = 15;

    // The settings the card holds; they start unlike the program's defaults.
    static byte bms_num = 12;
    static byte bms_uart = 1;
    static byte dhcp = 0;
    static byte manual = 1;
    static byte[] ip = { 192, 168, 1, 50 };
    static byte[] subnet = { 255, 255, 255, 0 };
    static byte[] gateway = { 192, 168, 1, 1 };
    static byte[] dns1 = { 192, 168, 1, 2 };
    static byte[] dns2 = { 192, 168, 1, 3 };
    static byte[] name = Encoding.ASCII.GetBytes("card.example.net");
    static byte[] mac = { 0x02, 0x00, 0x5E, 0x10, 0x20, 0x30 };
    static byte[] port = { 0x1B, 0x58 };
    static byte[] flags = { 1, 0, 1, 0 };

    static Stream output;

    static void Main(string[] args)
    {
        // One stream reads and another writes: Mono writes a ReadWrite stream's read buffer back.
        Stream input = new FileStream(args[0], FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
        output = new FileStream(args[0], FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
        Console.WriteLine("NW card stand-in on " + args[0]);

        List<byte> frame = null;
        bool last_was_esc = false;
        int rx;
        while ((rx = input.ReadByte()) >= 0)
        {
            if (rx == STX)
            {
                frame = new List<byte>();
                last_was_esc = false;
            }
            else if (frame == null)
            {
            }
            else if (rx == ETX)
            {
                take(frame);
                frame = null;
            }
            else if (rx == ESC)
            {
                last_was_esc = true;
            }
            else
            {
                // 130, 131 and 155 after an ESC stand for 2, 3 and 27.
                frame.Add((byte)(last_was_esc ? rx - 128 : rx));
                last_was_esc = false;
            }
        }
    }

    // Fed one byte at a time as a 32-bit word: polynomial 0x04C11DB7, no reflection, no final XOR.
    static uint crc(IEnumerable<byte> data)
    {
        uint value = 0xFFFFFFFF;
        foreach (byte b in data)
        {
            value ^= b;
            for (int i = 0; i < 32; i++)
            {
                value = ((value & 0x80000000) != 0) ? (value << 1) ^ 0x04C11DB7 : value << 1;
            }
        }
        return value;
    }

    static string show(IEnumerable<byte> data)
    {
        return string.Join(" ", data.Select(b => b.ToString()));
    }

    // frame: link header [length, to, from, link type, 0], PC header [nw to, nw from, board to,
    // board from, sequence, type, options], the message, then the CRC most significant byte first.
    static void take(List<byte> frame)
    {
        Console.WriteLine("take: " + show(frame));
        if (frame.Count < 16 || frame[3] != LINK_PC_PROTOCOL)
        {
            Console.WriteLine("  dropped: not a PC protocol frame");
            return;
        }
        int body = frame.Count - 4;
        uint sent = (uint)(frame[body] << 24 | frame[body + 1] << 16 | frame[body + 2] << 8 | frame[body + 3]);
        if (crc(frame.Take(body)) != sent)
        {
            Console.WriteLine("  dropped: CRC does not match");
            return;
        }
        byte sequence = frame[9];
        byte type = frame[10];
        List<byte> message = frame.GetRange(12, body - 12);
        switch (type)
        {
            case 1:
                send(type, sequence, new byte[] { BOARD_TYPE_NETWORK_CARD, CARD_ADDRESS });
                break;
            case 40:
                send(type, sequence, new byte[] { (byte)name.Length, bms_num, dhcp, manual }
                    .Concat(ip).Concat(subnet).Concat(gateway).Concat(dns1).Concat(name)
                    .Concat(dns2).Concat(mac).Concat(port).Concat(flags));
                break;
            case 39:
                store(message);
                send(type, sequence, new byte[0]);
                break;
            default:
                Console.WriteLine("  not answered: type " + type);
                break;
        }
    }

    // Set layout: BMS number, BMS UART, DHCP, manual, IP, subnet, gateway, DNS1, DNS2, name length,
    // name, MAC, port (high, low), connect to server, disable key, event and status.
    static void store(List<byte> message)
    {
        int at = 24;
        if (message.Count < at + 1 || message.Count != at + 1 + message[at] + 12)
        {
            Console.WriteLine("  not stored: wrong length");
            return;
        }
        bms_num = message[0];
        bms_uart = message[1];
        dhcp = message[2];
        manual = message[3];
        ip = message.GetRange(4, 4).ToArray();
        subnet = message.GetRange(8, 4).ToArray();
        gateway = message.GetRange(12, 4).ToArray();
        dns1 = message.GetRange(16, 4).ToArray();
        dns2 = message.GetRange(20, 4).ToArray();
        name = message.GetRange(at + 1, message[at]).ToArray();
        at += 1 + name.Length;
        mac = message.GetRange(at, 6).ToArray();
        port = message.GetRange(at + 6, 2).ToArray();
        flags = message.GetRange(at + 8, 4).ToArray();
        Console.WriteLine("  stored: BMS " + bms_num + ", UART " + bms_uart + ", name " + Encoding.ASCII.GetString(name));
    }

    static void send(byte type, byte sequence, IEnumerable<byte> message)
    {
        List<byte> body = new List<byte> { PC, CARD_ADDRESS, PC, CARD_ADDRESS, sequence, type, 0 };
        body.AddRange(message);
        body.InsertRange(0, new byte[] { (byte)body.Count, PC, CARD_ADDRESS, LINK_PC_PROTOCOL, 0 });
        uint value = crc(body);
        body.AddRange(new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value });
        Console.WriteLine("send: " + show(body));

        List<byte> wire = new List<byte> { STX };
        foreach (byte b in body)
        {
            if (b == STX || b == ETX || b == ESC)
            {
                wire.Add(ESC);
                wire.Add((byte)(b + 128));
            }
            else
            {
                wire.Add(b);
            }
        }
        wire.Add(ETX);
        output.Write(wire.ToArray(), 0, wire.Count);
        output.Flush();
    }
}
