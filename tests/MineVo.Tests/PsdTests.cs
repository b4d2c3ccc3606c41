/*
 * Writes small PSD files in memory with PsdWriter, saves them to a per-test temp directory and
 * reads them back two ways. One way is VelnoRexPSDHelper's string queries, which also return
 * remarks. The other is PsdFile's layer tree and decoded channel data. PsdWriter appends
 * big-endian fields to one MemoryStream through chained calls. Block writes a body into a separate
 * writer first so that it can prefix the body with its 4-byte length. Sample and SixteenBit each
 * build a whole file, from the header through the layer records to the channel data. The last test
 * checks that a cut file fails to open and clears the file opened before it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MineVo.DBUtility;
using VelnoRex.Drawing.PSD;
using Xunit;

namespace MineVo.Tests
{
    public class PsdTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID per test instance, so files written by different tests never collide.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "psdtests_" + Guid.NewGuid().ToString("N"));

        public PsdTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private string Save(string name, byte[] bytes)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllBytes(path, bytes);
            return path;
        }

        [Fact]
        public void ScorerReadsSetupAndLayersThroughTheHelper()
        {
            var psd = new VelnoRexPSDHelper();
            // The header writes rows (20) before columns (30), so width reads 30 and height 20.
            psd.Open(Save("samp1.psd", PsdWriter.Sample()));
            string remarks;

            Assert.Equal("30", psd.GetSetup("Width", out remarks));
            Assert.Equal("图片宽度", remarks);
            Assert.Equal("20", psd.GetSetup("height", out remarks));
            Assert.Equal("8", psd.GetSetup("depth", out remarks));
            Assert.Equal("RGB", psd.GetSetup("colormode", out remarks));
            // Resolution resource 1005 stores 300 and 150 as 16.16 fixed values, written as 300 <<
            // 16 and 150 << 16.
            Assert.Equal("150", psd.GetSetup("vres", out remarks));
            // The list is width, height, horizontal and vertical resolution.
            Assert.Equal("[30,20,300,150]", psd.GetSetup("resolution", out remarks));

            // bottom layer: Pascal name only
            Assert.Equal("True", psd.GetLayerValue("Back", "", "visible", out remarks));
            Assert.Equal("图层是否显示", remarks);
            // Back's rectangle is top 3, left 1, bottom 5, right 5, so width 5 - 1 = 4, height 5 -
            // 3 = 2, and location is left, top.
            Assert.Equal("Width:4,Height:2", psd.GetLayerValue("Back", "", "size", out remarks));
            Assert.Equal("{X=1,Y=3}", psd.GetLayerValue("Back", "rect", "location", out remarks));

            // layer inside a group, Unicode name, hidden, locked, drop shadow
            Assert.Equal("False", psd.GetLayerValue("阴影层", "", "visible", out remarks));
            // The record's opacity byte is 128, and flags 2 reads as hidden.
            Assert.Equal("128", psd.GetLayerValue("阴影层", "", "opacity", out remarks));
            // The blend key is written as "mul " with a trailing space and returned without it.
            Assert.Equal("mul", psd.GetLayerValue("阴影层", "", "blendmode", out remarks));
            // The lspf block's high bit, 0x80000000, reads as locked.
            Assert.Equal("True", psd.GetLayerValue("阴影层", "", "locked", out remarks));
            Assert.Equal("75", psd.GetLayerValue("阴影层", "shadow", "Opct", out remarks));
            Assert.Equal("投影(内阴影)-结构：不透明度", remarks);
            // The key is written as "Dstn" yet found as dstn, so the lookup ignores case here.
            Assert.Equal("5.5", psd.GetLayerValue("阴影层", "shadow", "dstn", out remarks));
            // The colour comes from the RGBC object's three doubles.
            Assert.Equal("(255,0,0)", psd.GetLayerValue("阴影层", "shadow", "Clr", out remarks));

            // text layer
            Assert.Equal("Hello (世界)", psd.GetLayerValue("标题", "text", "text", out remarks));
            Assert.Equal("文本内容", remarks);
            // The font name comes from the FontSet entry chosen by /Font 0.
            Assert.Equal("ArialMT", psd.GetLayerValue("标题", "text", "fontname", out remarks));
            Assert.Equal("24", psd.GetLayerValue("标题", "text", "fontsize", out remarks));
            // FauxBold true sets bold; no FauxItalic is written, which reads as False.
            Assert.Equal("True", psd.GetLayerValue("标题", "text", "fontbold", out remarks));
            Assert.Equal("False", psd.GetLayerValue("标题", "text", "fontitalic", out remarks));
            // The FillColor values are returned as written, not converted to RGB.
            Assert.Equal("[1,1,0,0]", psd.GetLayerValue("标题", "text", "fontcolor", out remarks));
            // leftindent comes from StartIndent 10.0, and spaceafter from SpaceAfter 6.5.
            Assert.Equal("10", psd.GetLayerValue("标题", "paragraphformat", "leftindent", out remarks));
            Assert.Equal("6.5", psd.GetLayerValue("标题", "paragraphformat", "spaceafter", out remarks));
            Assert.Equal("warpArc", psd.GetLayerValue("标题", "warp", "warpStyle", out remarks));
            // warpvalue matches the item written as warpValue.
            Assert.Equal("12.5", psd.GetLayerValue("标题", "warp", "warpvalue", out remarks));
            Assert.Equal("文字变形>>弯曲", remarks);

            // solid fill layer
            Assert.Equal("RGB(0,128,255)", psd.GetLayerValue("填充", "", "fillcolor", out remarks));

            // An unknown layer name gives an empty value and empty remarks.
            Assert.Equal("", psd.GetLayerValue("无此层", "", "visible", out remarks));
            Assert.Equal("", remarks);
        }

        [Fact]
        public void GroupsNestAndChannelRowsAreDecoded()
        {
            var file = new PsdFile();
            file.Load(Save("tree.psd", PsdWriter.Sample()));

            // Records are written bottom first: Back, the divider, the shadow layer, the group
            // header, the text layer and the fill. The tree lists them top first. The group header
            // (lsct 3 below, lsct 1 above) takes the records between itself and the divider, and
            // the divider itself appears nowhere.
            Assert.Equal(new[] { "填充", "标题", "组 1", "Back" }, file.LayerTree.Children.ConvertAll(l => l.Name).ToArray());
            Layer group = file.LayerTree.Children[2];
            Assert.Equal("阴影层", Assert.Single(group.Children).Name);
            Assert.Same(group, group.Children[0].Parent);

            Layer back = file.LayerTree.Children[3];
            // Back is 4 by 2 pixels, so each channel decodes to 8 bytes; channel 0 starts with the
            // run-length compression code and channel -1, the transparency channel, with the raw
            // code.
            Assert.Equal(new byte[] { 16, 16, 16, 16, 1, 2, 3, 4 }, back.SortedChannels[0].ImageData);
            // SortedChannels is keyed by channel id, so -1 is an index here, not an offset from
            // the end.
            Assert.Equal(new byte[] { 9, 9, 9, 9, 9, 9, 9, 9 }, back.SortedChannels[-1].ImageData);
        }

        [Fact]
        public void SixteenBitLayersAreReadFromLr16AfterAPaddedBlock()
        {
            var psd = new VelnoRexPSDHelper();
            psd.Open(Save("deep.psd", PsdWriter.SixteenBit()));
            string remarks;

            // The depth comes from the header's 16.
            Assert.Equal("16", psd.GetSetup("depth", out remarks));
            // The layer can only be found if the reader rounds Txt2's declared length up to 8 and
            // then reads the Lr16 block.
            Assert.Equal("False", psd.GetLayerValue("deep", "", "visible", out remarks));
        }

        [Fact]
        public void DamagedFileFailsToOpenAndDropsTheFileBefore()
        {
            var psd = new VelnoRexPSDHelper();
            byte[] good = PsdWriter.Sample();
            psd.Open(Save("good.psd", good));
            string remarks;
            Assert.Equal("True", psd.GetLayerValue("Back", "", "visible", out remarks));

            // The first half of a valid file, cut at an arbitrary point inside its sections.
            byte[] cut = new byte[good.Length / 2];
            Array.Copy(good, cut, cut.Length);
            // ThrowsAny accepts any IOException subtype, such as the end-of-stream error a short
            // read gives.
            Assert.ThrowsAny<IOException>(() => psd.Open(Save("cut.psd", cut)));

            // The good file opened before no longer answers, so a failed Open also drops earlier
            // state.
            Assert.Equal("", psd.GetLayerValue("Back", "", "visible", out remarks));
        }
    }

    /// <summary>
    /// Writes a small big-endian Photoshop file: 30x20 RGB, 8 bits, resolution 300/150 ppi, and
    /// (top first) a solid fill layer, a text layer, a group holding a hidden layer with a drop
    /// shadow, and a bottom layer with an RLE and a raw channel.
    /// </summary>
    internal class PsdWriter
    {
        /// <summary>
        /// Every helper appends to this stream and returns the writer, so calls chain.
        /// </summary>
        private readonly MemoryStream ms = new MemoryStream();

        /// <summary>
        /// High byte first and only the low 16 bits; I32 writes its high half first, so
        /// I32(0x80000000) gives 80 00 00 00.
        /// </summary>
        private PsdWriter I16(int v) { ms.WriteByte((byte)(v >> 8)); ms.WriteByte((byte)v); return this; }
        private PsdWriter I32(int v) { I16(v >> 16); return I16(v); }
        private PsdWriter U8(int v) { ms.WriteByte((byte)v); return this; }
        private PsdWriter Raw(byte[] b) { ms.Write(b, 0, b.Length); return this; }
        private PsdWriter Key(string k) { return Raw(Encoding.ASCII.GetBytes(k)); }
        /// <summary>
        /// A 4-byte count of UTF-16 code units followed by the UTF-16BE bytes, with no terminator.
        /// </summary>
        private PsdWriter Uni(string s) { I32(s.Length); return Raw(Encoding.BigEndianUnicode.GetBytes(s)); }
        /// <summary>
        /// A descriptor key: length 0 means exactly four characters follow, which is why keys such
        /// as "Clr " and "Scl " are padded to four; "masterFXSwitch" is written with length 14.
        /// </summary>
        private PsdWriter Id(string k) { I32(k.Length == 4 ? 0 : k.Length); return Key(k); }
        /// <summary>
        /// BitConverter gives host byte order; reversing yields big-endian on a little-endian host.
        /// </summary>
        private PsdWriter Dbl(double d) { var b = BitConverter.GetBytes(d); Array.Reverse(b); return Raw(b); }
        /// <summary>
        /// The body is written to its own writer so its byte count is known before the 4-byte
        /// length that precedes it; nested Blocks nest their lengths the same way.
        /// </summary>
        private PsdWriter Block(Action<PsdWriter> body)
        {
            var inner = new PsdWriter();
            body(inner);
            byte[] b = inner.ms.ToArray();
            return I32(b.Length).Raw(b);
        }

        // descriptor items
        private PsdWriter Bool(string k, bool v) { return Id(k).Key("bool").U8(v ? 1 : 0); }
        private PsdWriter Long(string k, int v) { return Id(k).Key("long").I32(v); }
        private PsdWriter Doub(string k, double v) { return Id(k).Key("doub").Dbl(v); }
        private PsdWriter UntF(string k, string unit, double v) { return Id(k).Key("UntF").Key(unit).Dbl(v); }
        private PsdWriter Enum(string k, string type, string v) { return Id(k).Key("enum").Id(type).Id(v); }
        private PsdWriter Text(string k, string v) { return Id(k).Key("TEXT").Uni(v); }
        /// <summary>
        /// An object item has an empty Unicode name, a class id and an item count, and the caller
        /// must follow it with exactly that many items; Rgb writes its three.
        /// </summary>
        private PsdWriter Obj(string k, string cls, int count) { return Id(k).Key("Objc").Uni("").Id(cls).I32(count); }
        private PsdWriter Rgb(string k, int r, int g, int b) { return Obj(k, "RGBC", 3).Doub("Rd  ", r).Doub("Grn ", g).Doub("Bl  ", b); }

        /// <summary>
        /// Additional layer information: the 8BIM signature, a four-character key and a
        /// length-prefixed body.
        /// </summary>
        private PsdWriter Tagged(string key, Action<PsdWriter> body) { Key("8BIM").Key(key); return Block(body); }

        /// <summary>
        /// A layer record holds the rectangle, the channel count with each channel's id and data
        /// length, the blend signature and key, opacity, clipping 0, flags and a filler byte, then
        /// one extra-data block. The channel data itself is written after all records.
        /// </summary>
        private PsdWriter Record(int top, int left, int bottom, int right, int[][] channels, string blend,
            int opacity, int flags, string name, Action<PsdWriter> blocks)
        {
            I32(top).I32(left).I32(bottom).I32(right).I16(channels.Length);
            foreach (int[] c in channels)
            {
                I16(c[0]).I32(c[1]);
            }
            Key("8BIM").Key(blend).U8(opacity).U8(0).U8(flags).U8(0);
            return Block(w =>
            {
                // Empty layer mask and blending ranges sections, each given only as length 0.
                w.I32(0).I32(0);
                byte[] n = Encoding.ASCII.GetBytes(name);
                w.U8(n.Length).Raw(n);
                // Pads the Pascal name so that its length byte plus its characters fill a multiple
                // of 4: "Back" takes 1 + 4 = 5 bytes plus 3 zeros, and "s" takes 2 bytes plus 2
                // zeros.
                for (int i = n.Length + 1; i % 4 != 0; i++)
                {
                    w.U8(0);
                }
                blocks?.Invoke(w);
            });
        }

        /// <summary>
        /// A parenthesised string starting with the FE FF byte-order mark and then UTF-16BE bytes.
        /// Any byte equal to '(', ')' or '\' gets a backslash, so the brackets in "Hello (世界)" are
        /// escaped at their low byte.
        /// </summary>
        private static byte[] EngineText(string s)
        {
            var b = new List<byte>(Encoding.ASCII.GetBytes("("));
            b.Add(0xFE);
            b.Add(0xFF);
            foreach (byte c in Encoding.BigEndianUnicode.GetBytes(s))
            {
                if (c == '(' || c == ')' || c == '\\')
                {
                    b.Add((byte)'\\');
                }
                b.Add(c);
            }
            b.Add((byte)')');
            return b.ToArray();
        }

        /// <summary>
        /// The engine text: the text under Editor, one paragraph run with the indents and spacing,
        /// one style run with size, faux bold, tracking and fill colour, and a FontSet whose entry
        /// 0 names the font.
        /// </summary>
        private static byte[] EngineData()
        {
            var w = new PsdWriter();
            w.Key("\n\n<<\n\t/EngineDict\n\t<<\n\t\t/Editor\n\t\t<<\n\t\t\t/Text ").Raw(EngineText("Hello (世界)\r"))
             .Key("\n\t\t>>\n\t\t/ParagraphRun << /RunArray [ << /ParagraphSheet << /Properties << /FirstLineIndent 0.0"
                + " /StartIndent 10.0 /EndIndent 0.0 /SpaceBefore 0.0 /SpaceAfter 6.5 >> >> >> ] >>"
                + "\n\t\t/StyleRun << /RunArray [ << /StyleSheet << /StyleSheetData << /Font 0 /FontSize 24.0 /FauxBold true"
                + " /Tracking 50 /FillColor << /Type 1 /Values [ 1.0 1.0 0.0 0.0 ] >> >> >> >> ] >>\n\t>>"
                + "\n\t/ResourceDict << /FontSet [ << /Name ").Raw(EngineText("ArialMT")).Key(" /Script 0 >> ] >>\n>>");
            return w.ms.ToArray();
        }

        /// <summary>
        /// 16 bits per channel: no layer info of its own, then a global block of 6 bytes that
        /// Photoshop pads to 8, then the hidden layer "deep" in an 'Lr16' block.
        /// </summary>
        public static byte[] SixteenBit()
        {
            var w = new PsdWriter();
            // Signature, version 1, 6 reserved bytes, 3 channels, height 1, width 1, depth 16 and
            // colour mode 3.
            w.Key("8BPS").I16(1).Raw(new byte[6]).I16(3).I32(1).I32(1).I16(16).I16(3);
            // Empty colour mode data and image resources sections.
            w.I32(0).I32(0);
            w.Block(lm =>
            {
                // Layer info and global mask both have length 0, so the only layer is the one in
                // the Lr16 block.
                lm.I32(0).I32(0);
                // The declared length is 6 but 8 bytes follow, so a reader that does not round up
                // to a multiple of 4 lands 2 bytes short of the next signature.
                lm.Key("8BIM").Key("Txt2").I32(6).Raw(new byte[8]);
                lm.Tagged("Lr16", li =>
                {
                    li.I16(1);
                    // One channel of 4 bytes and flags 2, which makes the layer hidden.
                    li.Record(0, 0, 1, 1, new[] { new[] { 0, 4 } }, "norm", 255, 2, "deep", null);
                    // The channel's 4 bytes: compression 0, then one 16-bit sample for the single
                    // pixel.
                    li.I16(0).I16(0x1234);
                });
            });
            return w.ms.ToArray();
        }

        public static byte[] Sample()
        {
            var w = new PsdWriter();
            // 3 channels, 20 rows, 30 columns, depth 8 and colour mode 3.
            w.Key("8BPS").I16(1).Raw(new byte[6]).I16(3).I32(20).I32(30).I16(8).I16(3);
            w.I32(0);
            // One image resource with id 1005 and an empty name (the I16(0)), whose body holds
            // each resolution as a fixed value followed by two unit fields.
            w.Block(r => r.Key("8BIM").I16(1005).I16(0).Block(d => d.I32(300 << 16).I16(1).I16(1).I32(150 << 16).I16(1).I16(1)));

            // Back's channel 0 and channel -1 data; the record declares their lengths from these
            // arrays, so the two must stay in step.
            byte[] rle = { 0, 1, 0, 2, 0, 5, 0xFD, 16, 3, 1, 2, 3, 4 };
            byte[] raw = { 0, 0, 9, 9, 9, 9, 9, 9, 9, 9 };
            byte[] engine = EngineData();
            // The layer and mask section: the length-prefixed layer info, then a zero global mask
            // length.
            w.Block(lm =>
            {
                lm.Block(li =>
                {
                    // Six records follow, written from the bottom layer up.
                    li.I16(6);
                    li.Record(3, 1, 5, 5, new[] { new[] { 0, rle.Length }, new[] { -1, raw.Length } }, "norm", 255, 0, "Back", null);
                    // The "</Layer group>" divider with lsct 3 closes the group that the record
                    // with lsct 1 opens above it.
                    li.Record(0, 0, 0, 0, new int[0][], "norm", 255, 0, "</Layer group>", b => b
                        .Tagged("lsct", d => d.I32(3)));
                    // Blend mul at opacity 128 with flags 2. The Unicode name in luni is the one
                    // queried, not "s". The lfx2 block writes effects version 0 and descriptor
                    // version 16, then three items: the master switch, the scale and the
                    // drop-shadow object with its six items.
                    li.Record(0, 0, 0, 0, new int[0][], "mul ", 128, 2, "s", b => b
                        .Tagged("luni", d => d.Uni("阴影层"))
                        .Tagged("lspf", d => d.I32(unchecked((int)0x80000000)))
                        .Tagged("lfx2", d => d.I32(0).I32(16).Uni("").Id("null").I32(3)
                            .Bool("masterFXSwitch", true)
                            .UntF("Scl ", "#Prc", 100)
                            .Obj("DrSh", "DrSh", 6).Bool("enab", true).Bool("present", true).Rgb("Clr ", 255, 0, 0)
                                .UntF("Opct", "#Prc", 75).UntF("Dstn", "#Pxl", 5.5).Enum("Md  ", "BlnM", "Mltp")));
                    li.Record(0, 0, 0, 0, new int[0][], "norm", 255, 0, "g", b => b
                        .Tagged("luni", d => d.Uni("组 1"))
                        .Tagged("lsct", d => d.I32(1)));
                    // The TySh block writes version 1, six transform doubles, text version 50 and
                    // descriptor version 16, then the TxLr descriptor with seven items. The
                    // EngineData is stored as raw tdta bytes. The warp follows with version 1,
                    // descriptor version 16 and five items, and 32 zero bytes end the block.
                    li.Record(0, 0, 10, 40, new int[0][], "norm", 255, 0, "t", b => b
                        .Tagged("luni", d => d.Uni("标题"))
                        .Tagged("TySh", d => d.I16(1).Dbl(1).Dbl(0).Dbl(0).Dbl(1).Dbl(0).Dbl(0).I16(50).I32(16)
                            .Uni("").Id("TxLr").I32(7)
                            .Text("Txt ", "Hello (世界)")
                            .Enum("textGridding", "textGridding", "None")
                            .Enum("Ornt", "Ornt", "Hrzn")
                            .Enum("AntA", "Annt", "antiAliasSharp")
                            .Obj("bounds", "bounds", 2).UntF("Left", "#Pnt", 0).UntF("Top ", "#Pnt", -20)
                            .Long("TextIndex", 0)
                            .Id("EngineData").Key("tdta").I32(engine.Length).Raw(engine)
                            .I16(1).I32(16).Uni("").Id("warp").I32(5)
                            .Enum("warpStyle", "warpStyle", "warpArc")
                            .Doub("warpValue", 12.5)
                            .Doub("warpPerspective", 0)
                            .Doub("warpPerspectiveOther", 0)
                            .Enum("warpRotate", "Ornt", "Hrzn")
                            .Raw(new byte[32])));
                    // SoCo writes descriptor version 16 and then a descriptor with one item, the
                    // RGBC colour.
                    li.Record(0, 0, 20, 30, new int[0][], "norm", 255, 0, "f", b => b
                        .Tagged("luni", d => d.Uni("填充"))
                        .Tagged("SoCo", d => d.I32(16).Uni("").Id("null").I32(1).Rgb("Clr ", 0, 128, 255)));
                    // Channel data follows all the records, in record and channel order; only Back
                    // has channels.
                    li.Raw(rle).Raw(raw);
                });
                // Global layer mask info of length 0.
                lm.I32(0);
            });
            return w.ms.ToArray();
        }
    }
}
