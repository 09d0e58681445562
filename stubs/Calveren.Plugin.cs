// Stand-in for the Calveren CAD system's plug-in API (Calveren.Plugin): it renders nothing,
// it keeps the model a plug-in draws, each object with what made it, so that it can be read back.
using System.Collections.Generic;

namespace Calveren.Plugin
{
    public struct Point
    {
        public double X, Y, Z;

        public Point(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public override string ToString() => $"({X:0.###}, {Y:0.###}, {Z:0.###})";
    }

    // One object of the model
    public class CadObject
    {
        public ulong Id;
        public string Kind;
        // A polyline's points
        public Point[] Points;
        // A loft's sections, a union's solids
        public CadObject[] Parts;
        public double Angle;
        public Point MoveFrom, MoveTo;
        public Dictionary<string, string> XData = new Dictionary<string, string>();
        public int R, G, B;
    }

    public static class CCreateObject
    {
        // The objects in the model by id
        public static readonly Dictionary<ulong, CadObject> Model = new Dictionary<ulong, CadObject>();
        private static ulong lastId;

        private static ulong Add(string kind, Point[] points, CadObject[] parts)
        {
            var o = new CadObject { Id = ++lastId, Kind = kind, Points = points, Parts = parts ?? new CadObject[0] };
            Model.Add(o.Id, o);
            return o.Id;
        }

        // count values from the array that first starts
        private static unsafe T[] Read<T>(ref T first, int count) where T : unmanaged
        {
            var values = new T[count];
            fixed (T* p = &first)
            {
                for (int i = 0; i < count; i++)
                {
                    values[i] = p[i];
                }
            }
            return values;
        }

        private static CadObject[] Objects(ref ulong first, int count)
        {
            ulong[] ids = Read(ref first, count);
            var objects = new CadObject[count];
            for (int i = 0; i < count; i++)
            {
                objects[i] = Model[ids[i]];
            }
            return objects;
        }

        public static ulong CreatePline(ref Point first, int count, bool closed)
        {
            return Add(closed ? "closed polyline" : "polyline", Read(ref first, count), null);
        }

        public static ulong LoftSolid(ref ulong first, int count)
        {
            return Add("loft", null, Objects(ref first, count));
        }

        // The union replaces its parts in the model
        public static ulong BoolUnion(ref ulong first, int count)
        {
            CadObject[] parts = Objects(ref first, count);
            foreach (CadObject part in parts)
            {
                Model.Remove(part.Id);
            }
            return Add("union", null, parts);
        }

        public static void ObjectDelete(ulong id)
        {
            Model.Remove(id);
        }

        // A turn about Z
        public static void ObjectTransform_Z(ulong id, double angle)
        {
            Model[id].Angle = angle;
        }

        public static void ObjectMove(ulong id, Point from, Point to)
        {
            Model[id].MoveFrom = from;
            Model[id].MoveTo = to;
        }
    }

    public static class Tools
    {
        public static void AddXData(ulong id, string key, string value)
        {
            CCreateObject.Model[id].XData[key] = value;
        }

        public static void SetObjectColor(ulong id, int r, int g, int b)
        {
            CadObject o = CCreateObject.Model[id];
            o.R = r;
            o.G = g;
            o.B = b;
        }
    }
}
