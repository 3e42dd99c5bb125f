// Stand-in for the game's servers: not a rebuilt game server, no game rules in it.
//   dotnet run --project stubs/GameServer -- <http port> <tcp port> [version] [last version]
// HTTP on 127.0.0.1: serves data/ as files (the bundle root /Android/ and /AndroidCheck/ both map to
// data/Android/), makes Android/Version.obj from the files there, answers AddDevice.aspx (empty) and
// notice.aspx (data/notice.txt).
// TCP on 127.0.0.1: the client's framing (12-byte header) and stream XOR; logs every request by its
// eServerPrivate name and answers with the replies written for it in replies.txt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

public static class Program
{
    static string s_strDataDir;
    static byte[] s_Version;

    public static int Main(string[] args)
    {
        if (args.Length < 2)
        {
            Console.Error.WriteLine("usage: GameServer <http port> <tcp port> [version] [last version]");
            return 2;
        }
        int httpPort = int.Parse(args[0]);
        int tcpPort = int.Parse(args[1]);
        uint version = args.Length > 2 ? uint.Parse(args[2]) : 811;
        uint lastVersion = args.Length > 3 ? uint.Parse(args[3]) : 1;
        string root = FindRoot();
        s_strDataDir = Path.Combine(root, "data");
        s_Version = MakeVersion(Path.Combine(s_strDataDir, "Android"), version, lastVersion);
        Replies replies = Replies.Load(Path.Combine(root, "stubs", "GameServer", "replies.txt"));

        HttpListener http = new HttpListener();
        http.Prefixes.Add("http://127.0.0.1:" + httpPort + "/");
        http.Start();
        new Thread(() => ServeHttp(http)) { IsBackground = true }.Start();

        TcpListener tcp = new TcpListener(IPAddress.Loopback, tcpPort);
        tcp.Start();
        Console.WriteLine("http on 127.0.0.1:" + httpPort + ", tcp on 127.0.0.1:" + tcpPort);
        while (true)
        {
            TcpClient client = tcp.AcceptTcpClient();
            new Thread(() => new Session(client, replies).Run()) { IsBackground = true }.Start();
        }
    }

    static string FindRoot()
    {
        string dir = AppContext.BaseDirectory;
        while (dir != null && !File.Exists(Path.Combine(dir, "Game.slnx")))
        {
            dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
        }
        return dir ?? Directory.GetCurrentDirectory();
    }

    /// <summary>
    /// The layout VersionWindow.cs reads: u32 version, u32 last version, utf8 download url, u8 data
    /// seed (0: the files are plain), u32 total bytes, u32 count, then per file name, md5, u32 bytes.
    /// </summary>
    static byte[] MakeVersion(string dir, uint version, uint lastVersion)
    {
        MemoryStream body = new MemoryStream();
        BinaryWriter w = new BinaryWriter(body);
        string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir) : new string[0];
        Array.Sort(files, StringComparer.Ordinal);
        uint total = 0;
        List<string> names = new List<string>();
        foreach (string f in files)
        {
            if (Path.GetFileName(f) == "Version.obj") continue;
            names.Add(f);
            total += (uint)new FileInfo(f).Length;
        }
        w.Write(version);
        w.Write(lastVersion);
        WriteString(w, "");
        w.Write((byte)0);
        w.Write(total);
        w.Write((uint)names.Count);
        foreach (string f in names)
        {
            byte[] data = File.ReadAllBytes(f);
            WriteString(w, Path.GetFileName(f));
            WriteString(w, Convert.ToHexString(MD5.HashData(data)).ToLowerInvariant());
            w.Write((uint)data.Length);
        }
        return body.ToArray();
    }

    static void WriteString(BinaryWriter w, string s)
    {
        byte[] b = Encoding.UTF8.GetBytes(s);
        w.Write((ushort)b.Length);
        w.Write(b);
    }

    static void ServeHttp(HttpListener http)
    {
        while (true)
        {
            HttpListenerContext ctx = http.GetContext();
            string path = ctx.Request.Url.AbsolutePath.TrimStart('/');
            if (path.StartsWith("AndroidCheck/")) path = "Android/" + path.Substring("AndroidCheck/".Length);
            byte[] answer = null;
            if (path.EndsWith("AddDevice.aspx"))
            {
                answer = new byte[0];
            }
            else if (path.EndsWith("notice.aspx"))
            {
                answer = File.ReadAllBytes(Path.Combine(s_strDataDir, "notice.txt"));
            }
            else if (path == "Android/Version.obj")
            {
                answer = s_Version;
            }
            else
            {
                string file = Path.GetFullPath(Path.Combine(s_strDataDir, path));
                if (file.StartsWith(s_strDataDir) && File.Exists(file)) answer = File.ReadAllBytes(file);
            }
            Console.WriteLine("http " + ctx.Request.HttpMethod + " /" + path + (answer == null ? " 404" : " 200"));
            ctx.Response.StatusCode = answer == null ? 404 : 200;
            if (answer != null) ctx.Response.OutputStream.Write(answer, 0, answer.Length);
            ctx.Response.Close();
        }
    }
}

