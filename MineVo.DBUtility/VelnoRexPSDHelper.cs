/*
 * Wraps one PsdFile that Open loads, then answers string queries about it. GetSetup reads
 * whole-document values. GetLayerValue finds a layer by name through the recursive FindLayer and
 * reads one property of that layer or of one of its layer effects. Each query returns the value as
 * text and passes a short human-readable label back through the remarks out parameter; both stay
 * empty when a key is not recognised. Effect properties are found by reflection over the effect's
 * type, and ObjKeywords turns the library's small value wrappers into text. Open has to run before
 * any query, because every query reads the shared psd field.
 */
using System;
using VelnoRex.Drawing.PSD;

namespace MineVo.DBUtility
{
    /// <summary>
    /// VelnoRexPSD助手类
    /// </summary>
    public class VelnoRexPSDHelper
    {
        /// <summary>
        /// PSD文件
        /// </summary>
        private PsdFile psd = new PsdFile();

        /// <summary>
        /// 构造
        /// </summary>
        public VelnoRexPSDHelper()
        {
        }

        /// <summary>
        /// 打开指定文件名的PSD
        /// </summary>
        /// <param name="fileName"></param>
        public void Open(string fileName) 
        {
            // Loads into the single PsdFile created with the helper, and every later query reads
            // this one document. There is no try here, so any exception thrown by Load reaches the
            // caller.
            psd.Load(fileName);
        }

        /// <summary>
        /// 根据名字，查找PSD下的图层
        /// </summary>
        /// <param name="layer">开始层</param>
        /// <param name="name">图层名称</param>
        /// <returns>找到的图层</returns>
        private Layer FindLayer(Layer layer, string name)
        {
            // Runs a depth-first, pre-order search: the node itself is tested before its children,
            // and the children are visited in their listed order, so when names repeat the first
            // one met wins. A null start node yields null.
            if (layer == null)
            {
                return null;
            }

            // The name test is ordinal and case-sensitive. The public methods, by contrast, lower
            // their effect and property keys before comparing them.
            if (layer.Name == name)
            {
                return layer;
            }
            // laR carries a child's result out of the loop; a layer with no children leaves it
            // null.
            Layer laR = null;
            // Example: root A has children B (which holds C) and D. Searching for C visits A, B, C
            // and then stops, never reaching D.
            foreach (Layer layerC in layer.Children)
            {
                laR = FindLayer(layerC, name);
                if (laR != null)
                {
                    // Breaking at the first non-null hit keeps a later sibling's null result from
                    // overwriting the match.
                    break;
                }
            }
            // Null here means that neither this layer nor any descendant carries the name.
            return laR;
        }

        /// <summary>
        /// 获取安装值
        /// </summary>
        /// <param name="propertyname">属性名</param>
        /// <returns>属性的返回值</returns>
        public string GetSetup(string propertyname,out string remarks)
        {
            // Both outputs start empty and stay so for an unrecognised key, so an unsupported name
            // gives an empty value and label rather than an exception.
            string result = string.Empty;
            string resultInfo = string.Empty;
            // The key is lowered before matching, so "Width" and "WIDTH" both reach the width
            // case; a null key throws from ToLower before anything is read.
            switch (propertyname.ToLower())
            {
                case "resolution":
                    {
                        // Scans the image resources in order and takes the first whose ID is 1005.
                        // If none has that ID, result stays empty, but the label is still set.
                        foreach (ImageResource ii in psd.ImageResources)
                        {
                            if (ii.ID == 1005)
                            {
                                // Example: an 800 by 600 document gives "[800,600," followed by
                                // the resource's own ToString text and a closing "]".
                                result = "[" + psd.Columns.ToString() + "," + psd.Rows.ToString() + "," + ii.ToString() + "]";
                                break;
                            }
                        }
                        resultInfo = "分辨率大小";
                    }
                    break;
                case "width":
                    {
                        // Columns and Rows supply the width and height keys, matching the labels
                        // these two cases set.
                        result = psd.Columns.ToString();
                        resultInfo = "图片宽度";
                    }
                    break;
                case "height":
                    {
                        result = psd.Rows.ToString();
                        resultInfo = "图片高度";
                    }
                    break;
                case "depth":
                    {
                        result = psd.Depth.ToString();
                        resultInfo = "色深";
                    }
                    break;
                case "colormode":
                    {
                        result = psd.ColorMode.ToString();
                        resultInfo = "颜色模式";
                    }
                    break;
                case "vres":
                    {
                        // Unlike the resolution key, which formats the raw image resource, this
                        // reads the VRes member of psd.Resolution.
                        result = psd.Resolution.VRes.ToString();
                        resultInfo = "分辨率";
                    }
                    break;
                // Unrecognised keys end here with both outputs still empty.
                default:
                    {
                    }
                    break;
            }
            // The label is assigned to the out parameter in one place, after the switch, so value
            // and label always come from the same case.
            remarks = resultInfo;
            return result;
        }

