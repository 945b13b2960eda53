// Host stand-in (not part of the product): the network print server that 013's print queue client
// talks to, on 127.0.0.1. It loads printers and jobs from the data file named on its command line
// (see printers.txt), answers the client's commands on port 49501, streams printer status on 49502,
// keeps the queue and changes it on each command, and pushes each change to the client's port
// 49503 while the client has status updates enabled. Protocol: ints big-endian unless noted, text
// UTF-16LE in fixed NUL-padded fields; a reply or push goes out in two TCP segments, as a network
// may deliver it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace PrintServer
{
    class Printer
    {
        public string Name, Model, Port, Status;
        public byte ModelCode, Driver, FileOut;
        public byte[] Functions;
    }

    class Job
    {
        public int Number, Printer, BatchSize, Batches, StartPosition, Hold, Left;
        public string Format, Description, OutputFile;
        public int Total { get { return BatchSize * Batches; } }
    }

    static class Program
    {
        const int CommandPort = 49501, StatusPort = 49502, ClientPort = 49503;
        const int SE_STARTJOB = 1, SE_ENDJOB = 2, SE_STATUSUPDATE = 5, SE_ADDJOB = 7, SE_MOVEJOBUP = 8, SE_MOVEJOBDOWN = 9, SE_FREEZEJOB = 10, SE_UNFREEZEJOB = 11;

        static readonly List<Printer> printers = new List<Printer>();
        static readonly List<Job> jobs = new List<Job>();
        static readonly List<Socket> statusStreams = new List<Socket>();
        static readonly object queueLock = new object();
        static bool statusEnabled;

        static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: PrintServer <data file>");
                return 2;
            }
            Load(args[0]);

            var commands = new TcpListener(IPAddress.Loopback, CommandPort);
            var status = new TcpListener(IPAddress.Loopback, StatusPort);
            commands.Start();
            status.Start();
            new Thread(() => Serve(status, StatusStream)) { IsBackground = true }.Start();
            Console.WriteLine("print server ready: {0} printers, {1} jobs", printers.Count, jobs.Count);
            Serve(commands, Command);
            return 0;
        }

        static void Load(string file)
        {
            foreach (string line in File.ReadAllLines(file))
            {
                string[] f = line.Split('|');
                if (f[0] == "printer")
                {
                    printers.Add(new Printer
                    {
                        Name = f[1], Model = f[2], Port = f[3], ModelCode = byte.Parse(f[4]), Driver = (byte)f[5][0],
                        FileOut = byte.Parse(f[6]), Functions = f[7].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(byte.Parse).ToArray(),
                        Status = f[8].Replace("\\n", "\n")
                    });
                }
                else if (f[0] == "job")
                {
                    var job = new Job
                    {
                        Number = int.Parse(f[1]), Printer = int.Parse(f[2]), Format = f[3], Description = f[4], BatchSize = int.Parse(f[5]),
                        Batches = int.Parse(f[6]), StartPosition = int.Parse(f[7]), Hold = int.Parse(f[8]), OutputFile = f[9]
                    };
                    job.Left = job.Total;
                    jobs.Add(job);
                }
            }
        }

        static void Serve(TcpListener listener, Action<Socket> handle)
        {
            while (true)
            {
                Socket client = listener.AcceptSocket();
                new Thread(() =>
                {
                    try { handle(client); }
                    catch (Exception ex) when (ex is SocketException || ex is IOException || ex is ObjectDisposedException) { }
                    finally { client.Close(); }
                }) { IsBackground = true }.Start();
            }
        }

        // One command a connection.
        static void Command(Socket client)
        {
            int cmd = ReadInt(client);
            Job job;
            lock (queueLock)
            {
                switch (cmd)
                {
                    case 1: // connect
                        break;
                    case 2: // disconnect
                    case 6: // no more status pushes
                        statusEnabled = false;
                        break;
                    case 5:
                        statusEnabled = true;
                        break;
                    case 3:
                        Send(client, Ints(54, jobs.Count), jobs.SelectMany(JobInfo).ToArray());
                        break;
                    case 4:
                        Send(client, Ints(53, printers.Count), printers.SelectMany(PrinterInfo).ToArray());
                        break;
                    case 7: // move up
                    case 8: // move down
                        job = Find(ReadInt(client));
                        int at = jobs.IndexOf(job), to = cmd == 7 ? at - 1 : at + 1;
                        bool moved = job != null && to >= 0 && to < jobs.Count;
                        if (moved)
                        {
                            jobs.RemoveAt(at);
                            jobs.Insert(to, job);
                        }
                        Send(client, Ints(cmd, moved ? 1 : 0));
                        if (moved) Push(cmd == 7 ? SE_MOVEJOBUP : SE_MOVEJOBDOWN, job);
                        break;
                    case 9: // cancel a job
                        job = Find(ReadInt(client));
                        Send(client, Ints(job != null ? 1 : 0));
                        if (job != null) End(job);
                        break;
                    case 10: // cancel all of a printer's jobs
                        int printer = ReadInt(client);
                        Send(client, Ints(1));
                        foreach (Job each in jobs.Where(j => j.Printer == printer).ToList()) End(each);
                        break;
                    case 11: // freeze
                    case 12: // unfreeze
                        job = Find(ReadInt(client));
                        Send(client, Ints(cmd, job != null ? 1 : 0));
                        if (job != null) Freeze(job, cmd == 11);
                        break;
                    case 13: // freeze all
                    case 14: // unfreeze all
                        printer = ReadInt(client);
                        Send(client, Ints(1));
                        foreach (Job each in jobs.Where(j => j.Printer == printer)) Freeze(each, cmd == 13);
                        break;
                    case 17: // the printer's functions
                        byte[] functions = PrinterAt(ReadInt(client))?.Functions ?? new byte[0];
                        Send(client, Ints(58, functions.Length), functions);
                        break;
                    case 19: // run a printer function
                        Printer target = PrinterAt(ReadInt(client));
                        int function = ReadInt(client);
                        if (target != null)
                        {
                            target.Status = string.Join("\n", target.Status.Split('\n').Where(l => !l.StartsWith("Last function:")).Concat(new[] { "Last function: " + function }));
                        }
                        Send(client, Ints(target != null ? 1 : 0));
                        break;
                    case 20: // the status window closed
                        lock (statusStreams)
                        {
                            statusStreams.ForEach(s => s.Close());
                            statusStreams.Clear();
                        }
                        break;
                    case 21: // job parameters for the edit window
                        job = Find(ReadInt(client));
                        if (job == null) break;
                        Send(client, Ints(61), JobParameter(job));
                        break;
                    case 22: // the edit's new parameters
                        job = Find(ReadInt(client));
                        byte[] parameters = ReadExactly(client, 1764);
                        if (job != null)
                        {
                            Update(job, parameters);
                            Push(SE_STATUSUPDATE, job);
                        }
                        break;
                    case 23: // edit cancelled
                        ReadInt(client);
                        break;
                }
            }
        }

        // The printer status stream: the client asks with a printer number; new text comes as
        // 57, length and text, nothing new as 0.
        static void StatusStream(Socket client)
        {
            lock (statusStreams) statusStreams.Add(client);
            string sent = null;
            while (true)
            {
                Printer printer = PrinterAt(ReadInt(client));
                string text;
                lock (queueLock) text = printer?.Status ?? "";
                if (text == sent)
                {
                    Send(client, Ints(0));
                    continue;
                }
                byte[] bytes = Encoding.Unicode.GetBytes(text);
                Send(client, Ints(57, bytes.Length), bytes);
                sent = text;
            }
        }

        static Job Find(int number) { return jobs.FirstOrDefault(j => j.Number == number); }

        static Printer PrinterAt(int number) { return number >= 1 && number <= printers.Count ? printers[number - 1] : null; }

        static void End(Job job)
        {
            jobs.Remove(job);
            Push(SE_ENDJOB, job);
        }

        static void Freeze(Job job, bool hold)
        {
            job.Hold = hold ? 1 : 0;
            Push(hold ? SE_FREEZEJOB : SE_UNFREEZEJOB, job);
        }

        // The edit's parameters come with big-endian ints (see JobParameter for the layout).
        static void Update(Job job, byte[] p)
        {
            Func<int, int> state = offset => IPAddress.NetworkToHostOrder(BitConverter.ToInt32(p, offset + 12));
            Func<int, string> text = offset => Encoding.Unicode.GetString(p, offset + 4, 520).TrimEnd('\0');
            job.BatchSize = state(540);
            job.Batches = state(556);
            job.StartPosition = state(588);
            job.Printer = state(604);
            job.OutputFile = p[652 + 3] != 0 ? text(652) : job.OutputFile;
            job.Hold = state(1176);
            job.Description = text(1192);
            job.Left = job.Total;
        }

        // Pushes a job update to the client, one connection a message.
        static void Push(int kind, Job job)
        {
            if (!statusEnabled) return;
            try
            {
                using (var client = new TcpClient())
                {
                    client.Connect(IPAddress.Loopback, ClientPort);
                    byte[] head = Ints(50, 0);
                    Send(client.Client, head, BitConverter.GetBytes(kind), JobInfo(job));
                }
            }
            catch (SocketException)
            {
                // The client is not listening (yet, or any more).
            }
        }

        // JobInfo, 908 bytes, little-endian ints.
        static byte[] JobInfo(Job job)
        {
            var b = new byte[908];
            PutLE(b, 0, job.Number);
            PutLE(b, 4, job.Hold);
            PutLE(b, 40, job.Printer);
            PutLE(b, 60, job.BatchSize);
            PutLE(b, 64, job.Total);
            PutLE(b, 68, job.Left);
            PutText(b, 72, job.Format, 256);
            PutText(b, 584, job.Description, 128);
            return b;
        }

        // PrinterInfo, 868 bytes: model code, vendor, driver, file output, model, name, description, port.
        static byte[] PrinterInfo(Printer printer)
        {
            var b = new byte[868];
            b[0] = printer.ModelCode;
            b[2] = printer.Driver;
            b[3] = printer.FileOut;
            PutText(b, 4, printer.Model, 64);
            PutText(b, 132, printer.Name, 48);
            PutText(b, 228, printer.Model, 64);
            PutText(b, 356, printer.Port, 256);
            return b;
        }

        // jobParameter, 1764 bytes, big-endian ints: text fields (3 pad bytes, active byte, 260
        // characters) and number fields (3 pad bytes, active byte, minimum, maximum, value).
        static byte[] JobParameter(Job job)
        {
            var b = new byte[1764];
            Printer printer = PrinterAt(job.Printer);
            int fileNumber = printers.FindIndex(p => p.FileOut == 1) + 1;
            PutStatus(b, 0, true, job.Format);
            PutState(b, 524, true, 1, 0, job.Total);
            PutState(b, 540, true, 1, 9999, job.BatchSize);
            PutState(b, 556, true, 1, 9999, job.Batches);
            PutState(b, 572, true, 1, 0, job.Total);
            PutState(b, 588, true, 1, 10, job.StartPosition);
            PutState(b, 604, true, 1, printers.Count, job.Printer);
            PutState(b, 620, false, 0, 0, 0);
            PutState(b, 636, false, 0, 0, 0);
            PutStatus(b, 652, true, job.OutputFile);
            PutState(b, 1176, true, 0, 1, job.Hold);
            PutStatus(b, 1192, true, job.Description);
            PutState(b, 1716, true, 0, 0, 'B');
            PutState(b, 1732, true, 0, 0, printer?.ModelCode ?? 0);
            PutState(b, 1748, true, 0, 0, fileNumber);
            return b;
        }

        static void PutStatus(byte[] b, int offset, bool active, string text)
        {
            b[offset + 3] = (byte)(active ? 1 : 0);
            PutText(b, offset + 4, text, 260);
        }

        static void PutState(byte[] b, int offset, bool active, int minimum, int maximum, int value)
        {
            b[offset + 3] = (byte)(active ? 1 : 0);
            Ints(minimum, maximum, value).CopyTo(b, offset + 4);
        }

        static void PutLE(byte[] b, int offset, int value)
        {
            BitConverter.GetBytes(value).CopyTo(b, offset);
        }

        static void PutText(byte[] b, int offset, string text, int chars)
        {
            byte[] bytes = Encoding.Unicode.GetBytes(text ?? "");
            Array.Copy(bytes, 0, b, offset, Math.Min(bytes.Length, chars * 2));
        }

        static byte[] Ints(params int[] values)
        {
            return values.SelectMany(v => BitConverter.GetBytes(IPAddress.HostToNetworkOrder(v))).ToArray();
        }

        static void Send(Socket client, params byte[][] parts)
        {
            byte[] message = parts.SelectMany(p => p).ToArray();
            int half = message.Length / 2;
            client.Send(message, 0, half, SocketFlags.None);
            Thread.Sleep(100);
            client.Send(message, half, message.Length - half, SocketFlags.None);
        }

        static int ReadInt(Socket client)
        {
            return IPAddress.NetworkToHostOrder(BitConverter.ToInt32(ReadExactly(client, 4), 0));
        }

        static byte[] ReadExactly(Socket client, int length)
        {
            var buffer = new byte[length];
            for (int read = 0; read < length;)
            {
                int n = client.Receive(buffer, read, length - read, SocketFlags.None);
                if (n == 0) throw new IOException("connection closed");
                read += n;
            }
            return buffer;
        }
    }
}