/// <summary>
/// One reply as written in replies.txt: message type, extra byte, id and the body bytes.
/// </summary>
public class Reply
{
    public ushort m_usType;
    public byte m_btExtra;
    // extra:req: the request's own extra byte (the campaign type that the city entry names)
    public bool m_bExtraOfRequest;
    public uint m_uiId;
    public byte[] m_Body;
    // values written when the reply is sent, where the body has them: (offset in m_Body, token): "req", the request's
    // body (what the client sent, as a server saves and sends it back), "req@4+s", the request's string at that offset
    // (Kept.TextAt), or a value kept for the role (class Kept)
    public List<KeyValuePair<int, string>> m_SentAt = new List<KeyValuePair<int, string>>();

    public byte[] ToBytes(byte[] request)
    {
        MemoryStream stream = new MemoryStream();
        BinaryWriter w = new BinaryWriter(stream);
        int at = 0;
        foreach (KeyValuePair<int, string> sent in m_SentAt)
        {
            w.Write(m_Body, at, sent.Key - at);
            if (sent.Value == "req") w.Write(request, 12, request.Length - 12);
            else if (sent.Value.StartsWith("req@")) Kept.WriteText(w, Kept.TextAt(request, sent.Value.Substring(4)));
            else Kept.Write(w, sent.Value, request);
            at = sent.Key;
        }
        w.Write(m_Body, at, m_Body.Length - at);
        byte[] body = stream.ToArray();
        byte[] msg = new byte[12 + body.Length];
        BitConverter.GetBytes((uint)msg.Length).CopyTo(msg, 0);
        msg[5] = m_bExtraOfRequest ? request[5] : m_btExtra;
        BitConverter.GetBytes(m_usType).CopyTo(msg, 6);
        BitConverter.GetBytes(m_uiId).CopyTo(msg, 8);
        body.CopyTo(msg, 12);
        return msg;
    }
}

/// <summary>
/// What the stand-in keeps for the role between replies (no game rules: the amounts are replies.txt's): the coin totals
/// that it has sent (eCoinType: gold, gems, arena, guild, courage, dream, lottery, crystal, feather) and the name of
/// the role created. `gold=50000` sets a total and writes it (u32), `gold+300` and `gems-20` add to or take from the
/// last one sent and write the new total, `gold` writes it as it is, and `(gems-20)` changes it and writes nothing (a
/// reply that carries the price, not the total). `name=req@4` keeps the string of the request's body at that offset
/// (the name typed for a new role) and writes it, `name="Hero"` keeps that text and `name=name.made` the name kept under
/// that key (the role data sets the role's own), `name` writes the name kept; `name.guild=req@0` and `name.guild` do
/// the same for another name (a guild's), kept under its own key; `count.exp=1200`, `count.exp+100`, `count.exp` keep
/// another u32 total as the coins are kept (a guild's experience, a member's contribution). Typed, the same with a value
/// of that width (`u8:level=34`, `u32:exp+60`, `(u16:energy-6)`, `u16:artifact=req@0`: the role's own values, set by its
/// role data), and `u64:req@0` writes the request's value at that offset (the key asked for). `str:"1\t"+name` writes the
/// text and the name kept as one string (a mail's title that names the role).
/// </summary>
public static class Kept
{
    static Dictionary<string, long> s_dicCoins = new Dictionary<string, long>();
    static Dictionary<string, string> s_dicNames = new Dictionary<string, string>();

