// Does the host program's part: creates the plug-in, calls its action with the
// command line's name=value parameters and prints the model it drew.
using System;
using System.Collections.Generic;
using System.Linq;
using Calveren.Plugin;
using MainFormWithIterface;

namespace Example
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            // Numbers go to the numeric parameters, the rest (the colour) to the string ones
            var s = new Dictionary<string, string>();
            var d = new Dictionary<string, double>();
            foreach (string arg in args)
            {
                // Splits at the first '=' only, so a value may itself hold '='; each argument
                // needs one '='.
                string[] pair = arg.Split(new[] { '=' }, 2);
                // A repeated name keeps its last value.
                if (double.TryParse(pair[1], out double number))
                {
                    d[pair[0]] = number;
                }
                else
                {
                    s[pair[0]] = pair[1];
                }
            }

            IDrawMethod plugin = new DrawMethod_BBT_Z_BQ_R_0.DrawMethod_BBT_Z_BQ_R_0();
            var method = plugin.DrawMethod();
            Console.WriteLine("field " + string.Join(", ", method.fields));
            method.func(s, d, new List<ulong>());

            // Only top-level objects remain here: a union removed its parts from the model, so
            // they print nested under it.
            foreach (CadObject o in CCreateObject.Model.Values)
            {
                Print(o, "");
                Console.WriteLine($"  turned {o.Angle} about Z, moved {o.MoveFrom} -> {o.MoveTo}, colour {o.R},{o.G},{o.B}");
                Console.WriteLine("  xdata " + string.Join(" ", o.XData.Select(x => x.Key + "=" + x.Value)));
            }
        }

        // An object, its points and its parts
        private static void Print(CadObject o, string indent)
        {
            // Lofts and unions have no points; the empty array prints nothing where null would
            // throw.
            Console.WriteLine($"{indent}#{o.Id} {o.Kind} {string.Join(" ", o.Points ?? new Point[0])}");
            foreach (CadObject part in o.Parts)
            {
                Print(part, indent + "  ");
            }
        }
    }
}
