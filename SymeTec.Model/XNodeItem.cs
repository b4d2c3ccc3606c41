/*
 * A plain serializable node with no logic. parent_id points a node up and children holds the nodes
 * below it, so a tree can be kept flat, linked by ids, or nested in lists.
 */
using System;
using System.Collections.Generic;

namespace SymeTec.Model
{
    /// <summary>
    /// A node of a tree or list (majors, categories, classes, books); class_list is the path of ids (",1,5,").
    /// </summary>
    [Serializable]
    public class XNodeItem
    {
        /// <summary>
        /// This is the value that other nodes refer to through parent_id and inside class_list.
        /// </summary>
        private int _id;
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private int _parent_id;
        public int parent_id
        {
            get { return _parent_id; }
            set { _parent_id = value; }
        }

        private string _title;
        public string title
        {
            get { return _title; }
            set { _title = value; }
        }

        private string _name;
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        private string _display_name;
        public string display_name
        {
            get { return _display_name; }
            set { _display_name = value; }
        }

        private string _call_index;
        public string call_index
        {
            get { return _call_index; }
            set { _call_index = value; }
        }

        /// <summary>
        /// Every id in the path sits between commas, so a search for ",5," finds id 5 but not 15 or
        /// 51.
        /// </summary>
        private string _class_list;
        public string class_list
        {
            get { return _class_list; }
            set { _class_list = value; }
        }

        private string _tag;
        public string tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        private string _icon;
        public string icon
        {
            get { return _icon; }
            set { _icon = value; }
        }

        private string _edit_icon;
        public string edit_icon
        {
            get { return _edit_icon; }
            set { _edit_icon = value; }
        }

        /// <summary>
        /// This starts as false, so a new node reads as not expanded until it is set.
        /// </summary>
        private bool _is_expanded;
        public bool is_expanded
        {
            get { return _is_expanded; }
            set { _is_expanded = value; }
        }

        /// <summary>
        /// This is null until it is assigned, not an empty list, so code walking the tree must test
        /// it before iterating.
        /// </summary>
        private List<XNodeItem> _children;
        public List<XNodeItem> children
        {
            get { return _children; }
            set { _children = value; }
        }
    }
}