    public static bool IsKept(string token)
    {
        string name = token.Trim('(', ')');
        int colon = name.IndexOf(':');
        // a typed value: u16:hero=100, (u16:energy-6), u8:level; u64:req@0, the request's value at that offset
        if (colon > 0 && colon + 1 < name.Length && Width(name.Substring(0, colon)) > 0 && char.IsLetter(name[colon + 1])) return true;
        // str:"1\t"+name: a text followed by a name kept, as one string (a mail's title that names the role)
        if (token.StartsWith("str:\"") && token.Contains("\"+name")) return true;
        int end = name.IndexOfAny(new char[] { '=', '+', '-' });
        name = end < 0 ? name : name.Substring(0, end);
        return name == "name" || name.StartsWith("name.") || name.StartsWith("count.") || Array.IndexOf(Coins, name) >= 0;
    }

    /// <summary>Each value kept, as `key=value` (a reply picked by one: REQUEST?stage=15802).</summary>
    public static List<string> Values()
    {
        lock (s_dicCoins)
        {
            List<string> values = new List<string>();
            foreach (KeyValuePair<string, long> kept in s_dicCoins) values.Add(kept.Key + "=" + kept.Value);
            return values;
        }
    }

    public static readonly string[] Coins = { "gold", "gems", "arena", "guild", "courage", "dream", "lottery", "crystal", "feather" };

    public static void Write(BinaryWriter w, string token, byte[] request)
    {
        lock (s_dicCoins)
        {
            if (token.StartsWith("str:"))
            {
                int plus = token.LastIndexOf("\"+");
                string kept;
                s_dicNames.TryGetValue(token.Substring(plus + 2), out kept);
                WriteText(w, token.Substring(5, plus - 5) + kept);
                return;
            }
            if (token.StartsWith("name"))
            {
                int eq = token.IndexOf('=');
                string key = eq < 0 ? token : token.Substring(0, eq);
                string text;
                if (eq >= 0)
                {
                    // name=req@4: the request's string; name="Hero": that text; name=name.made: the name kept under that key
                    string value = token.Substring(eq + 1);
                    s_dicNames[key] = value.StartsWith("req@") ? TextAt(request, value.Substring(4)) : value.StartsWith("\"") ? value.Trim('"') : s_dicNames.TryGetValue(value, out text) ? text : "";
                }
                WriteText(w, s_dicNames.TryGetValue(key, out text) ? text : "");
                return;
            }
            bool write = !token.StartsWith("(");
            string t = token.Trim('(', ')');
            int width = 4;
            int colon = t.IndexOf(':');
            if (colon >= 0)
            {
                width = Width(t.Substring(0, colon));
                t = t.Substring(colon + 1);
            }
            if (t.StartsWith("req@"))
            {
                WriteValue(w, ValueAt(request, t.Substring(4), width), width);
                return;
            }
            int end = t.IndexOfAny(new char[] { '=', '+', '-' });
            string coin = end < 0 ? t : t.Substring(0, end);
            long total;
            s_dicCoins.TryGetValue(coin, out total);
            if (end >= 0)
            {
                string value = t.Substring(end + 1);
                long amount = value.StartsWith("req@") ? ValueAt(request, value.Substring(4), width) : long.Parse(value);
                total = t[end] == '=' ? amount : t[end] == '+' ? total + amount : total - amount;
            }
            s_dicCoins[coin] = total;
            if (write) WriteValue(w, total, width);
        }
    }

    /// <summary>The bytes of a typed value (u8 1 … u64 8; 0: not a whole number).</summary>
    static int Width(string type)
    {
        switch (type)
        {
            case "u8": return 1;
            case "u16": return 2;
            case "u32": return 4;
            case "u64": return 8;
            default: return 0;
        }
    }

    static void WriteValue(BinaryWriter w, long value, int width)
    {
        w.Write(BitConverter.GetBytes(value), 0, width);
    }

    /// <summary>The request body's value of that many bytes at an offset (as TextAt counts it; zeros past the body's end).</summary>
    static long ValueAt(byte[] request, string offset, int width)
    {
        byte[] value = new byte[8];
        int at = Offset(request, offset);
        if (at < request.Length) Array.Copy(request, at, value, 0, Math.Min(width, request.Length - at));
        return BitConverter.ToInt64(value, 0);
    }

    /// <summary>The string (u16 length and UTF-8) of the request's body at an offset: bytes, and "+s" for each string
    /// passed over (4+s: after a u32 and a string).</summary>
    public static string TextAt(byte[] request, string offset)
    {
        int at = Offset(request, offset);
        return Encoding.UTF8.GetString(request, at + 2, BitConverter.ToUInt16(request, at));
    }

    static int Offset(byte[] request, string offset)
    {
        int at = 12;
        foreach (string part in offset.Split('+'))
        {
            at += part == "s" ? 2 + BitConverter.ToUInt16(request, at) : int.Parse(part);
        }
        return at;
    }

