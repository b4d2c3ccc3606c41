using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using SymeTec.Common;

namespace MineVo.DBUtility
{
    /// <summary>
    /// Reads the text that DbHelperDao.SaveAsText exports from an Access form, report or macro
    /// ("Begin Form ... End" blocks of "Name =value" lines) and answers property queries on it.
    /// Each file is known by its name, questionid_class_object, as SaveAsText names it.
    /// </summary>
    public class AccessCode
    {
        private class Block
        {
            public string Type = string.Empty;
            public List<KeyValuePair<string, string>> Props = new List<KeyValuePair<string, string>>();
            public List<Block> Children = new List<Block>();
        }

        private Dictionary<string, Block> files = new Dictionary<string, Block>();

        public AccessCode()
        {
        }

        /// <summary>
        /// Reads one exported file; the text is Unicode with a byte order mark when Access wrote it.
        /// </summary>
        public void Add(string textFile)
        {
            Block root = new Block();
            Stack<Block> stack = new Stack<Block>();
            stack.Push(root);
            string lastName = null;
            bool inData = false;
            foreach (string raw in File.ReadAllLines(textFile, Encoding.Default))
            {
                string line = raw.Trim();
                if (line.StartsWith("CodeBehind"))
                {
                    break;
                }
                if (inData)
                {
                    // Binary values ("RecSrcDt = Begin", hex lines, "End") are skipped.
                    inData = line != "End";
                }
                else if (line == "Begin" || line.StartsWith("Begin "))
                {
                    Block block = new Block();
                    block.Type = line.Substring(5).Trim();
                    stack.Peek().Children.Add(block);
                    stack.Push(block);
                    lastName = null;
                }
                else if (line == "End")
                {
                    if (stack.Count > 1)
                    {
                        stack.Pop();
                    }
                    lastName = null;
                }
                else if (line.StartsWith("\"") && lastName != null)
                {
                    // A long string goes on in quoted lines of its own.
                    List<KeyValuePair<string, string>> props = stack.Peek().Props;
                    props[props.Count - 1] = new KeyValuePair<string, string>(lastName, props[props.Count - 1].Value + Unquote(line));
                }
                else if (line.Contains("="))
                {
                    lastName = line.Substring(0, line.IndexOf('=')).Trim();
                    string value = line.Substring(line.IndexOf('=') + 1).Trim();
                    if (value == "Begin")
                    {
                        inData = true;
                        lastName = null;
                    }
                    else
                    {
                        stack.Peek().Props.Add(new KeyValuePair<string, string>(lastName, Unquote(value)));
                    }
                }
            }
            files[Path.GetFileNameWithoutExtension(textFile).ToLower()] = root;
        }

        /// <summary>
        /// A property of the form or report itself, e.g. Caption or RecordSource; empty when the
        /// file does not set it (Access leaves default values out).
        /// </summary>
        public string GetProperty(int questionid, string classname, string objectname, string propertyname)
        {
            Block root = Find(questionid, classname, objectname);
            if (root == null)
            {
                return string.Empty;
            }
            foreach (Block block in root.Children)
            {
                if (block.Type.ToLower() == classname.ToLower())
                {
                    return Value(block, propertyname);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// A property of one action of a macro: fieldname is the action's number (1 for the first)
        /// or its name, e.g. "OpenForm"; propertyname is Action, Condition, Argument (all arguments,
        /// joined by ",") or Argument2 (the second one).
        /// </summary>
        public string GetMacroProperty(int questionid, string classname, string objectname, string fieldname, string propertyname)
        {
            Block root = Find(questionid, classname, objectname);
            if (root == null)
            {
                return string.Empty;
            }
            int number = 0;
            int.TryParse(fieldname, out number);
            int n = 0;
            foreach (Block block in root.Children)
            {
                string action = Value(block, "Action");
                if (action == string.Empty)
                {
                    continue;
                }
                n++;
                if (n == number || action.ToLower() == fieldname.ToLower())
                {
                    return Value(block, propertyname);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// A property of a control or section; objectname is "form:Form1!Control1" (the form as
        /// SaveAsText takes it, then the control's Name).
        /// </summary>
        public string GetCtrlProperty(int questionid, string classname, string objectname, string propertyname)
        {
            string[] parts = Utils.SplitString(objectname, "!");
            string[] classAndObject = Utils.SplitString(parts[0], ":");
            Block block = FindControl(Find(questionid, classAndObject[0], classAndObject[1]), parts[parts.Length - 1].ToLower());
            return block == null ? string.Empty : Value(block, propertyname);
        }

        private Block Find(int questionid, string classname, string objectname)
        {
            Block root;
            files.TryGetValue(questionid.ToString() + "_" + classname.ToLower() + "_" + objectname.ToLower(), out root);
            return root;
        }

        private static Block FindControl(Block block, string name)
        {
            if (block == null)
            {
                return null;
            }
            foreach (Block child in block.Children)
            {
                if (Value(child, "Name").ToLower() == name)
                {
                    return child;
                }
                Block found = FindControl(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// The value of a property; a name that occurs more than once (a macro's Argument) gives all
        /// values joined by ",", and the name with a number gives that one.
        /// </summary>
        private static string Value(Block block, string propertyname)
        {
            List<string> values = new List<string>();
            foreach (KeyValuePair<string, string> p in block.Props)
            {
                if (p.Key.ToLower() == propertyname.ToLower())
                {
                    values.Add(p.Value);
                }
            }
            if (values.Count > 0)
            {
                return string.Join(",", values);
            }
            foreach (KeyValuePair<string, string> p in block.Props)
            {
                if (propertyname.ToLower().StartsWith(p.Key.ToLower()) && int.TryParse(propertyname.Substring(p.Key.Length), out int index))
                {
                    values.Add(p.Value);
                    if (values.Count == index)
                    {
                        return p.Value;
                    }
                }
            }
            return string.Empty;
        }

        private static string Unquote(string value)
        {
            if (value.Length >= 2 && value.StartsWith("\"") && value.EndsWith("\""))
            {
                value = value.Substring(1, value.Length - 2);
            }
            return value.Replace("\\\"", "\"");
        }
    }
}
