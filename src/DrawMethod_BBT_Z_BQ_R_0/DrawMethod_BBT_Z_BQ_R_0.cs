/*
 * Builds a stepped, sloped solid from numeric parameters and places it in the drawing. The action
 * returned by DrawMethod reads sizes and angles from the double dictionary. It computes four
 * rectangular profiles and lofts them in two pairs. It then unions the lofts into one solid,
 * deletes the profiles, rotates and moves the solid, attaches every input as extended data and
 * colours it. Nothing is drawn until the caller invokes the returned action.
 */
using System;
using System.Collections.Generic;
using Calveren.Plugin;
using MainFormWithIterface;
using System.Drawing;
using System.Web.UI.WebControls;

namespace DrawMethod_BBT_Z_BQ_R_0
{
    public class DrawMethod_BBT_Z_BQ_R_0 : IDrawMethod
    {
        /// <summary>
        /// Returns the field name array together with the action. d must hold BQL, BQH1, BQH2,
        /// BQW1, BQW2, BQW3, P, W, a, x, y, z and 北偏角, and s must hold color, or the indexers throw
        /// KeyNotFoundException. a must not be a multiple of 180°, since sin(a) is a divisor.
        /// </summary>
        public (string[] fields, Action<Dictionary<string, string>, Dictionary<string, double>, List<ulong>> func) DrawMethod()
        {
            return
                (
                    new string[]{
                    "BBT_Z_BQ_R_0"
                    },
                    new Action<Dictionary<string, string>, Dictionary<string, double>, List<ulong>>(
                        (s, d, tempIds) =>
                        {
                            //参数导入
                            
                            //BQ参数导入

                            //长
                            double BQL = d["BQL"];
                            //BQ高度1
                            double BQH1 = d["BQH1"];
                            //BQ高度2
                            double BQH2 = d["BQH2"];
                            //BQ宽度1
                            double BQW1 = d["BQW1"];
                            //BQ宽度2
                            double BQW2 = d["BQW2"];
                            //BQ宽度3
                            double BQW3 = d["BQW3"];
                            //坡
                            double P = Math.Tan(d["P"] * Math.PI / 180);
                            //过滤器外径
                            double W = d["W"];
                            //进出气管偏转角
                            double a = d["a"] * Math.PI / 180;

                            //BQ梯形板长度偏差值
                            double BQH3 = 5;
                            //BQ宽度总值
                            double BQWY = BQW1 + BQW2;
                            //BQ 高度总值
                            double BQHY = BQH1 + BQH2;
                            //高
                            double BQH = BQL / Math.Sin(a);
                            //起始高度
                            double BQT1 = BQH3 - (BQWY - W) / Math.Sin(a) * P;
                            //上部高度
                            double BQT2 = BQH3 - (BQWY - W) / Math.Sin(a) * P + BQW3 / Math.Sin(a) * P;
                            //斜坡高度
                            double BQT = BQH3 - (BQWY - W) / Math.Sin(a) * P + (BQWY - BQW1) / Math.Sin(a) * P;

                            //宽
                            double BQWL = BQWY * Math.Tan(Math.Abs(a - Math.PI / 2));
                            // These are Y offsets that skew the X distances BQWY, BQW3 and
                            // BQWY-BQW1 by tan(|a-90°|). With a = 90° all three are 0; with a =
                            // 60°, BQWL = BQWY * tan 30° ≈ 0.577 * BQWY.
                            double BQWL2 = BQW3 * Math.Tan(Math.Abs(a - Math.PI / 2));
                            // BQWYW is the Y shift of the profile at x = -BQW1 relative to the
                            // profile at x = -BQWY.
                            double BQWYW = (BQWY - BQW1) * Math.Tan(Math.Abs(a - Math.PI / 2));

                            //位置参数
                            double DX = d["x"];
                            double DY = d["y"];
                            double DZ = d["z"];
                            // This rotation angle is passed to ObjectTransform_Z as read, without
                            // the degree-to-radian conversion applied to P and a.
                            double bpj = d["北偏角"];

                            //点集
                            Calveren.Plugin.Point[] pt1 = new Calveren.Plugin.Point[]
                          {
                         new Calveren.Plugin.Point(-BQWY,-BQWL-BQH,BQT1-BQH3+BQHY),
                         new Calveren.Plugin.Point(-BQWY,-BQWL-BQH,BQT1-BQH3),
                         new Calveren.Plugin.Point(-BQWY,-BQWL,BQT1-BQH3),
                         new Calveren.Plugin.Point(-BQWY,-BQWL,BQT1-BQH3+BQHY),
                          };

                            // The second profile sits BQW3 further along X, shifted by BQWL2 in Y.
                            // Its base is raised by BQW3/sin(a)*P, which is how much BQT2-BQH3
                            // exceeds BQT1-BQH3. BQH3 cancels in every Z coordinate, and each
                            // profile spans BQH in Y.
                            Calveren.Plugin.Point[] pt1A = new Calveren.Plugin.Point[]
                           {
                         new Calveren.Plugin.Point(-BQWY+BQW3,-BQWL+BQWL2-BQH,BQT2-BQH3+BQHY),
                         new Calveren.Plugin.Point(-BQWY+BQW3,-BQWL+BQWL2-BQH,BQT2-BQH3),
                         new Calveren.Plugin.Point(-BQWY+BQW3,-BQWL+BQWL2,BQT2-BQH3),
                         new Calveren.Plugin.Point(-BQWY+BQW3,-BQWL+BQWL2,BQT2-BQH3+BQHY),
                           };

                            // This profile has the same X and Y as pt1A but is only BQH1 tall, so
                            // the second section is BQH2 lower than the first and the union forms
                            // a step at x = -BQWY+BQW3.
                            Calveren.Plugin.Point[] pt2 = new Calveren.Plugin.Point[]
                            {
                         new Calveren.Plugin.Point(-BQWY+BQW3,-BQWL+BQWL2-BQH,BQT2-BQH3+BQH1),
                         new Calveren.Plugin.Point(-BQWY+BQW3,-BQWL+BQWL2-BQH,BQT2-BQH3),
                         new Calveren.Plugin.Point(-BQWY+BQW3,-BQWL+BQWL2 ,BQT2-BQH3),
                         new Calveren.Plugin.Point(-BQWY+BQW3,-BQWL+BQWL2 ,BQT2-BQH3+BQH1),
                            };

                            // The last profile sits at x = -BQW1, that is BQWY-BQW1 further along
                            // X, and is raised by (BQWY-BQW1)/sin(a)*P so the lower section
                            // follows slope P. With P = 0° all four bases coincide.
                            Calveren.Plugin.Point[] pt3 = new Calveren.Plugin.Point[]
                         {
                         new Calveren.Plugin.Point(-BQW1,BQWYW-BQWL-BQH,BQT-BQH3+BQH1),
                         new Calveren.Plugin.Point(-BQW1,BQWYW-BQWL-BQH,BQT-BQH3),
                         new Calveren.Plugin.Point(-BQW1,BQWYW-BQWL,BQT-BQH3),
                         new Calveren.Plugin.Point(-BQW1,BQWYW-BQWL,BQT-BQH3+BQH1),
                         };

                            //对象创建
                            ulong bpt1 = Calveren.Plugin.CCreateObject.CreatePline(ref pt1[0], pt1.Length, true);
                            // Each array is passed through a reference to its first element
                            // together with its length.
                            ulong bpt1A = Calveren.Plugin.CCreateObject.CreatePline(ref pt1A[0], pt1A.Length, true);
                            ulong bpt2 = Calveren.Plugin.CCreateObject.CreatePline(ref pt2[0], pt2.Length, true);
                            ulong bpt3 = Calveren.Plugin.CCreateObject.CreatePline(ref pt3[0], pt3.Length, true);
                            // Pairs are lofted in array order: pt1 to pt1A builds the tall
                            // section, and pt2 to pt3 builds the lower one.
                            ulong[] Group1 = new ulong[] { bpt1, bpt1A };
                            ulong[] Group2 = new ulong[] { bpt2, bpt3 };
                            ulong BQ1 = Calveren.Plugin.CCreateObject.LoftSolid(ref Group1[0], Group1.Length);
                            ulong BQ2 = Calveren.Plugin.CCreateObject.LoftSolid(ref Group2[0], Group2.Length);
                            ulong[] BQ3 = new ulong[] { BQ1, BQ2 };
                            // BQZ, the union result, is the handle that every later step rotates,
                            // moves, tags and colours.
                            ulong BQZ = Calveren.Plugin.CCreateObject.BoolUnion(ref BQ3[0], BQ3.Length);
                            // The profile polylines are deleted only after both lofts have used
                            // them.
                            Calveren.Plugin.CCreateObject.ObjectDelete(bpt1);
                            Calveren.Plugin.CCreateObject.ObjectDelete(bpt1A);
                            Calveren.Plugin.CCreateObject.ObjectDelete(bpt2);
                            Calveren.Plugin.CCreateObject.ObjectDelete(bpt3);
                            // Rotation is applied before the move, while the solid is still at its
                            // computed coordinates.
                            Calveren.Plugin.CCreateObject.ObjectTransform_Z(BQZ, bpj);
                            // Moves the solid from default(Point) to the x, y, z parameters.
                            Calveren.Plugin.CCreateObject.ObjectMove(BQZ, default(Calveren.Plugin.Point), new Calveren.Plugin.Point(DX, DY, DZ));

                            //xdata区
                            foreach (KeyValuePair<string, string> kvp in s)
                            {
                                // Every string parameter, including color, is attached as extended
                                // data under its own key.
                                Calveren.Plugin.Tools.AddXData(BQZ, kvp.Key, kvp.Value);
                            }
                            foreach (KeyValuePair<string, double> kvp in d)
                            {
                                // Doubles are stored as text through ToString(), which formats
                                // with the current culture.
                                Calveren.Plugin.Tools.AddXData(BQZ, kvp.Key, kvp.Value.ToString());
                            }

                            //颜色添加
                            var c = (Color)(new WebColorConverter().ConvertFromString(s["color"]));
                            // color accepts whatever WebColorConverter parses, such as a named
                            // colour or #RRGGBB. Only the R, G and B channels are passed on, so
                            // alpha is dropped.
                            Calveren.Plugin.Tools.SetObjectColor(BQZ, c.R, c.G, c.B);
                            
                        }
                    ));
        }
    }
}
