// Stand-in for PrinoroComp.exe, the external relay logic compiler that BrariVikCompiler starts
// (the real program cannot be had). Written from its caller in Fenlelio.BrariVik.Compiler (BrariVikCompiler,
// BrarivikExpressCompiler.CreateObjectReferenceMessages):
//   PrinoroComp.exe "<in1.rld>" "<in2.rld>" ... [-X] [-D] [-S] [-I] -F:"<out.rls>"
// reads each .rld with Fenlelio.RLD's parser, checks that every input pin is driven once,
// always writes <out>.log (one line per problem, in the form the caller parses) and, when
// there is no error, writes <out>.rls: one line per object in evaluation order with the
// signals it reads. Exit code 0 on success, 1 on logic errors, 2 on bad arguments.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Fenlelio.RLD;

static class PrinoroComp
{
    class Node { public string File; public RldObject Obj; public int[] Sources; public List<Node> Deps = new List<Node>(); }

    static int Main(string[] args)
    {
        string output = args.Where(a => a.StartsWith("-F:", StringComparison.OrdinalIgnoreCase)).Select(a => a.Substring(3).Trim('"')).LastOrDefault();
        string[] inputs = args.Where(a => !a.StartsWith("-")).ToArray();
        bool diagrams = args.Contains("-X"), noDates = args.Contains("-D"), noCrc = args.Contains("-S"), ids = args.Contains("-I");
        if (output == null || inputs.Length == 0)
        {
            Console.Error.WriteLine("usage: PrinoroComp \"in.rld\" ... [-X] [-D] [-S] [-I] -F:\"out.rls\"");
            return 2;
        }

        List<string> log = new List<string>();
        List<Node> nodes = new List<Node>();
        foreach (string input in inputs)
        {
            string file = Path.GetFileName(input);
            if (!File.Exists(input)) { log.Add(string.Format("ERROR : {0} : file not found", file)); continue; }
            RldFile rld = new RldFile(File.ReadAllText(input));
            foreach (RldObject o in rld.Objects)
            {
                if (o.ObjectType == eBrariVikObjectType.Label) continue;
                Node n = new Node { File = file, Obj = o, Sources = new int[Pins(o)] };
                for (int pin = 1; pin <= n.Sources.Length; pin++)
                {
                    RldConnection[] wires = rld.Connections.Where(c => c.PrimaryObjectNumber == o.ObjectNumber && c.ConnectionPointNumber == pin).ToArray();
                    string problem = wires.Length == 0 ? "is not connected" : wires.Length > 1 ? "is driven more than once"
                        : rld.Objects.Any(s => s.ObjectNumber == wires[0].SecondaryObjectNumber) ? null : "is driven by missing object " + wires[0].SecondaryObjectNumber;
                    if (problem != null)
                        log.Add(string.Format("ERROR : {0} : \"{1}\" {2}({3},{4}) : input {5} {6}", file, Name(o), ids ? o.ObjectNumber.ToString() : "", o.X, o.Y, pin, problem));
                    else
                        n.Sources[pin - 1] = wires[0].SecondaryObjectNumber;
                }
                nodes.Add(n);
            }
        }

        // A gate reads the objects wired to it in its own diagram; an input reads the output of the
        // same name (internal signals link diagrams).
        foreach (Node n in nodes)
        {
            n.Deps.AddRange(nodes.Where(s => s.File == n.File && n.Sources.Contains(s.Obj.ObjectNumber)));
            if (n.Obj.ObjectType == eBrariVikObjectType.Input)
                n.Deps.AddRange(nodes.Where(s => s.Obj.ObjectType == eBrariVikObjectType.Output && Name(s.Obj) == Name(n.Obj)));
        }

        bool errors = log.Any(l => l.StartsWith("ERROR"));
        File.WriteAllLines(Path.ChangeExtension(output, ".log"), log.ToArray());
        if (errors) return 1;

        StringBuilder body = new StringBuilder();
        foreach (Node n in Order(nodes))
        {
            string reads = string.Join(", ", n.Sources.Select(id => Name(nodes.First(s => s.File == n.File && s.Obj.ObjectNumber == id).Obj)).ToArray());
            body.AppendFormat("{0} {1}{2}{3}\r\n", n.Obj.ObjectType.ToString().ToUpper(), Name(n.Obj), reads == "" ? "" : " <- " + reads, Parameters(n.Obj));
        }
        StringBuilder rls = new StringBuilder("; PrinoroComp stand-in\r\n");
        if (!noDates) rls.AppendFormat("; Date={0:yyyy-MM-dd HH:mm:ss}\r\n", DateTime.Now);
        if (diagrams)
            foreach (string input in inputs)
                rls.AppendFormat("; Diagram={0}{1}\r\n", Path.GetFileName(input), noCrc ? "" : string.Format(" Size={0} CRC={1:X8}", new FileInfo(input).Length, Crc32(File.ReadAllBytes(input))));
        if (!noCrc) rls.AppendFormat("; Size={0} CRC={1:X8}\r\n", body.Length, Crc32(Encoding.ASCII.GetBytes(body.ToString())));
        File.WriteAllText(output, rls.Append(body).ToString());
        return 0;
    }

    static int Pins(RldObject o)
    {
        switch (o.ObjectType)
        {
            case eBrariVikObjectType.And:
            case eBrariVikObjectType.Or:
            case eBrariVikObjectType.Xor: return Math.Max(2, o.NumberOfInputs);   // NI is only written above 2
            case eBrariVikObjectType.Latch:
            case eBrariVikObjectType.Counter: return 2;
            case eBrariVikObjectType.Input: return 0;
            default: return 1;
        }
    }

    static string Name(RldObject o)
    {
        return o.BrariVikName != "" ? o.BrariVikName : o.ObjectType.ToString() + o.ObjectNumber;
    }

    static string Parameters(RldObject o)
    {
        switch (o.ObjectType)
        {
            case eBrariVikObjectType.PDTimer: return string.Format(" ; PU={0} DO={1}", o.TimerPickupTime, o.TimerDropoffTime);
            case eBrariVikObjectType.Counter: return string.Format(" ; CT={0} P={1}", o.CounterThreshold, o.CounterPersistent ? 1 : 0);
            case eBrariVikObjectType.Latch: return string.Format(" ; P={0}", o.LatchPersistent ? 1 : 0);
            default: return "";
        }
    }

    // Sources before the objects reading them; what a feedback loop leaves is taken in file order.
    static IEnumerable<Node> Order(List<Node> nodes)
    {
        List<Node> done = new List<Node>(), left = new List<Node>(nodes);
        while (left.Count > 0)
        {
            Node next = left.FirstOrDefault(n => n.Deps.All(d => done.Contains(d))) ?? left[0];
            left.Remove(next);
            done.Add(next);
        }
        return done;
    }

    static uint Crc32(byte[] data)
    {
        uint crc = 0xFFFFFFFF;
        foreach (byte b in data)
        {
            crc ^= b;
            for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
        }
        return ~crc;
    }
}
