// Part of the SQL Server stand-in (see Program.cs): TDS packets (messages split in packets of the
// negotiated size) and the tokens of a response (LOGINACK, ENVCHANGE, COLMETADATA, ROW, DONE*,
// RETURNSTATUS, RETURNVALUE, ERROR, INFO).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace SqlServer
{
    public class Tds
    {
        public const byte SqlBatch = 0x01, Rpc = 0x03, Reply = 0x04, Attention = 0x06, TransactionManager = 0x0E, Login7 = 0x10, PreLogin = 0x12;
        public const ushort DoneMore = 0x01, DoneError = 0x02, DoneInXact = 0x04, DoneCount = 0x10, DoneAttn = 0x20;
        public const ushort CmdSelect = 0xC1;

        private readonly NetworkStream _stream;
        private readonly MemoryStream _out = new MemoryStream();
        public readonly BinaryWriter W;
        public int PacketSize = 4096;

        public Tds(NetworkStream stream)
        {
            _stream = stream;
            W = new BinaryWriter(_out, Encoding.Unicode);
        }

        /// <summary>Reads one message (its packets up to the one marked last): its type and payload; null at end of stream.</summary>
        public byte[] ReadMessage(out byte type, out byte status)
        {
            type = status = 0;
            var payload = new MemoryStream();
            var header = new byte[8];
            while (true)
            {
                if (!ReadFully(header, 8)) return null;
                type = header[0];
                status |= header[1];
                int length = (header[2] << 8) | header[3];
                var body = new byte[length - 8];
                if (!ReadFully(body, body.Length)) return null;
                payload.Write(body, 0, body.Length);
                if ((header[1] & 0x01) != 0) return payload.ToArray();
            }
        }

        private bool ReadFully(byte[] buffer, int count)
        {
            for (int got = 0; got < count; )
            {
                int n = _stream.Read(buffer, got, count - got);
                if (n <= 0) return false;
                got += n;
            }
            return true;
        }

        /// <summary>Sends what the writer holds as one message of the given type.</summary>
        public void Flush(byte type = Reply)
        {
            byte[] data = _out.ToArray();
            _out.SetLength(0);
            int room = PacketSize - 8, id = 1;
            for (int at = 0; at < data.Length || at == 0; at += room, id++)
            {
                int n = Math.Min(room, data.Length - at);
                bool last = at + n >= data.Length;
                var packet = new byte[n + 8];
                packet[0] = type;
                packet[1] = (byte)(last ? 1 : 0);
                packet[2] = (byte)((n + 8) >> 8);
                packet[3] = (byte)(n + 8);
                // The SPID bytes 4 and 5 always stay zero here, while SQL Server fills in the
                // session's process id.
                packet[6] = (byte)id;
                Array.Copy(data, at, packet, 8, n);
                _stream.Write(packet, 0, packet.Length);
                if (last) break;
            }
        }

        // ---- strings ----

        public static string ReadBVarChar(BinaryReader r)
        {
            return Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2));
        }

        public static string ReadUsVarChar(BinaryReader r)
        {
            return Encoding.Unicode.GetString(r.ReadBytes(r.ReadUInt16() * 2));
        }

        public void BVarChar(string s)
        {
            s = s ?? string.Empty;
            W.Write((byte)s.Length);
            W.Write(Encoding.Unicode.GetBytes(s));
        }

        public void UsVarChar(string s)
        {
            W.Write((ushort)s.Length);
            W.Write(Encoding.Unicode.GetBytes(s));
        }

        // ---- tokens ----

        /// <summary>A token whose length (USHORT) is written before its body.</summary>
        private void Sized(byte token, Action<Tds> body)
        {
            W.Write(token);
            long at = _out.Position;
            W.Write((ushort)0);
            body(this);
            long end = _out.Position;
            _out.Position = at;
            W.Write((ushort)(end - at - 2));
            _out.Position = end;
        }

        public void EnvChange(byte type, string newValue, string oldValue)
        {
            Sized(0xE3, t => { t.W.Write(type); t.BVarChar(newValue); t.BVarChar(oldValue); });
        }

        public void EnvChange(byte type, byte[] newValue, byte[] oldValue)
        {
            Sized(0xE3, t =>
            {
                t.W.Write(type);
                t.W.Write((byte)newValue.Length); t.W.Write(newValue);
                t.W.Write((byte)oldValue.Length); t.W.Write(oldValue);
            });
        }

        public void LoginAck(uint tdsVersion)
        {
            Sized(0xAD, t =>
            {
                t.W.Write((byte)1);
                t.W.Write((byte)(tdsVersion >> 24)); t.W.Write((byte)(tdsVersion >> 16)); t.W.Write((byte)(tdsVersion >> 8)); t.W.Write((byte)tdsVersion);
                t.BVarChar("Microsoft SQL Server");
                // The server version is always these fixed bytes, unlike SQL Server, which reports
                // its own.
                t.W.Write(new byte[] { 11, 0, 0, 0 });
            });
        }

        /// <summary>ERROR (class 11 and above, a SqlException at the client) or INFO.</summary>
        public void Message(bool error, int number, byte state, byte severity, string text, string server, string proc)
        {
            Sized(error ? (byte)0xAA : (byte)0xAB, t =>
            {
                t.W.Write(number); t.W.Write(state); t.W.Write(severity);
                t.UsVarChar(text.Length > 4000 ? text.Substring(0, 4000) : text);
                t.BVarChar(server); t.BVarChar(proc);
                // The line number is always sent as 1, while SQL Server sends the message's line
                // within the batch.
                t.W.Write(1);
            });
        }

        public void ColMetadata(IList<string> names, IList<TdsType> types)
        {
            W.Write((byte)0x81);
            W.Write((ushort)names.Count);
            for (int i = 0; i < names.Count; i++)
            {
                W.Write(0);                 // user type
                // Every column is declared nullable here, while SQL Server sets this flag from
                // each column's definition.
                W.Write((ushort)0x0009);    // nullable, updateable
                types[i].Write(W);
                BVarChar(names[i]);
            }
        }

        public void Row(IList<TdsType> types, object[] values)
        {
            W.Write((byte)0xD1);
            for (int i = 0; i < types.Count; i++) types[i].WriteValue(W, values[i]);
        }

        public void Done(byte token, ushort status, ushort command, long rows)
        {
            W.Write(token);
            W.Write(status);
            W.Write(command);
            W.Write(rows);
        }

        public void ReturnStatus(int value)
        {
            W.Write((byte)0x79);
            W.Write(value);
        }

        public void ReturnValue(ushort ordinal, string name, TdsType type, object value)
        {
            W.Write((byte)0xAC);
            W.Write(ordinal);
            BVarChar(name);
            W.Write((byte)0x01);    // an output parameter
            W.Write(0);             // user type
            W.Write((ushort)0x0001);
            type.Write(W);
            type.WriteValue(W, value);
        }
    }
}
