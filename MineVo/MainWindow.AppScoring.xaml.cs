/*
 * Scores practice exercises for a browser, the file explorer, and word-processor, spreadsheet and
 * presentation programs by comparing what the student produced with the expected values. Each
 * scoring method acts only when the question's software name matches its own; otherwise it returns
 * the incoming list untouched. When it does act, it reads the question's score points from JSON,
 * splits the question's standard score across them, and builds the student's work folder from the
 * LoginUser paths plus the question id. Edge and Explorer read the student's values directly and
 * compare them with answers held in the JSON. The office-document methods call their readers
 * twice, first on the student's file and then on the standard-answer file in the cache folder.
 * Every method ends by writing the per-point score onto each item whose IsMatch is 1.
 */
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using Microsoft.Win32;
using Spire.Doc.Collections;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.ServiceProcess;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using System.Web.UI.WebControls;
using System.Windows.Documents;
using System.Windows.Resources;
using SymeTec.BLL;
using SymeTec.Common;
using SymeTec.Model;
using SymeTec.API;
using MineVo.SModel;
using ContextMenu = System.Windows.Controls.ContextMenu;
using Paragraph = Spire.Doc.Documents.Paragraph;
using MessageBox = System.Windows.MessageBox;
using UserControl = System.Windows.Controls.UserControl;
using System.Web.Caching;
using MineVo.DBUtility;
using MySql.Data.MySqlClient;
using StreamWriter = System.IO.StreamWriter;
using System.Windows.Media.Media3D;
using Spire.Doc.Interface;
using ColorAnimation = System.Windows.Media.Animation.ColorAnimation;
using SymeTec.BLL.Win10;
using Spire.Doc.Documents;
using System.Data.SqlClient;
using IWshRuntimeLibrary;
using FT = System.Windows.Controls.TextBox;
using System.Security.Policy;
using MineVo.Common;
using MineVo.UI;
using System.Web.UI;
using System.Runtime.InteropServices.WindowsRuntime;

