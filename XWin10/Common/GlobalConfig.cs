/*
 * Keeps the settings of WPF controls as a list of Config entries held in memory and in one JSON
 * file, whose path Load takes from the command-line arguments. Load has to run first: it fixes the
 * file path and makes sure listConfig is a list, and the writers then change that list and rewrite
 * the whole file from it. Entries are found by name, their Tag holds 'tag>title>marker', and their
 * Text holds either one control's value as a string (Save) or a JSON object of key/value pairs
 * (Add, Update, Delete) that Init shows in a DataGrid or other items control. Init first records
 * the controls' current values as defaults in listConfigDefault, which stays in memory only, and
 * then applies the stored values; Clear puts those defaults back. Two helpers turn a prefix length
 * into a dotted subnet mask and back.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace XWin10.Common
{

    /// <summary>
    /// 配置信息
    /// </summary>
    public static class GlobalConfig
    {
        #region 配置读写
        /// <summary>
        /// 配置信息
        /// </summary>
        static public List<Config> listConfigDefault { get; set; }
        /// <summary>
        /// 配置信息
        /// </summary>
        static public List<Config> listConfig { get; set; }
        /// <summary>
        /// 启动时读取配置:参数为配置文件(samp1.x),每次保存都写回该文件,MineVo评分时读取;文件不存在时为空列表
        /// </summary>
        public static void Load(string[] args)
        {
            // MineVo passes the path without quotes, so a path with spaces arrives in several parts.
            argInfo.fullFileName = args.Length > 0 ? string.Join(" ", args) : "samp1.x";
            // When the file is missing, listConfig keeps whatever it already held, which at first
            // start is null, and the check below then gives an empty list.
            if (System.IO.File.Exists(argInfo.fullFileName))
            {
                // The whole file is read as one JSON array of Config entries; if the helper
                // returns null, the check below treats it like a missing file.
                listConfig = JsonHelper.JSONToObject<List<Config>>(System.IO.File.ReadAllText(argInfo.fullFileName));
            }
            if (listConfig == null)
            {
                // Add, Update and both Save overloads append to listConfig directly, so Load has
                // to run before any of them.
                listConfig = new List<Config>();
            }
        }
        /// <summary>
        /// 添加到GlobalConfig
        /// </summary>
        /// <param name="objname">配置名称</param>
        /// <param name="objtag">配置标记</param>
        /// <param name="name">键</param>
        /// <param name="value">值</param>
        /// <param name="title">标题</param>
        /// <param name="tag">分类</param>
        static public void Add(string objname, string objtag, string name, string value, string title, string tag)
        {
            // Starts empty, so a new entry, or one whose Text is null, ends up with a dictionary
            // that holds only the new key.
            Dictionary<string, object> eventArgs = new Dictionary<string, object>();
            StringBuilder stringBuilder = new StringBuilder();
            Config model = null;
            if (listConfig != null)
            {
                // Names are compared exactly and case-sensitively; Find returns the first match if
                // the list ever holds the same name twice.
                model = listConfig.Find(p => p.Name == objname);        // 配置是否存在
            }
            if (model == null)
            {
                model = new Config();                // 增加或修改
                listConfig.Add(model);
            }
            // Tag becomes 'tag>title>objtag', e.g. tag 'Net', title 'Ports', objtag 'grid' gives
            // 'Net>Ports>grid'; a null objtag formats as empty, giving 'Net>Ports>'.
            stringBuilder.AppendFormat("{0}>", tag);
            stringBuilder.AppendFormat("{0}>", title);
            stringBuilder.AppendFormat("{0}", objtag);
            model.Tag = stringBuilder.ToString();
            model.Name = objname;
            if (model.Text != null)
            {
                // Text is parsed as a JSON object and replaces the empty dictionary, so the
                // entry's other keys survive this call.
                eventArgs = JsonHelper.DataRowFromJSON(model.Text);
            }
            // A key that is already there is overwritten, so Add also serves to change one value
            // without touching the rest.
            if (eventArgs.ContainsKey(name))
                eventArgs[name] = value;
            else
                eventArgs.Add(name, value);

            model.Text = JsonHelper.ObjectToJSON(eventArgs);
            // The whole list is serialized, not just this entry, so any other in-memory change,
            // such as a Calendar entry whose Text Init rewrote, is written to the file as well.
            string json = JsonHelper.ObjectToJSON(listConfig);
            // Only an escape that is not itself escaped turns back into ">". In a nested value (a grid's
            // JSON text) it stands as "\\u003e" and stays so, or the file would no longer be JSON.
            json = Regex.Replace(json, @"(?<!\\)((?:\\\\)*)\\u003e", "$1>");
            // File.CreateText creates the file or truncates an existing one, so each write
            // replaces the file with the current list.
            System.IO.StreamWriter sw = System.IO.File.CreateText(argInfo.fullFileName);
            sw.WriteLine(json);
            sw.Flush();
            sw.Close();
        }

        /// <summary>
        /// 用列表整体替换GlobalConfig的键值
        /// </summary>
        /// <param name="objname">配置名称</param>
        /// <param name="objtag">配置标记</param>
        /// <param name="list">键值列表</param>
        /// <param name="title">标题</param>
        /// <param name="tag">分类</param>
        static public void Update(string objname, string objtag, List<KV> list, string title, string tag)
        {
            // Starts empty and is never filled from the old Text, so any key missing from list is
            // dropped; here the list replaces the entry's pairs instead of merging as Add does.
            Dictionary<string, object> eventArgs = new Dictionary<string, object>();
            // No null check before Find here; listConfig has to exist already, which Load ensures.
            Config model = listConfig.Find(p => p.Name == objname);        // 配置是否存在
            if (model == null)
            {
                model = new Config();                // 增加或修改
                listConfig.Add(model);
            }
            // Same 'tag>title>objtag' shape that Add builds with the StringBuilder; a null
            // argument formats as an empty part.
            model.Tag = string.Format("{0}>{1}>{2}", tag, title, objtag);
            model.Name = objname;
            // If list repeats a key, the indexer keeps the last value, e.g. a=1 then a=2 stores
            // a=2; an empty list stores no keys at all.
            foreach (KV kv in list)
                eventArgs[kv.Key] = kv.Value;
            model.Text = JsonHelper.ObjectToJSON(eventArgs);

            string json = JsonHelper.ObjectToJSON(listConfig);
            json = Regex.Replace(json, @"(?<!\\)((?:\\\\)*)\\u003e", "$1>");
            System.IO.StreamWriter sw = System.IO.File.CreateText(argInfo.fullFileName);
            sw.WriteLine(json);
            sw.Flush();
            sw.Close();
        }

        /// <summary>
        /// 删除GlobalConfig
        /// </summary>
        /// <param name="objname">配置名称</param>
        /// <param name="name">键</param>
        static public void Delete(string objname, string name)
        {
            Dictionary<string, object> eventArgs = new Dictionary<string, object>();
            StringBuilder stringBuilder = new StringBuilder();
            Config model = null;
            if (listConfig != null)
            {
                model = listConfig.Find(p => p.Name == objname);        // 配置是否存在
            }
            // A missing entry or a missing key is not an error; nothing changes in the list, but
            // the file is still rewritten below.
            if (model != null)
            {
                if (model.Text != null)
                {
                    // When Text is null the empty dictionary stays, so after this block Text holds
                    // the serialized empty dictionary rather than null.
                    eventArgs = JsonHelper.DataRowFromJSON(model.Text);
                }
                if (eventArgs.ContainsKey(name))
                    eventArgs.Remove(name);

                model.Text = JsonHelper.ObjectToJSON(eventArgs);
            }

            // The file is rewritten even when nothing matched, which also stores any other pending
            // in-memory changes to listConfig.
            string json = JsonHelper.ObjectToJSON(listConfig);
            json = Regex.Replace(json, @"(?<!\\)((?:\\\\)*)\\u003e", "$1>");
            System.IO.StreamWriter sw = System.IO.File.CreateText(argInfo.fullFileName);
            sw.WriteLine(json);
            sw.Flush();
            sw.Close();
        }

        /// <summary>
        /// 设置GlobalConfig
        /// </summary>
        /// <param name="sender">Control</param>
        /// <param name="title">标题</param>
        /// <param name="tag">分类</param>
        static public void Save(object sender, string title, string tag)
        {
            StringBuilder stringBuilder = new StringBuilder();
            Config model = null;

            // sender has to be a FrameworkElement; its Name is the key, so controls that share a
            // name, or unnamed ones whose Name is empty, all map to one entry.
            string name = ((FrameworkElement)sender).Name.ToString();


            // 增加或修改
            // 配置是否存在
            if (listConfig != null)
            {
                model = listConfig.Find(p => p.Name == name);
            }

            if (model == null)
            {
                model = new Config();
                listConfig.Add(model);
            }
            stringBuilder.AppendFormat("{0}>", tag);
            stringBuilder.AppendFormat("{0}>", title);
            // The control's own Tag is the third part; a null Tag yields an empty part, e.g.
            // 'cat>title>'.
            stringBuilder.AppendFormat("{0}", ((FrameworkElement)sender).Tag?.ToString());
            model.Tag = stringBuilder.ToString();

            model.Name = ((FrameworkElement)sender).Name.ToString();

            // Only the first matching type sets Text; a control of none of these types keeps its
            // old Text, or null for a new entry. Values are stored in default string form: a bool?
            // gives 'True', 'False' or '' when null, an unset SelectedDate gives '', and Slider
            // and Calendar text follow the current culture.
            if (typeof(TextBlock).IsInstanceOfType(sender))
                model.Text = ((TextBlock)sender).Text.ToString();
            else if (typeof(TextBox).IsInstanceOfType(sender))
                model.Text = ((TextBox)sender).Text.ToString();
            else if (typeof(PasswordBox).IsInstanceOfType(sender))
                model.Text = ((PasswordBox)sender).Password.ToString();

            else if (typeof(RadioButton).IsInstanceOfType(sender))
                model.Text = ((RadioButton)sender).IsChecked.ToString();
            else if (typeof(CheckBox).IsInstanceOfType(sender))
                model.Text = ((CheckBox)sender).IsChecked.ToString();
            else if (typeof(ComboBox).IsInstanceOfType(sender))
                model.Text = ((ComboBox)sender).SelectedIndex.ToString();

            else if (typeof(Slider).IsInstanceOfType(sender))
                model.Text = ((Slider)sender).Value.ToString();

            else if (typeof(Calendar).IsInstanceOfType(sender))
                model.Text = ((Calendar)sender).SelectedDate.ToString();
            else if (typeof(ListBox).IsInstanceOfType(sender))
                model.Text = ((ListBox)sender).SelectedIndex.ToString();

            // This single-control overload writes the file on every call, with no default mode.
            string json = JsonHelper.ObjectToJSON(listConfig);
            json = Regex.Replace(json, @"(?<!\\)((?:\\\\)*)\\u003e", "$1>");
            System.IO.StreamWriter sw = System.IO.File.CreateText(argInfo.fullFileName);
            sw.WriteLine(json);
            sw.Flush();
            sw.Close();
        }

        /// <summary>
        /// 设置GlobalConfig
        /// </summary>
        /// <param name="senderList">Control列表</param>
        /// <param name="title">标题</param>
        /// <param name="tag">分类</param>
        /// <param name="is_default">是否默认值</param>
        static public void Save(List<object> senderList, string title, string tag, bool is_default = false)
        {
            // One builder serves every control in the list; it is cleared at the start of each
            // pass so tags do not run together.
            StringBuilder stringBuilder = new StringBuilder();
            for (int i = 0; i < senderList.Count; i++)
            {
                Config model = null;
                stringBuilder.Clear();
                object sender = senderList[i];
                string name = ((FrameworkElement)sender).Name.ToString();
                // is_default sends the entry to listConfigDefault, created on first use and never
                // written to the file; otherwise the entry goes to listConfig, which is written
                // once after the loop.
                if (is_default)
                {
                    if (listConfigDefault != null)
                    {
                        model = listConfigDefault.Find(p => p.Name == name);        // 配置是否存在
                    }
                    else
                    {
                        listConfigDefault = new List<Config>();
                    }
                    if (model == null)
                    {
                        model = new Config();                // 增加或修改
                        listConfigDefault.Add(model);
                    }
                }
                else
                {
                    if (listConfig != null)
                    {
                        model = listConfig.Find(p => p.Name == name);        // 配置是否存在
                    }
                    if (model == null)
                    {
                        model = new Config();                // 增加或修改
                        listConfig.Add(model);
                    }
                }
                stringBuilder.AppendFormat("{0}>", tag);
                stringBuilder.AppendFormat("{0}>", title);
                stringBuilder.AppendFormat("{0}", ((FrameworkElement)sender).Tag?.ToString());
                model.Tag = stringBuilder.ToString();

                model.Name = ((FrameworkElement)sender).Name.ToString();

                if (typeof(TextBlock).IsInstanceOfType(sender))
                    model.Text = ((TextBlock)sender).Text.ToString();
                else if (typeof(TextBox).IsInstanceOfType(sender))
                    model.Text = ((TextBox)sender).Text.ToString();
                else if (typeof(PasswordBox).IsInstanceOfType(sender))
                    model.Text = ((PasswordBox)sender).Password.ToString();

                else if (typeof(RadioButton).IsInstanceOfType(sender))
                    model.Text = ((RadioButton)sender).IsChecked.ToString();
                else if (typeof(CheckBox).IsInstanceOfType(sender))
                    model.Text = ((CheckBox)sender).IsChecked.ToString();
                else if (typeof(ComboBox).IsInstanceOfType(sender))
                    model.Text = ((ComboBox)sender).SelectedIndex.ToString();

                else if (typeof(Slider).IsInstanceOfType(sender))
                    model.Text = ((Slider)sender).Value.ToString();

                else if (typeof(Calendar).IsInstanceOfType(sender))
                    model.Text = ((Calendar)sender).SelectedDate.ToString();
                else if (typeof(ListBox).IsInstanceOfType(sender))
                    model.Text = ((ListBox)sender).SelectedIndex.ToString();
                else if (typeof(XIPAddressTextBox).IsInstanceOfType(sender))       //特殊对待
                    model.Text = ((XIPAddressTextBox)sender).part1.Text + "." + ((XIPAddressTextBox)sender).part2.Text + "." + ((XIPAddressTextBox)sender).part3.Text + "." + ((XIPAddressTextBox)sender).part4.Text;
                else if (typeof(XTimePicker).IsInstanceOfType(sender))             //特殊对待
                {
                    // Stored as 'ampm hour:minute:second', e.g. texts 'PM', '3', '20', '45' give
                    // 'PM 3:20:45', which Init splits back on the space and the colons.
                    XTimePicker xTimePicker = (XTimePicker)sender;
                    model.Text = string.Format("{0} {1}:{2}:{3}", xTimePicker.textbox_amorpm.Text, xTimePicker.textbox_hour.Text, xTimePicker.textbox_minute.Text, xTimePicker.textbox_second.Text);
                }

            }

            // Defaults stay in memory only; a normal pass writes the file once, after all controls
            // in the list have been updated.
            if (!is_default)
            {
                string json = JsonHelper.ObjectToJSON(listConfig);
                json = Regex.Replace(json, @"(?<!\\)((?:\\\\)*)\\u003e", "$1>");
                System.IO.StreamWriter sw = System.IO.File.CreateText(argInfo.fullFileName);
                sw.WriteLine(json);
                sw.Flush();
                sw.Close();
            }

        }

        /// <summary>
        /// Puts back the values that the last normal Init recorded as defaults; controls with no
        /// recorded default keep their current value, and nothing is written to the file.
        /// </summary>
        public static void Clear(List<object> senderList)
        {
            Init(senderList, true);
        }

        /// <summary>
        /// 初始化GlobalConfig
        /// </summary>
        /// <param name="senderList">Control列表</param>
        /// <param name="is_default">是否默认值</param>
        static public void Init(List<object> senderList, bool is_default = false)
        {

            // The controls' current values are captured as defaults before the stored values
            // overwrite them, which is what Clear later restores. Because the order matters, a
            // second Init on the same controls records the already loaded values as the new
            // defaults.
            if (!is_default)
            {
                Save(senderList, "", "", true);        //默认值
            }

            // Any failure while converting a stored value, such as text that is not a number or a
            // date, ends loading for that control only. The controls after it in the list still
            // load.
            for (int i = 0; i < senderList.Count; i++)
            {
                try
                {
                    Config model = null;
                    object sender = senderList[i];
                    string name = ((FrameworkElement)sender).Name.ToString();

                    // 配置是否存在
                    if (is_default)
                    {
                        if (listConfigDefault != null)
                        {
                            model = listConfigDefault.Find(p => p.Name == name);        // 配置是否存在
                        }
                    }
                    else if (listConfig != null)
                    {
                        model = listConfig.Find(p => p.Name == name);
                    }


                    // A control with no stored entry keeps its current value.
                    if (model != null)
                    {

                        // Type checks run in order and the first match wins. ComboBox, ListBox and
                        // DataGrid are all ItemsControls, so each is taken by its own branch
                        // before the general ItemsControl branch at the end. Failed conversions,
                        // e.g. 'abc' for a ComboBox index, throw and are swallowed by the catch
                        // below.
                        if (typeof(TextBlock).IsInstanceOfType(sender))
                            ((TextBlock)sender).Text = model.Text;
                        else if (typeof(TextBox).IsInstanceOfType(sender))
                            ((TextBox)sender).Text = model.Text;

                        else if (typeof(RadioButton).IsInstanceOfType(sender))
                            ((RadioButton)sender).IsChecked = Convert.ToBoolean(model.Text);
                        else if (typeof(CheckBox).IsInstanceOfType(sender))
                            ((CheckBox)sender).IsChecked = Convert.ToBoolean(model.Text);
                        else if (typeof(ComboBox).IsInstanceOfType(sender))
                            ((ComboBox)sender).SelectedIndex = Convert.ToInt32(model.Text);

                        else if (typeof(Slider).IsInstanceOfType(sender))
                            ((Slider)sender).Value = Convert.ToDouble(model.Text);

                        else if (typeof(Calendar).IsInstanceOfType(sender))
                        {
                            DateTime ymdhms;
                            // Convert.ToDateTime parses with the current culture; the empty text
                            // stored for an unset SelectedDate throws here and skips this control.
                            ymdhms = Convert.ToDateTime(model.Text);
                            // A stored date whose long-time text reads 00:00:00 is treated as
                            // having no time of day and gets the current time instead, e.g. a
                            // midnight date loaded at 14:05:30 becomes that date at 14:05:30.
                            if (ymdhms.ToString("T") == "00:00:00")
                            {
                                ymdhms = new DateTime(ymdhms.Year, ymdhms.Month, ymdhms.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                                // The new value is written back to the entry in full date-time
                                // form, so a later write of listConfig keeps it; the two lines
                                // below parse it again.
                                model.Text = ymdhms.ToString("F");
                            }
                            ((Calendar)sender).DisplayDate = Convert.ToDateTime(model.Text);
                            ((Calendar)sender).SelectedDate = Convert.ToDateTime(model.Text);
                        }
                        else if (typeof(ListBox).IsInstanceOfType(sender))
                            ((ListBox)sender).SelectedIndex = Convert.ToInt32(model.Text);
                        else if (typeof(XIPAddressTextBox).IsInstanceOfType(sender))       //特殊对待
                        {
                            // The stored address is split on '.', and its four parts are read by
                            // index. Text with fewer than four parts throws, which ends loading
                            // for this control only.
                            string[] ss = model.Text.Split('.');
                            // The four parts reach the control through a view model set as its
                            // DataContext, not by writing its text boxes directly.
                            IpAddressViewModel iPViewModel = new IpAddressViewModel();
                            iPViewModel.Part1 = ss[0].ToString();
                            iPViewModel.Part2 = ss[1].ToString();
                            iPViewModel.Part3 = ss[2].ToString();
                            iPViewModel.Part4 = ss[3].ToString();

                            ((XIPAddressTextBox)sender).DataContext = iPViewModel;
                        }
                        else if (typeof(XTimePicker).IsInstanceOfType(sender))       //特殊对待
                        {
                            // Splitting on both space and colon turns 'PM 3:20:45' into PM, 3, 20
                            // and 45; fewer than four pieces throws and skips this control.
                            string[] ss = model.Text.Split(' ', ':');
                            XTimePicker xTimePicker = (XTimePicker)sender;
                            xTimePicker.textbox_amorpm.Text = ss[0].ToString();
                            xTimePicker.textbox_hour.Text = ss[1].ToString();
                            xTimePicker.textbox_minute.Text = ss[2].ToString();
                            xTimePicker.textbox_second.Text = ss[3].ToString();
                        }
                        else if (typeof(DataGrid).IsInstanceOfType(sender))       //特殊对待
                        {
                            // Text is the key/value JSON written by Add or Update, and each pair
                            // becomes one KV row. A null value makes ToString throw and skips the
                            // whole grid. Columns are not generated, so only the columns declared
                            // on the grid show.
                            List<KV> dicKV = new List<KV>();
                            foreach (var pair in JsonHelper.DataRowFromJSON(model.Text))
                            {
                                KV kv = new KV();
                                kv.Key = pair.Key;
                                kv.Value = pair.Value.ToString();
                                dicKV.Add(kv);
                            }
                            ((DataGrid)sender).AutoGenerateColumns = false;
                            ((DataGrid)sender).ItemsSource = dicKV;
                        }
                        else if (typeof(ItemsControl).IsInstanceOfType(sender))       //特殊对待
                        {
                            // Text is the same JSON object of key/value pairs, one KV per item.
                            List<KV> dicKV = new List<KV>();
                            foreach (var pair in JsonHelper.DataRowFromJSON(model.Text))
                                dicKV.Add(new KV { Key = pair.Key, Value = pair.Value.ToString() });
                            ((ItemsControl)sender).ItemsSource = dicKV;
                        }


                    }
                }
                catch
                {
                }
            }
        }


        #endregion

        #region 用长度计算掩码
        ///   <summary>   
        ///   转换为子网掩码   
        ///   </summary>   
        ///   <param   name="len">子网掩码长度</param>   
        ///   <returns>子网掩码</returns>   
        public static string LenToMask(int len)
        {
            // For len 1 to 32 an all-ones int is shifted left, leaving len leading one bits, e.g.
            // 24 gives -1 << 8 = 0xFFFFFF00. A len of 0 or less gives 0.0.0.0. Above 32 C# takes
            // the shift count modulo 32, so 33 gives 128.0.0.0.
            int mask = len <= 0 ? 0 : (-1) << (32 - len);
            // Each byte is masked with 0xff after shifting, so the sign bits pulled in by the
            // arithmetic right shift drop out; 0xFFFFFF00 gives 255, 255, 255 and 0.
            uint part1 = (uint)((mask >> 24) & 0xff);
            uint part2 = (uint)((mask >> 16) & 0xff);
            uint part3 = (uint)((mask >> 8) & 0xff);
            uint part4 = (uint)(mask & 0xff);
            string submask = part1.ToString() + "." + part2.ToString() + "." + part3.ToString() + "." + part4.ToString();
            return submask;

        }
        #endregion

        #region  用掩码计算长度
        /// <summary>
        ///   子网掩码转换为长度
        /// </summary>
        /// <param name="mask">子网掩码字符串</param>
        /// <returns>掩码长度</returns>
        public static int MaskToLen(string mask)
        {
            int len = 0;
            switch (mask)
            {
                case "128.0.0.0":
                    len = 1;
                    break;
                case "192.0.0.0":
                    len = 2;
                    break;
                case "224.0.0.0":
                    len = 3;
                    break;
                case "240.0.0.0":
                    len = 4;
                    break;
                case "248.0.0.0":
                    len = 5;
                    break;
                case "252.0.0.0":
                    len = 6;
                    break;
                case "254.0.0.0":
                    len = 7;
                    break;
                case "255.0.0.0":
                    len = 8;
                    break;
                case "255.128.0.0":
                    len = 9;
                    break;
                case "255.192.0.0":
                    len = 10;
                    break;
                case "255.224.0.0":
                    len = 11;
                    break;
                case "255.240.0.0":
                    len = 12;
                    break;
                case "255.248.0.0":
                    len = 13;
                    break;
                case "255.252.0.0":
                    len = 14;
                    break;
                case "255.254.0.0":
                    len = 15;
                    break;
                case "255.255.0.0":
                    len = 16;
                    break;
                case "255.255.128.0":
                    len = 17;
                    break;
                case "255.255.192.0":
                    len = 18;
                    break;
                case "255.255.224.0":
                    len = 19;
                    break;
                case "255.255.240.0":
                    len = 20;
                    break;
                case "255.255.248.0":
                    len = 21;
                    break;
                case "255.255.252.0":
                    len = 22;
                    break;
                case "255.255.254.0":
                    len = 23;
                    break;
                case "255.255.255.0":
                    len = 24;
                    break;
                case "255.255.255.128":
                    len = 25;
                    break;

                case "255.255.255.192":
                    len = 26;
                    break;
                case "255.255.255.224":
                    len = 27;
                    break;
                case "255.255.255.240":
                    len = 28;
                    break;
                case "255.255.255.248":
                    len = 29;
                    break;
                case "255.255.255.252":
                    len = 30;
                    break;
                case "255.255.255.254":
                    len = 31;
                    break;
                case "255.255.255.255":
                    len = 32;
                    break;
            }
            return len;
        }
        #endregion
    }



    /// <summary>
    /// Plain data holder with three settable strings and no behavior of its own.
    /// </summary>
    public class ItemModel
    {
        public string Icon { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }


    }
}
