// Stand-in for the CL-4 control center and the cabinets behind it, which can't be had here: a
// console program that listens on a TCP port (argument, default 5000) on this machine's addresses
// and answers the program's frames as the devices do. It prints each frame it receives in the
// dash-separated hex of CMDSender.writebug.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace DeviceStandIn
{
    class Program
    {
        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 5000;
            TcpListener listener = new TcpListener(IPAddress.Any, port);
            listener.Start();
            Console.WriteLine("Listening on port " + port);
            Device device = new Device();
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Thread serving = new Thread(() => device.serve(client));
                serving.IsBackground = true;
                serving.Start();
            }
        }
    }

    /// <summary>
    /// The CL-4 with its cabinets: the settings sent to each line and cabinet, and the firmware
    /// update in progress. One instance serves every connection, so it outlives a reconnect.
    /// </summary>
    class Device
    {
        const int CMD_USER_LOAD_PRESET = 11;
        const int CMD_FACTORY_RECALL = 27;
        const int CMD_FACTORY_LOAD_PRESET = 28;
        const int CMD_TOOL_RENAME = 29;
        const int CMD_MIFACE_MECHINE_MUTE = 30;
        const int CMD_MIFACE_LINE_MUTE = 37;
        const int CMD_UPDATE_STOP = 0xE0;
        const int CMD_CL4_UPDATE_RESET = 0xEC;
        const int CMD_CL4_UPDATE_READY = 0xED;
        const int CMD_MECHINE_UPDATE_RESET = 0xEE;
        const int CMD_MECHINE_UPDATE_READY = 0xEF;
        const int CMD_DO_PROGRAM = 0xF0;
        const int CMD_FINISH_PROGRAM = 0xF1;

        /// <summary>
        /// Default band frequencies: 8 peaking bands, then the high pass and the low pass.
        /// </summary>
        static readonly int[] flatFreqs = { 55, 111, 222, 445, 1000, 1700, 3570, 7130, 20, 14260 };

        /// <summary>
        /// The data of the last setting frame of each command, line and cabinet.
        /// </summary>
        readonly Dictionary<string, byte[]> settings = new Dictionary<string, byte[]>();
        /// <summary>
        /// Blocks of the update in progress, -1 when none runs, and the block asked for last.
        /// </summary>
        int blocks = -1;
        int nextBlock;

        public void serve(TcpClient client)
        {
            List<byte> received = new List<byte>();
            byte[] buffer = new byte[4096];
            using (client)
            {
                NetworkStream stream = client.GetStream();
                try
                {
                    int n;
                    while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        for (int i = 0; i < n; i++)
                            received.Add(buffer[i]);
                        while (received.Count >= 5)
                        {
                            int length = received[3] * 256 + received[4];
                            if (length < 13)
                            {
                                received.Clear();
                                break;
                            }
                            if (received.Count < length)
                                break;
                            byte[] frame = received.GetRange(0, length).ToArray();
                            received.RemoveRange(0, length);
                            Console.WriteLine(BitConverter.ToString(frame));
                            lock (this)
                            {
                                answer(stream, frame);
                            }
                        }
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        void answer(Stream stream, byte[] frame)
        {
            int cmd = frame[9] * 256 + frame[10];
            byte[] data = new byte[frame.Length - 13];
            Array.Copy(frame, 11, data, 0, data.Length);
            switch (cmd)
            {
                case CMD_MECHINE_UPDATE_RESET:
                case CMD_CL4_UPDATE_RESET:
                    send(stream, frame, cmd, new byte[0]);
                    break;
                case CMD_MECHINE_UPDATE_READY:
                case CMD_CL4_UPDATE_READY:
                    send(stream, frame, cmd, data);
                    // The program repeats ready until it sees the answer: a repeat that crossed
                    // the answer does not start the update again.
                    if (blocks < 0)
                    {
                        blocks = data[0];
                        nextBlock = 0;
                        askBlock(stream, frame);
                    }
                    break;
                case CMD_DO_PROGRAM:
                    // Data: block number + 1, 254 - block number, the block.
                    if (blocks >= 0 && data[0] == nextBlock + 1)
                    {
                        nextBlock++;
                        askBlock(stream, frame);
                    }
                    break;
                case CMD_UPDATE_STOP:
                    blocks = -1;
                    break;
                case CMD_FACTORY_RECALL:
                    {
                        byte[] scene;
                        if (!settings.TryGetValue(key(CMD_FACTORY_LOAD_PRESET, frame), out scene))
                            scene = flatFactoryScene(data[0]);
                        send(stream, frame, CMD_FACTORY_LOAD_PRESET, scene);
                        break;
                    }
                case CMD_USER_LOAD_PRESET:
                case CMD_FACTORY_LOAD_PRESET:
                case CMD_TOOL_RENAME:
                case CMD_MIFACE_MECHINE_MUTE:
                case CMD_MIFACE_LINE_MUTE:
                    // A unit confirms a setting by sending the same frame back.
                    settings[key(cmd, frame)] = data;
                    stream.Write(frame, 0, frame.Length);
                    break;
            }
        }

        /// <summary>
        /// Asks for the next block, or ends the update after the last one.
        /// </summary>
        void askBlock(Stream stream, byte[] frame)
        {
            if (nextBlock < blocks)
            {
                send(stream, frame, CMD_DO_PROGRAM, new byte[] { (byte)nextBlock });
            }
            else
            {
                blocks = -1;
                send(stream, frame, CMD_FINISH_PROGRAM, new byte[0]);
            }
        }

        static string key(int cmd, byte[] frame)
        {
            return cmd + "/" + frame[7] + "/" + frame[8];
        }

        /// <summary>
        /// A frame to the line and cabinet that sent the request: header, length, command, data,
        /// the XOR of every other byte, and the tail.
        /// </summary>
        static void send(Stream stream, byte[] request, int cmd, byte[] data)
        {
            byte[] f = new byte[13 + data.Length];
            f[0] = 0x01;
            f[1] = 0x20;
            f[2] = 0x03;
            f[3] = (byte)(f.Length / 256);
            f[4] = (byte)(f.Length % 256);
            f[6] = 0x02;
            f[7] = request[7];
            f[8] = request[8];
            f[9] = (byte)(cmd / 256);
            f[10] = (byte)(cmd % 256);
            data.CopyTo(f, 11);
            f[f.Length - 1] = 0x40;
            byte check = 0;
            for (int i = 0; i < f.Length; i++)
            {
                if (i != f.Length - 2)
                    check ^= f[i];
            }
            f[f.Length - 2] = check;
            stream.Write(f, 0, f.Length);
        }

        /// <summary>
        /// A flat factory scene of both channels, in Factory_XCoreData.getChanelSenceData's layout.
        /// </summary>
        static byte[] flatFactoryScene(byte group)
        {
            // Gain 121, delay 0 and phase 0 of both channels.
            List<byte> scene = new List<byte> { 121, 121, 0, 0, 0, 0, 0, 0 };
            for (int ch = 0; ch < 2; ch++)
            {
                // Filter 1, frequency, Q index 35, gain 96 - 48 (0 dB), not bypassed.
                for (int b = 0; b < 8; b++)
                    scene.AddRange(new byte[] { 1, (byte)(flatFreqs[b] / 100), (byte)(flatFreqs[b] % 100), 35, 48, 0 });
            }
            for (int ch = 0; ch < 2; ch++)
            {
                // Low pass, then high pass: no filter, frequency, not bypassed.
                for (int b = 9; b > 7; b--)
                    scene.AddRange(new byte[] { 0, (byte)(flatFreqs[b] / 100), (byte)(flatFreqs[b] % 100), 0 });
            }
            // Limiter threshold 80, ratio, attack and release 0 of both channels, then limiter
            // bypass, mute of both channels, led level and the group.
            scene.AddRange(new byte[] { 80, 0, 0, 0, 80, 0, 0, 0, 0, 0, 0, 0, 0, group });
            return scene.ToArray();
        }
    }
}