namespace MineVo
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {

        #region 
        public string software = string.Empty;
        private MineVo.DBUtility.XSpireXls excel;

        #region Edge浏览器习题评分

        /// <summary>
        /// Returns listMTResult unchanged when the software is not edge or the JSON deserializes to
        /// null. Otherwise the incoming list is discarded and the result is built from the
        /// question's own score points. ltt.data must be a learn_question_jiexi_full, or the cast
        /// throws InvalidCastException.
        /// </summary>
        private List<match_table> DoEdgeScore(List<match_table> listMTResult, learn_test_treeview ltt)
        {
            int count_score_point_num = 0;
            float score_point = 0;
            // ltt.software must be non-null, since ToLower is called on it before any check.
            if (ltt.software.ToLower() == "edge")
            {
                learn_question_jiexi_full tmfd = (learn_question_jiexi_full)ltt.data;
                List<match_table> listMT = JsonHelper.JSONToObject<List<match_table>>(tmfd.json_score_point);
                if (listMT == null)
                {
                    return listMTResult;
                }
                //按不同的属性名统计考点数
                ArrayList matchPointList = new ArrayList();
                foreach (var item in listMT)
                {
                    if (!matchPointList.Contains(item.PropertyName))
                    {
                        matchPointList.Add(item.PropertyName);
                    }
                }
                count_score_point_num = matchPointList.Count;
                // The divisor here is the number of distinct property names, not the number of
                // items, yet every matching item receives score_point. With items named A, A, B
                // and C and a standard score of 6, the divisor is 3, so each match earns 2. An
                // empty list divides by zero in float, giving Infinity or NaN instead of an
                // exception, but no item is left to receive it.
                score_point = (float)tmfd.standard_score / (float)count_score_point_num;
                // The folder must exist, because DirectoryInfo.GetFiles throws
                // DirectoryNotFoundException on a missing path.
                DirectoryInfo temp_root_path = new DirectoryInfo(LoginUser.user_fullpath + LoginUser.cur_major_callindex + @"\" + LoginUser.user_workpath + @"\jiexi\" + tmfd.id.ToString() + @"\");
                FileInfo[] temp_root_file = temp_root_path.GetFiles("samp1.x");
                // When the student left no samp1.x, the score points are returned as deserialized,
                // so scoring then rests on whatever IsMatch values the JSON carried.
                if (temp_root_file.Length == 0)
                {
                    listMTResult = listMT;
                }
                else
                {
                    // Passing true makes GetX fill UserValue, while Value keeps the expected
                    // answer that came from the JSON.
                    listMTResult = GetX(listMT, temp_root_file, true);
                }

                foreach (match_table mt_Stemp in listMTResult)
                {
                    if (mt_Stemp.IsMatch == 1)
                    {
                        mt_Stemp.Score = score_point.ToString();
                    }
                }
            }
            return listMTResult;
        }


        /// <summary>
        /// Loads each file's configuration entries and, for every score point, takes the value and
        /// remark of the entry whose B equals the point's PropertyName. IsUser decides whether that
        /// value lands in UserValue or Value. The match_table objects are changed in place and
        /// added to the result once per file. With two files, each point therefore appears twice
        /// and holds the second file's values.
        /// </summary>
        private List<match_table> GetX(List<match_table> listMT, FileInfo[] file, bool IsUser)
        {
            List<match_table> listMTResult = new List<match_table>();

            foreach (FileInfo _fileInfo in file)
            {
                //读取文件中的配置项
                List<Win10Config> list_win10_configGreen = FileHelper.GetXFile(_fileInfo.FullName);

                for (int i = 0; i < listMT.Count; i++)
                {
                    //查找文件中与考点属性同名的配置项并取其值
                    match_table mt = listMT[i];
                    string temp_value = string.Empty;
                    // Find returns the first entry with that name, so if names repeat in the file,
                    // later entries are ignored. A point with no entry gets an empty string.
                    Win10Config mt_user_value = list_win10_configGreen.Find(p => p.B == mt.PropertyName);
                    if (mt_user_value != null)
                    {
                        temp_value = mt_user_value.C;
                        // Remarks is replaced only when an entry is found; otherwise it keeps what
                        // the JSON gave it.
                        mt.Remarks = mt_user_value.A;
                    }
                    // Both UserValue and Value are lowercased and trimmed for the comparison that
                    // follows, so each must be non-null. The one not set by this call keeps its
                    // value from the JSON.
                    if (IsUser)
                    {
                        mt.UserValue = temp_value;   //考生实际值
                    }
                    else
                    {
                        mt.Value = temp_value;       //标准答案实际值
                    }

                    //考生的值与标准答案匹配则 IsMatch 为 1
                    mt.IsMatch = Utils.ComStr(mt.UserValue.ToLower().Trim(), mt.Value.ToLower().Trim()) ? 1 : 0;

                    listMTResult.Add(mt);
                }
            }

            return listMTResult;
        }
        #endregion
        #region EXPLORER习题评分

        /// <summary>
        /// Inspects folders, files and shortcuts under the student's work folder and compares what
        /// it finds with each point's Value. The per-point share divides by the item count: a
        /// standard score of 10 over 4 points gives 2.5 per match. The deserialized list itself is
        /// returned.
        /// </summary>
        private List<match_table> DoExplorerScore(List<match_table> listMTResult, learn_test_treeview ltt)
        {
            int count_score_point_num = 0;
            float score_point = 0;
            if (ltt.software.ToLower() == "explorer")
            {
                learn_question_jiexi_full tmfd = (learn_question_jiexi_full)ltt.data;
                List<match_table> listMT = JsonHelper.JSONToObject<List<match_table>>(tmfd.json_score_point);
                if (listMT == null)
                {
                    return listMTResult;
                }
                count_score_point_num = listMT.Count;
                score_point = (float)tmfd.standard_score / (float)count_score_point_num;
                // The path ends in a backslash, so each ObjectName is treated as relative to the
                // question's work folder.
                string tagetPath = LoginUser.user_fullpath + LoginUser.cur_major_callindex + @"\" + LoginUser.user_workpath + @"\jiexi\" + tmfd.id.ToString() + @"\";
                for (int i = 0; i < listMT.Count; i++)
                {
                    string temp_value = string.Empty;
                    string temp_remarks = string.Empty;
                    match_table tmp = listMT[i];
                    // A ClassName other than dir or file, or an unhandled PropertyName, leaves the
                    // value and remark empty. The student value is then compared as an empty
                    // string.
                    if (tmp.ClassName.ToLower() == "dir")
                    {
                        switch (tmp.PropertyName.ToLower())
                        {
                            case "exists":
                                #region 存在性
                                StringBuilder sb = new StringBuilder();
                                // Several names can be checked in one point. For "A|B" where only
                                // A exists, the value is "True|False". Because both sides are
                                // lowercased, an expected "true|false" matches. The order of names
                                // is significant.
                                string[] tmpArry = tmp.ObjectName.Split(new char[] { '|' });
                                for (int j = 0; j < tmpArry.Length; j++)
                                {
                                    var path = tagetPath + tmpArry[j] + "\\";
                                    var exists = Directory.Exists(path);
                                    sb.Append(exists.ToString());
                                    if (j < tmpArry.Length - 1)
                                    {
                                        sb.Append('|');
                                    }
                                }

                                temp_value = sb.ToString();
                                temp_remarks = "文件夹存在性";
                                #endregion
                                break;
                            case "attrib":

                                #region 属性
                                // Flags are appended in the fixed order R, H, S. A read-only
                                // hidden folder yields "RH", and a folder with none of these
                                // yields an empty string. The expected Value must list the letters
                                // in the same order.
                                var dir = new DirectoryInfo(tagetPath + tmp.ObjectName);
                                if ((dir.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                                {
                                    temp_value += "R";
                                }

                                if ((dir.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden)
                                {
                                    temp_value += "H";
                                }

                                if ((dir.Attributes & FileAttributes.System) == FileAttributes.System)
                                {
                                    temp_value += "S";
                                }

                                temp_remarks = "文件夹属性";
                                #endregion

                                break;


                        }


                    }
                    else if (tmp.ClassName.ToLower() == "file")
                    {
                        switch (tmp.PropertyName.ToLower())
                        {
                            case "exists":
                                #region 存在性
                                StringBuilder sb = new StringBuilder();
                                string[] tmpArry = tmp.ObjectName.Split(new char[] { '|' });
                                for (int j = 0; j < tmpArry.Length; j++)
                                {
                                    // Unlike the folder check, no trailing backslash is added,
                                    // since these names are files.
                                    var exists = System.IO.File.Exists(tagetPath + tmpArry[j]);
                                    sb.Append(exists.ToString());
                                    if (j < tmpArry.Length - 1)
                                    {
                                        sb.Append('|');
                                    }
                                }

                                temp_value = sb.ToString();
                                temp_remarks = "文件存在性";
                                #endregion
                                break;
                            case "attrib":

                                #region 属性
                                // Uses the same R, H, S ordering as the folder attribute check.
                                var file = new FileInfo(tagetPath + tmp.ObjectName);
                                if ((file.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                                {
                                    temp_value += "R";
                                }

                                if ((file.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden)
                                {
                                    temp_value += "H";
                                }

                                if ((file.Attributes & FileAttributes.System) == FileAttributes.System)
                                {
                                    temp_value += "S";
                                }

                                temp_remarks = "文件属性";
                                #endregion

                                break;
                            case "targetpath":
                                #region 快捷方式目标
                                //实例化WshShell类
                                WshShellClass shellcls = new WshShellClass();
                                // WSH CreateShortcut loads an existing .lnk into memory. Nothing
                                // is written without Save, so the student's shortcut is read, not
                                // changed.
                                IWshShortcut shortcutInfo2 = (IWshShortcut)shellcls.CreateShortcut(tagetPath + tmp.ObjectName);
                                temp_value = shortcutInfo2.TargetPath;
                                temp_remarks = "快捷方式目标";
                                #endregion
                                break;
                            case "windowstyle":
                                #region 快捷方式运行方式
                                //实例化WshShell类
                                WshShellClass shellcls3 = new WshShellClass();
                                IWshShortcut shortcutInfo3 = (IWshShortcut)shellcls3.CreateShortcut(tagetPath + tmp.ObjectName);
                                // The window style is compared as its decimal code text, so the
                                // expected Value must hold the number rather than a name.
                                temp_value = shortcutInfo3.WindowStyle.ToString();
                                /*
                                 * vbMinimizedFocus 2  带焦点的最小化窗口
                                   vbMaximizedFocus 3  带焦点的最大化窗口
                                   vbMinimizedNoFocus 6 不带焦点的最小化窗口
                                 
                                   vbNormalFocus  1  常规窗口 （默认）
                                 */
                                temp_remarks = "快捷方式运行方式";
                                #endregion
                                break;
                            case "hotkey":
                                #region 快捷方式快捷键
                                //实例化WshShell类
                                WshShellClass shellcls4 = new WshShellClass();
                                IWshShortcut shortcutInfo4 = (IWshShortcut)shellcls4.CreateShortcut(tagetPath + tmp.ObjectName);
                                // The hotkey is compared as the text WSH reports,
                                // case-insensitively after the lowercasing below.
                                temp_value = shortcutInfo4.Hotkey.ToString();
                                temp_remarks = "快捷方式快捷键";
                                #endregion
                                break;
                        }

                    }

                    // Unlike GetX, the comparison here does not trim, so leading or trailing
                    // spaces in either value decide the match. Value must be non-null. Remarks is
                    // overwritten even when left empty.
                    tmp.UserValue = temp_value;
                    tmp.IsMatch = Utils.ComStr(tmp.UserValue.ToLower(), tmp.Value.ToLower()) ? 1 : 0;
                    tmp.Remarks = temp_remarks;
                }

                // The deserialized objects, now carrying the student's values, become the result.
                listMTResult = listMT;
                foreach (match_table mt_Stemp in listMTResult)
                {
                    if (mt_Stemp.IsMatch == 1)
                    {
                        mt_Stemp.Score = score_point.ToString();
                    }
                }
            }
            return listMTResult;
        }


        #endregion

        #region Word习题评分
        /// <summary>
        /// Handles both winword and wpsdoc questions. A missing student or standard-answer file
        /// only raises a modal warning; scoring then continues with an empty file array.
        /// </summary>
        private List<match_table> DoWordScore(List<match_table> listMTResult, learn_test_treeview ltt)
        {
            int count_score_point_num = 0;
            float score_point = 0;
            if (ltt.software.ToLower() == "winword" || ltt.software.ToLower() == "wpsdoc")
            {
                learn_question_jiexi_full tmfd = (learn_question_jiexi_full)ltt.data;
                List<match_table> listMT = JsonHelper.JSONToObject<List<match_table>>(tmfd.json_score_point);
                if (listMT == null)
                {
                    return listMTResult;
                }
                count_score_point_num = listMT.Count;
                score_point = (float)tmfd.standard_score / (float)count_score_point_num;
                DirectoryInfo temp_root_path = new DirectoryInfo(LoginUser.user_fullpath + LoginUser.cur_major_callindex + @"\" + LoginUser.user_workpath + @"\jiexi\" + tmfd.id.ToString() + @"\");
                // Every .docx in the work folder is passed on, not just one named file.
                FileInfo[] file = temp_root_path.GetFiles("*.docx");
                if (file.Length == 0)
                {
                    MessageBox.Show("考生答卷文件缺失，将导致评分失败！", "错误提示");
                }

                // The student pass runs first on the fresh list, and its result is fed into the
                // standard-answer pass. IsMatch is therefore read only after both values are in
                // place.
                listMTResult = GetWord(listMT, file, true);


                //标准答案文件 /index/cache/专业学年/科目|学期/试题id/xxxx.docx


                DirectoryInfo standard_path = new DirectoryInfo(LoginUser.cache_path + LoginUser.cur_major_callindex + @"\" + LoginUser.cur_test_source + @"\" + ltt.tag.ToString() + @"\");
                // Here the standard folder is keyed by ltt.tag, whereas Excel and PowerPoint use
                // parent_no. For question id 42, the pattern "42_sucaib_*.docx" matches a file
                // such as "42_sucaib_samp1.docx".
                FileInfo[] stand_file = standard_path.GetFiles(tmfd.id.ToString() + "_sucaib_*.docx");
                if (stand_file.Length == 0)
                {
                    MessageBox.Show("标准答案文件缺失，将导致评分失败！", "错误提示");
                }

                // Passing false marks these files as the answer source for the same point objects.
                listMTResult = GetWord(listMTResult, stand_file, false);


                foreach (match_table mt_Stemp in listMTResult)
                {
                    if (mt_Stemp.IsMatch == 1)
                    {
                        // The score is stored as text formatted with the current culture. A
                        // standard score of 10 over 3 points writes about 3.33. Items that do not
                        // match keep whatever Score they already had.
                        mt_Stemp.Score = score_point.ToString();
                    }
                }
            }
            return listMTResult;
        }

        #endregion

        #region Excel习题评分
        /// <summary>
        /// Handles excel and wpsxls questions. The work folder is searched for exactly samp1.xlsx,
        /// and the cache folder under parent_no for the file named id plus _sucaib_samp1.xlsx.
        /// </summary>
        private List<match_table> DoExcelScore(List<match_table> listMTResult, learn_test_treeview ltt)
        {
            int count_score_point_num = 0;
            float score_point = 0;

            if (ltt.software.ToLower() == "excel" || ltt.software.ToLower() == "wpsxls")
            {
                learn_question_jiexi_full tmfd = (learn_question_jiexi_full)ltt.data;
                List<match_table> listMT = JsonHelper.JSONToObject<List<match_table>>(tmfd.json_score_point);
                if (listMT == null)
                {
                    return listMTResult;
                }
                count_score_point_num = listMT.Count;
                score_point = (float)tmfd.standard_score / (float)count_score_point_num;
                DirectoryInfo temp_root_path = new DirectoryInfo(LoginUser.user_fullpath + LoginUser.cur_major_callindex + @"\" + LoginUser.user_workpath + @"\jiexi\" + tmfd.id.ToString() + @"\");
                FileInfo[] file = temp_root_path.GetFiles("samp1.xlsx");
                if (file.Length == 0)
                {
                    MessageBox.Show("考生答卷文件缺失，将导致评分失败！", "错误提示");
                }
                // The student's values are gathered before the standard file is read, and the list
                // from this call carries into the next.
                listMTResult = GetExcel(listMT, file, true);


                //标准答案文件 /index/cache/专业学年/科目|学期/试题id/xxxx.xlsx
                DirectoryInfo standard_path = new DirectoryInfo(LoginUser.cache_path + LoginUser.cur_major_callindex + @"\" + LoginUser.cur_test_source + @"\" + ltt.parent_no.ToString() + @"\");
                FileInfo[] stand_file = standard_path.GetFiles(tmfd.id.ToString() + "_sucaib_samp1.xlsx");
                if (stand_file.Length == 0)
                {
                    MessageBox.Show("标准答案文件缺失，将导致评分失败！", "错误提示");
                }
                // IsMatch as set after this second pass decides which items receive score_point
                // below.
                listMTResult = GetExcel(listMTResult, stand_file, false);


                foreach (match_table mt_Stemp in listMTResult)
                {
                    if (mt_Stemp.IsMatch == 1)
                    {
                        mt_Stemp.Score = score_point.ToString();
                    }
                }
            }
            return listMTResult;
        }
        #endregion

        #region Ppt习题评分
        /// <summary>
        /// Handles powerpnt and wpsppt questions with the same two-pass order as the spreadsheet
        /// method. It uses samp1.pptx in the work folder and the id plus _sucaib_samp1.pptx file
        /// under parent_no in the cache.
        /// </summary>
        private List<match_table> DoPptScore(List<match_table> listMTResult, learn_test_treeview ltt)
        {
            int count_score_point_num = 0;
            float score_point = 0;
            if (ltt.software.ToLower() == "powerpnt" || ltt.software.ToLower() == "wpsppt")
            {
                learn_question_jiexi_full tmfd = (learn_question_jiexi_full)ltt.data;
                List<match_table> listMT = JsonHelper.JSONToObject<List<match_table>>(tmfd.json_score_point);
                if (listMT == null)
                {
                    return listMTResult;
                }
                count_score_point_num = listMT.Count;
                score_point = (float)tmfd.standard_score / (float)count_score_point_num;
                DirectoryInfo temp_root_path = new DirectoryInfo(LoginUser.user_fullpath + LoginUser.cur_major_callindex + @"\" + LoginUser.user_workpath + @"\jiexi\" + tmfd.id.ToString() + @"\");
                FileInfo[] file = temp_root_path.GetFiles("samp1.pptx");
                if (file.Length == 0)
                {
                    MessageBox.Show("考生答卷文件缺失，将导致评分失败！", "错误提示");
                }
                // As with the other document types, a missing student file was only warned about,
                // so this call may receive an empty array.
                listMTResult = GetPpt(listMT, file, true);


                //标准答案文件 /index/cache/专业学年/科目|学期/试题id/xxxx.pptx
                DirectoryInfo standard_path = new DirectoryInfo(LoginUser.cache_path + LoginUser.cur_major_callindex + @"\" + LoginUser.cur_test_source + @"\" + ltt.parent_no.ToString() + @"\");
                FileInfo[] stand_file = standard_path.GetFiles(tmfd.id.ToString() + "_sucaib_samp1.pptx");
                if (stand_file.Length == 0)
                {
                    MessageBox.Show("标准答案文件缺失，将导致评分失败！", "错误提示");
                }
                // The student-filled list is passed in, so both values meet on the same objects
                // before the scoring loop.
                listMTResult = GetPpt(listMTResult, stand_file, false);


                foreach (match_table mt_Stemp in listMTResult)
                {
                    if (mt_Stemp.IsMatch == 1)
                    {
                        mt_Stemp.Score = score_point.ToString();
                    }
                }
            }
            return listMTResult;
        }
        #endregion
        #endregion
    }
}
