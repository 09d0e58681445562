/*
 * Checks the drawing plug-in through its host interface against the model it leaves in
 * CCreateObject. Each test builds its inputs, calls the action returned by DrawMethod and reads
 * the objects back. The model is static and shared, so it is emptied before every test.
 */
using System;
using System.Collections.Generic;
using Calveren.Plugin;
using MainFormWithIterface;
using Xunit;

namespace Tests
{
    public class DrawMethodTests
    {
        private static readonly double R3 = Math.Sqrt(3);

        /// <summary>
        /// Instance fields are rebuilt for each test, so a test that removes a key leaves the other
        /// test's inputs whole.
        /// </summary>
        private readonly Dictionary<string, string> s = new Dictionary<string, string> { { "color", "#FF8000" } };
        private readonly Dictionary<string, double> d = new Dictionary<string, double>
        {
            { "BQL", 100 }, { "BQH1", 30 }, { "BQH2", 20 }, { "BQW1", 15 }, { "BQW2", 10 }, { "BQW3", 5 },
            { "P", 45 }, { "W", 20 }, { "a", 30 }, { "x", 1 }, { "y", 2 }, { "z", 3 }, { "北偏角", 40 },
        };

        // The plug-in as the host holds it
        private static IDrawMethod Plugin() => new DrawMethod_BBT_Z_BQ_R_0.DrawMethod_BBT_Z_BQ_R_0();

        /// <summary>
        /// xUnit makes a new instance for each test, so this clear runs before each one; without
        /// it, Assert.Single would also see objects left by an earlier test.
        /// </summary>
        public DrawMethodTests()
        {
            CCreateObject.Model.Clear();
        }

        // Corners at x, two lengths y0 - h and y0, two heights z0 and z1
        private static void AssertSection(CadObject section, double x, double y0, double h, double z0, double z1)
        {
            Assert.Equal("closed polyline", section.Kind);
            // Corner order each section must keep: at y0 - h top then bottom, then at y0 bottom
            // then top.
            var expected = new[] { new Point(x, y0 - h, z1), new Point(x, y0 - h, z0), new Point(x, y0, z0), new Point(x, y0, z1) };
            Assert.Equal(4, section.Points.Length);
            for (int i = 0; i < 4; i++)
            {
                // Nine decimal places absorb the rounding in the √3 products.
                Assert.Equal(expected[i].X, section.Points[i].X, 9);
                Assert.Equal(expected[i].Y, section.Points[i].Y, 9);
                Assert.Equal(expected[i].Z, section.Points[i].Z, 9);
            }
        }

        [Fact]
        public void DrawsTheUnionOfTwoLofts()
        {
            var method = Plugin().DrawMethod();
            Assert.Equal(new[] { "BBT_Z_BQ_R_0" }, method.fields);

            method.func(s, d, new List<ulong>());

            // By hand: tan(P) = 1, sin(a) = 1/2, tan(90 - a) = √3, length 200, heights -5, 5, 15
            CadObject union = Assert.Single(CCreateObject.Model.Values);
            Assert.Equal("union", union.Kind);
            Assert.Equal(2, union.Parts.Length);
            CadObject loft1 = union.Parts[0], loft2 = union.Parts[1];
            Assert.Equal("loft", loft1.Kind);
            Assert.Equal("loft", loft2.Kind);
            AssertSection(loft1.Parts[0], -25, -25 * R3, 200, -10, 40);
            AssertSection(loft1.Parts[1], -20, -20 * R3, 200, 0, 50);
            AssertSection(loft2.Parts[0], -20, -20 * R3, 200, 0, 30);
            AssertSection(loft2.Parts[1], -15, -15 * R3, 200, 10, 40);

            Assert.Equal(40, union.Angle);
            // The default Point is the origin, so the move goes from the origin to the x, y, z
            // inputs.
            Assert.Equal(default(Point), union.MoveFrom);
            Assert.Equal(new Point(1, 2, 3), union.MoveTo);
            // Thirteen numbers plus the colour.
            Assert.Equal(14, union.XData.Count);
            Assert.Equal("#FF8000", union.XData["color"]);
            foreach (KeyValuePair<string, double> kvp in d)
            {
                Assert.Equal(kvp.Value.ToString(), union.XData[kvp.Key]);
            }
            // The hex pairs FF, 80 and 00 give 255, 128 and 0.
            Assert.Equal(new[] { 255, 128, 0 }, new[] { union.R, union.G, union.B });
        }

        [Fact]
        public void MissingNumberThrowsBeforeDrawing()
        {
            d.Remove("北偏角");
            Assert.Throws<KeyNotFoundException>(() => Plugin().DrawMethod().func(s, d, new List<ulong>()));
            // The model is still empty, so the missing number is read before any object is
            // created.
            Assert.Empty(CCreateObject.Model);
        }
    }
}