    public static void WriteText(BinaryWriter w, string text)
    {
        byte[] b = Encoding.UTF8.GetBytes(text);
        w.Write((ushort)b.Length);
        w.Write(b);
    }
}

/// <summary>
/// replies.txt: `REQUEST_NAME -> REPLY_NAME [extra | extra:req, the request's] [id:N] values…`, a line starting with white space
/// goes on with the entry above, `#` starts a comment. Values: u8: i8: u16: i16: u32: i32: u64: i64:
/// f32: f64: and str:"text" (u16 length and UTF-8, as CMsg reads strings); req: the request's body; req@4+s: the
/// request's string at that offset; u64:req@0: the request's value at that offset; a kept value (class Kept: gold=50000,
/// gold+300, gems-20, (gems-20), name, name.guild, count.guildexp, u8:level=34, u16:hero).
/// </summary>
public class Replies
{
    Dictionary<string, List<Reply>> m_dicReplies = new Dictionary<string, List<Reply>>();

    public List<Reply> For(string request)
    {
        List<Reply> list;
        return m_dicReplies.TryGetValue(request, out list) ? list : new List<Reply>();
    }

    public static Replies Load(string path)
    {
        Replies r = new Replies();
        List<string> entries = new List<string>();
        foreach (string raw in File.ReadAllLines(path))
        {
            string line = StripComment(raw);
            if (line.Trim().Length == 0) continue;
            if (char.IsWhiteSpace(line[0]) && entries.Count > 0) entries[entries.Count - 1] += " " + line.Trim();
            else entries.Add(line.Trim());
        }
        foreach (string e in entries)
        {
            List<string> tokens = Tokens(e);
            if (tokens.Count < 3 || tokens[1] != "->") throw new FormatException("replies.txt: " + e);
            Reply reply = new Reply();
            reply.m_usType = (ushort)(eServerPrivate)Enum.Parse(typeof(eServerPrivate), tokens[2]);
            MemoryStream body = new MemoryStream();
            BinaryWriter w = new BinaryWriter(body);
            for (int i = 3; i < tokens.Count; i++)
            {
                string t = tokens[i];
                if (t == "req" || t.StartsWith("req@") || Kept.IsKept(t)) { reply.m_SentAt.Add(new KeyValuePair<int, string>((int)body.Length, t)); continue; }
                int colon = t.IndexOf(':');
                if (colon < 0) { reply.m_btExtra = byte.Parse(t); continue; }
                string kind = t.Substring(0, colon), v = t.Substring(colon + 1);
                switch (kind)
                {
                    case "id": reply.m_uiId = uint.Parse(v); break;
                    case "extra": reply.m_bExtraOfRequest = v == "req"; break;
                    case "u8": w.Write(byte.Parse(v)); break;
                    case "i8": w.Write(sbyte.Parse(v)); break;
                    case "u16": w.Write(ushort.Parse(v)); break;
                    case "i16": w.Write(short.Parse(v)); break;
                    case "u32": w.Write(uint.Parse(v)); break;
                    case "i32": w.Write(int.Parse(v)); break;
                    case "u64": w.Write(ulong.Parse(v)); break;
                    case "i64": w.Write(long.Parse(v)); break;
                    case "f32": w.Write(float.Parse(v, System.Globalization.CultureInfo.InvariantCulture)); break;
                    case "f64": w.Write(double.Parse(v, System.Globalization.CultureInfo.InvariantCulture)); break;
                    case "str":
                        byte[] b = Encoding.UTF8.GetBytes(v.Substring(1, v.Length - 2));
                        w.Write((ushort)b.Length);
                        w.Write(b);
                        break;
                    default: throw new FormatException("replies.txt: value " + t);
                }
            }
            reply.m_Body = body.ToArray();
            if (!r.m_dicReplies.ContainsKey(tokens[0])) r.m_dicReplies[tokens[0]] = new List<Reply>();
            r.m_dicReplies[tokens[0]].Add(reply);
        }
        return r;
    }

    static string StripComment(string line)
    {
        bool quoted = false;
        for (int i = 0; i < line.Length; i++)
        {
            if (line[i] == '"') quoted = !quoted;
            else if (line[i] == '#' && !quoted) return line.Substring(0, i);
        }
        return line;
    }

