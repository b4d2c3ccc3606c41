using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace SymeTec.Common
{
    /// <summary>
    /// The program's settings pages: each control's value is kept under its name in SysConfig.json
    /// in the program folder, a JSON array of {Name, Tag, Text} as the simulators' samp1.x.
    /// A TextBox keeps its Text, a PasswordBox its Password, a ComboBox its SelectedIndex.
    /// </summary>
    public static class ConfigHelper
    {
        private static string ConfigFile
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SysConfig.json"); }
        }

        /// <summary>
        /// Puts the saved values into the controls; a control with no saved value keeps its own.
        /// </summary>
        public static void Init(List<object> senderList)
        {
            List<ConfigItem> list = Load();
            foreach (object sender in senderList)
            {
                ConfigItem model = list.Find(p => p.Name == ((FrameworkElement)sender).Name);
                if (model == null)
                {
                    continue;
                }
                if (sender is TextBox)
                {
                    ((TextBox)sender).Text = model.Text;
                }
                else if (sender is PasswordBox)
                {
                    ((PasswordBox)sender).Password = model.Text;
                }
                else if (sender is ComboBox)
                {
                    ((ComboBox)sender).SelectedIndex = Convert.ToInt32(model.Text);
                }
            }
        }

        /// <summary>
        /// Saves the control's value under its name, with Tag = "tag>title>control's Tag".
        /// </summary>
        public static void Save(object sender, string title, string tag)
        {
            List<ConfigItem> list = Load();
            FrameworkElement element = (FrameworkElement)sender;
            ConfigItem model = list.Find(p => p.Name == element.Name);
            if (model == null)
            {
                model = new ConfigItem { Name = element.Name };
                list.Add(model);
            }
            model.Tag = string.Format("{0}>{1}>{2}", tag, title, element.Tag);
            if (sender is TextBox)
            {
                model.Text = ((TextBox)sender).Text;
            }
            else if (sender is PasswordBox)
            {
                model.Text = ((PasswordBox)sender).Password;
            }
            else if (sender is ComboBox)
            {
                model.Text = ((ComboBox)sender).SelectedIndex.ToString();
            }
            File.WriteAllText(ConfigFile, JsonHelper.ObjectToJSON(list), Encoding.UTF8);
        }

        /// <summary>
        /// The saved values of one settings page (the tag its Save calls pass, e.g. "Lan"), by
        /// control name.
        /// </summary>
        public static Dictionary<string, string> Read(string tag)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            foreach (ConfigItem model in Load())
            {
                if (model.Tag != null && model.Tag.StartsWith(tag + ">"))
                {
                    dict[model.Name] = model.Text;
                }
            }
            return dict;
        }

        private static List<ConfigItem> Load()
        {
            if (!File.Exists(ConfigFile))
            {
                return new List<ConfigItem>();
            }
            return JsonHelper.JSONToObject<List<ConfigItem>>(File.ReadAllText(ConfigFile, Encoding.UTF8));
        }
    }

    /// <summary>
    /// One saved control: its name, "page>title>label" and value.
    /// </summary>
    internal class ConfigItem
    {
        public string Name { get; set; }
        public string Tag { get; set; }
        public string Text { get; set; }
    }
}