        /// <summary>
        /// 获取某图层的属性值
        /// </summary>
        /// <param name="layername">图层名(eg：红色灯片)</param>
        /// <param name="effectname">属性名(eg：type/effect)</param>
        /// <param name="propertyname">属性名(eg：text/color)</param>
        /// <returns>属性值和说明</returns>
        public string GetLayerValue(string layername, string effectname, string propertyname,out string remarks)
        {
            // Effect and property keys are compared after lowering, while layer names are compared
            // exactly. Any key that is not found leaves an empty value and label.
            string result = string.Empty;
            string resultInfo = string.Empty;

            // The search starts at the root of LayerTree, so the first layer in pre-order with
            // this name is used, whatever its depth.
            Layer layer = FindLayer(psd.LayerTree, layername);
            // An unknown layer name skips all the reading below, leaving result and label empty.
            if (layer != null)
            {
                // Every read below sits inside this try. Because the catch at its end is empty, an
                // exception in any case stops the lookup and returns whatever result and label
                // were set before it, trimmed.
                try
                {
                    // The effect key chooses the data source: an effect object, the layer
                    // rectangle, text data, mask data, or, by default, the layer's own properties.
                    switch (effectname.ToLower())
                    {
                        case "bevelemboss":
                            {
                                // Each effect case follows the same pattern. It lists the public
                                // properties of the effect's type, picks the one whose lowered
                                // name equals the lowered key, and reads it from the matching
                                // effect object on layer.EffectExData. The loop has no break, so
                                // it scans every property.
                                var ps = typeof(Layer.EffectEx.BevelEmbossEx).GetProperties();
                                for (int i = 0; i < ps.Length; i++)
                                {
                                    System.Reflection.PropertyInfo pi = ps[i];
                                    if (pi.Name.ToLower() == propertyname.ToLower())
                                    {
                                        // These five names hold a System.Drawing.Color and are
                                        // formatted directly. For example, R=255, G=128, B=0 gives
                                        // "RGB(255,128,0)". This path sets no label.
                                        if (propertyname.ToLower() == "color" || propertyname.ToLower() == "highlightcolor" || propertyname.ToLower() == "naturalhighlightcolor" || propertyname.ToLower() == "shadowcolor" || propertyname.ToLower() == "naturalshadowcolor")
                                        {
                                            // Reads the value by reflection from
                                            // BevelEmbossExEffect and unboxes it to Color.
                                            var o = (System.Drawing.Color)pi.GetValue(layer.EffectExData.BevelEmbossExEffect);
                                            result = "RGB(" + o.R + "," + o.G + "," + o.B + ")";
                                        }
                                        else if (layer.EffectExData != null)
                                        {
                                            // Other properties go through ObjKeywords, and their
                                            // label comes from the effect's NoteDict, looked up by
                                            // the property's declared name rather than by the
                                            // caller's spelling.
                                            result = ObjKeywords(pi, layer.EffectExData.BevelEmbossExEffect);
                                            resultInfo = layer.EffectExData.BevelEmbossExEffect.NoteDict[pi.Name];
                                        }
                                    }
                                }
                            }
                            break;
                        case "stroke":
                            {
                                // Stroke and the effect cases after it give special handling only
                                // to a property named color; every other name goes through
                                // ObjKeywords and NoteDict as above.
                                var ps = typeof(Layer.EffectEx.StrokeEx).GetProperties();
                                for (int i = 0; i < ps.Length; i++)
                                {
                                    System.Reflection.PropertyInfo pi = ps[i];
                                    if (pi.Name.ToLower() == propertyname.ToLower())
                                    {
                                        // Comparing the lowered key with "color" hits the same
                                        // property the loop matched, because both sides were
                                        // lowered the same way.
                                        if (propertyname.ToLower() == "color")
                                        {
                                            var o = (System.Drawing.Color)pi.GetValue(layer.EffectExData.StrokeExEffect);
                                            result = "RGB(" + o.R + "," + o.G + "," + o.B + ")";
                                        }
                                        else
                                        {
                                            result = ObjKeywords(pi, layer.EffectExData.StrokeExEffect);
                                            resultInfo = layer.EffectExData.StrokeExEffect.NoteDict[pi.Name];
                                        }
                                    }
                                }
                            }
                            break;
                        case "innershadow":
                            {
                                // Inner shadow and the shadow case share the ShadowEx type, so the
                                // same property keys work for both; only the effect object read
                                // from EffectExData differs.
                                var ps = typeof(Layer.EffectEx.ShadowEx).GetProperties();
                                for (int i = 0; i < ps.Length; i++)
                                {
                                    System.Reflection.PropertyInfo pi = ps[i];
                                    if (pi.Name.ToLower() == propertyname.ToLower())
                                    {
                                        if (propertyname.ToLower() == "color")
                                        {
                                            var o = (System.Drawing.Color)pi.GetValue(layer.EffectExData.InnerShadowExEffect);
                                            result = "RGB(" + o.R + "," + o.G + "," + o.B + ")";
                                        }
                                        else
                                        {
                                            result = ObjKeywords(pi, layer.EffectExData.InnerShadowExEffect);
                                            resultInfo = layer.EffectExData.InnerShadowExEffect.NoteDict[pi.Name];
                                        }
                                    }
                                }
                            }
                            break;
                        case "innerglow":
                            {
                                // GlowEx serves both glow cases: this one reads InnerGlowExEffect,
                                // and the outerglow case reads OuterGlowExEffect.
                                var ps = typeof(Layer.EffectEx.GlowEx).GetProperties();
                                for (int i = 0; i < ps.Length; i++)
                                {
                                    System.Reflection.PropertyInfo pi = ps[i];
                                    if (pi.Name.ToLower() == propertyname.ToLower())
                                    {
                                        if (propertyname.ToLower() == "color")
                                        {
                                            var o = (System.Drawing.Color)pi.GetValue(layer.EffectExData.InnerGlowExEffect);
                                            result = "RGB(" + o.R + "," + o.G + "," + o.B + ")";
                                        }
                                        else
                                        {
                                            result = ObjKeywords(pi, layer.EffectExData.InnerGlowExEffect);
                                            resultInfo = layer.EffectExData.InnerGlowExEffect.NoteDict[pi.Name];
                                        }
                                    }
                                }
                            }
                            break;
                        case "gloss":
                            {
                                var ps = typeof(Layer.EffectEx.GlossEx).GetProperties();
                                for (int i = 0; i < ps.Length; i++)
                                {
                                    System.Reflection.PropertyInfo pi = ps[i];
                                    if (pi.Name.ToLower() == propertyname.ToLower())
                                    {
                                        if (propertyname.ToLower() == "color")
                                        {
                                            var o = (System.Drawing.Color)pi.GetValue(layer.EffectExData.GlossExEffect);
                                            result = "RGB(" + o.R + "," + o.G + "," + o.B + ")";
                                        }
                                        else
                                        {
                                            result = ObjKeywords(pi, layer.EffectExData.GlossExEffect);
                                            resultInfo = layer.EffectExData.GlossExEffect.NoteDict[pi.Name];
                                        }
                                    }
                                }
                            }
                            break;
                        case "coloroverlay":
                            {
                                var ps = typeof(Layer.EffectEx.ColorOverlayEx).GetProperties();
                                for (int i = 0; i < ps.Length; i++)
                                {
                                    System.Reflection.PropertyInfo pi = ps[i];
                                    if (pi.Name.ToLower() == propertyname.ToLower())
                                    {
                                        if (propertyname.ToLower() == "color")
                                        {
                                            var o = (System.Drawing.Color)pi.GetValue(layer.EffectExData.ColorOverlayExEffect);
                                            result = "RGB(" + o.R + "," + o.G + "," + o.B + ")";
                                        }
                                        else
                                        {
                                            result = ObjKeywords(pi, layer.EffectExData.ColorOverlayExEffect);
                                            resultInfo = layer.EffectExData.ColorOverlayExEffect.NoteDict[pi.Name];
                                        }
                                    }
                                }
                            }
                            break;
                        case "gradoverlay":
                            {
                                var ps = typeof(Layer.EffectEx.GradOverlayEx).GetProperties();
                                for (int i = 0; i < ps.Length; i++)
                                {
                                    System.Reflection.PropertyInfo pi = ps[i];
                                    if (pi.Name.ToLower() == propertyname.ToLower())
                                    {
                                        if (propertyname.ToLower() == "color")
                                        {
                                            var o = (System.Drawing.Color)pi.GetValue(layer.EffectExData.GradOverlayExEffect);
                                            result = "RGB(" + o.R + "," + o.G + "," + o.B + ")";
                                        }
                                        else
                                        {
                                            result = ObjKeywords(pi, layer.EffectExData.GradOverlayExEffect);
                                            resultInfo = layer.EffectExData.GradOverlayExEffect.NoteDict[pi.Name];
                                        }
                                    }
                                }
                            }
                            break;
                        case "patternoverlay":
                            {
                                var ps = typeof(Layer.EffectEx.PatternOverlayEx).GetProperties();
                                for (int i = 0; i < ps.Length; i++)
                                {
                                    System.Reflection.PropertyInfo pi = ps[i];
                                    if (pi.Name.ToLower() == propertyname.ToLower())
                                    {
                                        if (propertyname.ToLower() == "color")
                                        {
                                            var o = (System.Drawing.Color)pi.GetValue(layer.EffectExData.PatternOverlayExEffect);
                                            result = "RGB(" + o.R + "," + o.G + "," + o.B + ")";
                                        }
                                        else
                                        {
                                            result = ObjKeywords(pi, layer.EffectExData.PatternOverlayExEffect);
                                            resultInfo = layer.EffectExData.PatternOverlayExEffect.NoteDict[pi.Name];
                                        }
                                    }
                                }
                            }
                            break;
                        case "outerglow":
                            {
                                // Uses the same GlowEx property list as innerglow but reads from
                                // the outer glow effect object.
                                var ps = typeof(Layer.EffectEx.GlowEx).GetProperties();
                                for (int i = 0; i < ps.Length; i++)
                                {
                                    System.Reflection.PropertyInfo pi = ps[i];
                                    if (pi.Name.ToLower() == propertyname.ToLower())
                                    {
                                        if (propertyname.ToLower() == "color")
                                        {
                                            var o = (System.Drawing.Color)pi.GetValue(layer.EffectExData.OuterGlowExEffect);
                                            result = "RGB(" + o.R + "," + o.G + "," + o.B + ")";
                                        }
                                        else
                                        {
                                            result = ObjKeywords(pi, layer.EffectExData.OuterGlowExEffect);
                                            resultInfo = layer.EffectExData.OuterGlowExEffect.NoteDict[pi.Name];
                                        }
                                    }
                                }
                            }
                            break;
                        case "shadow":
                            {
                                var ps = typeof(Layer.EffectEx.ShadowEx).GetProperties();
                                for (int i = 0; i < ps.Length; i++)
                                {
                                    System.Reflection.PropertyInfo pi = ps[i];
                                    if (pi.Name.ToLower() == propertyname.ToLower())
                                    {
                                        if (propertyname.ToLower() == "color")
                                        {
                                            var o = (System.Drawing.Color)pi.GetValue(layer.EffectExData.ShadowExEffect);
                                            result = "RGB(" + o.R + "," + o.G + "," + o.B + ")";
                                        }
                                        else
                                        {
                                            result = ObjKeywords(pi, layer.EffectExData.ShadowExEffect);
                                            resultInfo = layer.EffectExData.ShadowExEffect.NoteDict[pi.Name];
                                        }
                                    }
                                }
                            }
                            break;
                        case "rect":
                            // The rect key reads geometry from layer.Rect rather than from effect
                            // data. Point.ToString gives text such as "{X=10,Y=20}".
                            switch (propertyname.ToLower())
                            {
                                case "location":
                                    {
                                        System.Drawing.Rectangle rect = layer.Rect;
                                        System.Drawing.Point location = rect.Location;
                                        result = location.ToString();
                                        resultInfo = "图层位置";
                                    }
                                    break;
                                case "size":
                                    {
                                        System.Drawing.Rectangle rect = layer.Rect;
                                        System.Drawing.Size size = rect.Size;
                                        // Size.ToString gives "{Width=100, Height=50}". The
                                        // default case's size key builds "Width:100,Height:50"
                                        // instead.
                                        result = size.ToString();
                                        resultInfo = "图层大小";
                                    }
                                    break;
                                default:
                                    // Any other rect property leaves result and label empty.
                                    break;
                            }
                            break;
                        case "warp":
                            {
                                // The warp key reflects over the TextLayer type and reads from
                                // layer.TextLayerData, converting through ObjKeywords and
                                // labelling through that object's NoteDict.
                                var ps = typeof(Layer.TextLayer).GetProperties();
                                for (int i = 0; i < ps.Length; i++)
                                {
                                    System.Reflection.PropertyInfo pi = ps[i];
                                    if (pi.Name.ToLower() == propertyname.ToLower())
                                    {
                                        result = ObjKeywords(pi, layer.TextLayerData);
                                        resultInfo = layer.TextLayerData.NoteDict[pi.Name];
                                    }
                                }
                            }
                            break;
                        case "text":
                            // A layer with no text data yields an empty result here instead of
                            // reaching textStyle.
                            if (layer.TextLayerData != null)
                            {
                                switch (propertyname.ToLower())
                                {
                                    case "fontname":
                                        // Most text keys copy a textStyle member straight into
                                        // result; sawtooth and spacing call ToString on AntA and
                                        // Tracking instead.
                                        result = layer.TextLayerData.textStyle.FontName;
                                        resultInfo = "文本字体名称";
                                        break;
                                    case "fontsize":
                                        result = layer.TextLayerData.textStyle.FontSize;
                                        resultInfo = "文本字体大小";
                                        break;
                                    case "fontbold":
                                        result = layer.TextLayerData.textStyle.FontBold;
                                        resultInfo = "文本字体仿粗体";
                                        break;
                                    case "sawtooth":
                                        result = layer.TextLayerData.AntA.ToString();
                                        resultInfo = "消除锯齿的方法";
                                        break;
                                    case "fontcolor":
                                        result = layer.TextLayerData.textStyle.FontColor;
                                        resultInfo = "文本字体颜色";
                                        break;
                                    case "underline":
                                        result = layer.TextLayerData.textStyle.Underline;
                                        resultInfo = "文本下划线";
                                        break;
                                    case "text":
                                        result = layer.TextLayerData.textStyle.Text;
                                        resultInfo = "文本内容";
                                        break;
                                    case "fontitalic":
                                        result = layer.TextLayerData.textStyle.FontItalic;
                                        resultInfo = "文本字体仿斜体";
                                        break;
                                    case "spacing":
                                        result = layer.TextLayerData.textStyle.Tracking.ToString();
                                        resultInfo = "文本字间距";
                                        break;
                                    default:
                                        break;
                                }
                            }
                            else
                            {
                                result = "";
                            }
                            break;
                        case "paragraphformat":
                            {
                                // The paragraph keys read the indent and spacing members of the
                                // same textStyle that the text case uses.
                                switch (propertyname.ToLower())
                                {
                                    case "leftindent":
                                        result = layer.TextLayerData.textStyle.LeftIndent;
                                        resultInfo = "段落左缩进";
                                        break;
                                    case "rightindent":
                                        result = layer.TextLayerData.textStyle.RightIndent;
                                        resultInfo = "段落右缩进";
                                        break;
                                    case "firstlineindent":
                                        result = layer.TextLayerData.textStyle.FirstLineIndent;
                                        resultInfo = "段落首行缩进";
                                        break;
                                    case "spacebefore":
                                        result = layer.TextLayerData.textStyle.SpaceBefore;
                                        resultInfo = "段前空格";
                                        break;
                                    case "spaceafter":
                                        result = layer.TextLayerData.textStyle.SpaceAfter;
                                        resultInfo = "段后空格";
                                        break;
                                    default:
                                        break;
                                }
                            }
                            break;
                        case "mask":
                            // Clipping is read from the layer itself, while disabled is read from
                            // layer.MaskData.
                            switch (propertyname.ToLower())
                            {
                                case "clipping":
                                    result = layer.Clipping.ToString();
                                    resultInfo = "是否启用剪帖蒙板";
                                    break;
                                case "disabled":
                                    result = layer.MaskData.Disabled.ToString();
                                    resultInfo = "蒙版是否不可用";
                                    break;
                                default:
                                    break;
                            }
                            break;
                        default:
                            // Any unrecognised effect key, including an empty string, falls
                            // through to these plain layer properties, so an empty effect key with
                            // the property "type" reads the layer type.
                            switch (propertyname.ToLower())
                            {
                                case "type":
                                    result = layer.Type.ToString();
                                    resultInfo = "图层类型";
                                    break;
                                case "size":
                                    System.Drawing.Rectangle rect = layer.Rect;
                                    // Example: a 100 by 50 rectangle gives "Width:100,Height:50".
                                    result = "Width:" + rect.Width + ",Height:" + rect.Height;
                                    resultInfo = "图层区域大小";
                                    break;
                                case "blendmode":
                                    result = layer.BlendModeKey.ToString();
                                    resultInfo = "图层混合模式";
                                    break;
                                case "fillcolor":
                                    // The fillcolor and fillgrad keys both go through FillData;
                                    // fillgrad returns the ToString of the gradient's Clrs member.
                                    result = layer.FillData.Clr.ToString();
                                    resultInfo = "图层纯色填充";
                                    break;
                                case "visible":
                                    result = layer.Visible.ToString();
                                    resultInfo = "图层是否显示";
                                    break;
                                case "opacity":
                                    result = layer.Opacity.ToString();
                                    resultInfo = "图层透明度";
                                    break;
                                case "fillgrad":
                                    result = layer.FillData.Grad.Clrs.ToString();
                                    resultInfo = "图层渐变填充";
                                    break;
                                case "locked":
                                    result = layer.Locked.ToString();
                                    resultInfo = "图层是否锁定";
                                    break;
                                default:
                                    break;
                            }
                            break;
                    }
                }
                catch { }
            }
            // Trim strips surrounding whitespace from values such as text content or font names
            // before they are returned.
            remarks = resultInfo;
            return result.Trim();
        }