    static List<string> Tokens(string e)
    {
        List<string> tokens = new List<string>();
        StringBuilder cur = new StringBuilder();
        bool quoted = false;
        foreach (char c in e)
        {
            if (c == '"') quoted = !quoted;
            if (char.IsWhiteSpace(c) && !quoted)
            {
                if (cur.Length > 0) { tokens.Add(cur.ToString()); cur.Clear(); }
            }
            else cur.Append(c);
        }
        if (cur.Length > 0) tokens.Add(cur.ToString());
        return tokens;
    }
}

/// <summary>
/// One client connection: the stream is XOR-coded both ways with a running key (the client sends
/// with seed 201 and reads with seed 102; each key step takes the coded byte).
/// </summary>
public class Session
{
    TcpClient m_Client;
    Replies m_Replies;
    byte m_btRecvKey = 201;
    byte m_btSendKey = 102;

    public Session(TcpClient client, Replies replies)
    {
        m_Client = client;
        m_Replies = replies;
    }

    public void Run()
    {
        NetworkStream stream = m_Client.GetStream();
        List<byte> pending = new List<byte>();
        byte[] buf = new byte[4096];
        try
        {
            int n;
            while ((n = stream.Read(buf, 0, buf.Length)) > 0)
            {
                for (int i = 0; i < n; i++)
                {
                    byte c = buf[i];
                    pending.Add((byte)(c ^ m_btRecvKey));
                    m_btRecvKey ^= c;
                }
                while (pending.Count >= 12)
                {
                    int len = (int)BitConverter.ToUInt32(pending.ToArray(), 0);
                    if (len < 12 || pending.Count < len) break;
                    byte[] msg = pending.GetRange(0, len).ToArray();
                    pending.RemoveRange(0, len);
                    Answer(stream, msg);
                }
            }
        }
        catch (IOException) { }
        Console.WriteLine("tcp: client left");
        m_Client.Close();
    }

    void Answer(NetworkStream stream, byte[] msg)
    {
        ushort type = BitConverter.ToUInt16(msg, 6);
        string name = Enum.IsDefined(typeof(eServerPrivate), (int)type) ? ((eServerPrivate)type).ToString() : type.ToString();
        Console.WriteLine("tcp request " + name + " extra " + msg[5] + " body " + (msg.Length - 12) + " bytes");
        // A request whose first u32 (a u16 where the body is shorter, the u8 of a one-byte body) picks its reply (REQUEST@N
        // in replies.txt: the role selected, the pet asked for, the furnace attacked, the VIP gift's tier), then one whose
        // extra byte picks it (REQUEST:extra), before the request's own entry. REQUEST:extra@N: both pick it (a shop's
        // refresh: extra 1, the shop and its package), before all the others; REQUEST@N@M: the body's next u32 too (bytes
        // 4-7, zeros past the body's end: a shop's row, a paid draw), before REQUEST@N.
        string key = msg.Length >= 13 ? "@" + (msg.Length >= 16 ? BitConverter.ToUInt32(msg, 12) : msg.Length >= 14 ? BitConverter.ToUInt16(msg, 12) : msg[12]) : null;
        byte[] next = new byte[4];
        if (msg.Length > 16) Array.Copy(msg, 16, next, 0, Math.Min(4, msg.Length - 16));
        List<string> picks = new List<string>();
        if (key != null) picks.Add(name + ":" + msg[5] + key);
        if (key != null && msg.Length > 16) picks.Add(name + key + "@" + BitConverter.ToUInt32(next, 0));
        if (key != null) picks.Add(name + key);
        picks.Add(name + ":" + msg[5]);
        picks.Add(name);
        // Each of them with ?stage=15802 after it: a value kept for the role picks it (the stage entered last, where
        // the request does not name it; the roles made), before the same entry without it.
        List<Reply> replies = new List<Reply>();
        List<string> kept = Kept.Values();
        foreach (string pick in picks)
        {
            foreach (string value in kept)
            {
                if (replies.Count == 0) replies = m_Replies.For(pick + "?" + value);
            }
            if (replies.Count == 0) replies = m_Replies.For(pick);
        }
        foreach (Reply reply in replies)
        {
            byte[] plain = reply.ToBytes(msg);
            byte[] coded = new byte[plain.Length];
            for (int i = 0; i < plain.Length; i++)
            {
                coded[i] = (byte)(plain[i] ^ m_btSendKey);
                m_btSendKey ^= coded[i];
            }
            stream.Write(coded, 0, coded.Length);
            Console.WriteLine("tcp reply " + (eServerPrivate)reply.m_usType + " " + plain.Length + " bytes");
        }
    }
}