        /// <summary>
        /// 获取某图层的属性值
        /// </summary>
        /// <param name="pi"></param>
        /// <param name="o"></param>
        /// <returns>属性值</returns>
        private string ObjKeywords(System.Reflection.PropertyInfo pi, object o)
        {
            // Turns a reflected property value into text by matching its exact runtime type
            // against the library's wrapper types. An unmatched type, a type derived from one of
            // them, or a null value all give an empty string.
            string result = string.Empty;
            // pi has to belong to o's type; reflection throws if the target is of another type,
            // and GetLayerValue's catch absorbs that exception.
            var v = pi.GetValue(o);
            if (v == null)
            {
                return string.Empty;
            }
            if (v.GetType() == typeof(Layer.EffectEx.BoolEx))
            {
                // The boolean, integer, double and unit wrappers return the ToString of their
                // value member.
                result = ((Layer.EffectEx.BoolEx)v).value.ToString();
            }
            else if (v.GetType() == typeof(Layer.EffectEx.IntEx))
            {
                result = ((Layer.EffectEx.IntEx)v).value.ToString();
            }
            else if (v.GetType() == typeof(Layer.EffectEx.DoubleEx))
            {
                result = ((Layer.EffectEx.DoubleEx)v).value.ToString();
            }
            else if (v.GetType() == typeof(Layer.EffectEx.TextEx))
            {
                // The text wrapper returns its text member as it is, without ToString.
                result = ((Layer.EffectEx.TextEx)v).text;
            }
            else if (v.GetType() == typeof(Layer.EffectEx.UnitEx))
            {
                result = ((Layer.EffectEx.UnitEx)v).value.ToString();
            }
            else if (v.GetType() == typeof(Layer.EffectEx.EnumEx))
            {
                // The enum wrapper returns the ToString of its enumi member.
                result = ((Layer.EffectEx.EnumEx)v).enumi.ToString();
            }
            else if (v.GetType() == typeof(Layer.EffectEx.DirectionEx))
            {
                Layer.EffectEx.DirectionEx direc = (Layer.EffectEx.DirectionEx)v;
                // A direction is rendered as "(horizontal,vertical)", for example "(10,20)" for
                // Hrzn 10 and Vrtc 20.
                result = "(" + direc.Hrzn.value.ToString() + "," + direc.Vrtc.value.ToString() + ")";
            }
            else if (v.GetType() == typeof(Layer.EffectEx.ColorEx))
            {
                Layer.EffectEx.ColorEx color = (Layer.EffectEx.ColorEx)v;
                // Each missing color channel becomes an empty slot, so a color with no green
                // channel gives, for example, "(255,,0)".
                string r = (color.Rd != null) ? color.Rd.value.ToString() : string.Empty;
                string g = (color.Grn != null) ? color.Grn.value.ToString() : string.Empty;
                string b = (color.Bl != null) ? color.Bl.value.ToString() : string.Empty;
                result = "(" + r + "," + g + "," + b + ")";
            }
            else if (v.GetType() == typeof(Layer.EffectEx.PatternEx))
            {
                Layer.EffectEx.PatternEx pat = (Layer.EffectEx.PatternEx)v;
                // A pattern becomes "(name,identifier)", built from its Nm and Idnt members.
                result = "(" + pat.Nm.ToString() + "," + pat.Idnt.ToString() + ")";
            }
            else if (v.GetType() == typeof(Layer.EffectEx.GradColorEx))
            {
                // A gradient color returns whatever ToString its Clrs member produces.
                result = ((Layer.EffectEx.GradColorEx)v).Clrs.ToString();
            }
            return result;
        }
    }
}
