/*
 * Two static helpers for the exam client that act on whole processes. HideTaskbar kills or
 * restarts explorer to hide or show the taskbar. MonitorProcesses scans every running process for
 * names on a small blocklist and kills matches, either outright or after asking the user. The two
 * methods share no state and can be called in any order. Errors are swallowed, so neither method
 * ever throws.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Input;


namespace MineVo
{
    public class AntiCheating
    {
        /// <summary>  
        /// 隐藏任务栏  
        /// </summary>  
        /// <param name="hide">是:true,否:false</param>  
        public static void HideTaskbar(bool hide)
        {
            // Any failure to list, kill or start a process is ignored, so a caller gets no signal
            // that the taskbar state did not change.
            try
            {
                Process[] temp = Process.GetProcessesByName("explorer");
                // The four cases are these. Hide with explorer running kills every instance. Show
                // with none running starts one. Hide with none running does nothing, and show with
                // explorer already running also does nothing.
                if (temp.Length != 0 || !hide)
                {
                    // Hiding kills every explorer process, which takes the taskbar down with it.
                    // Showing starts explorer.exe when none is running.
                    if (hide)
                    {
                        foreach (Process p in temp)
                        {
                            p.Kill();
                        }
                    }
                    else if (temp.Length == 0)
                    {
                        Process.Start("explorer.exe");
                    }
                }
            }
            catch
            { }
        }


        /// <summary>
        /// Returns false only when the user declines a prompt in the asking mode. Every other
        /// outcome returns true, including an exception while listing processes, and auto-kill mode
        /// never returns false.
        /// </summary>
        public static bool MonitorProcesses(bool isAutoKill)
        {
            // These two lists live only for one call. The first holds blocklist keys the user
            // agreed to close; the second holds keys the user refused.
            List<string> list = new List<string>();
            List<string> list2 = new List<string>();
            //不允许运行的进程
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            // Keys are matched as lowercase substrings of the process name, so "qq" also matches a
            // name such as "qqbrowser". Keys are tried in insertion order, and the first match
            // wins because each branch breaks.
            dictionary.Add("360se", "360安全浏览器");
            dictionary.Add("qq", "QQ");
            dictionary.Add("weixin", "微信");
            try
            {
                Process[] processes = Process.GetProcesses();
                //循环运行的进程
                foreach (Process process in processes)
                {
                    // A per-process failure is swallowed, such as a process that exits or denies
                    // access before Kill, so the scan continues with the next process.
                    try
                    {
                        string item = process.ProcessName.ToLower();
                        if (!isAutoKill)
                        {
                            foreach (KeyValuePair<string, string> item2 in dictionary)
                            {
                                if (item.Contains(item2.Key))
                                {
                                    // Once a key has been approved in this call, later processes
                                    // matching it are killed without asking again.
                                    if (list.Contains(item2.Key))
                                    {
                                        process.Kill();
                                        break;
                                    }
                                    else
                                    {
                                        // A key already refused in this call falls through to the
                                        // break below, so later processes with that key are left
                                        // running and no second prompt appears.
                                        if (!list2.Contains(item2.Key))
                                        {
                                            StringBuilder stringBuilder = new StringBuilder();
                                            stringBuilder.AppendFormat("考试系统将关闭进程【{0}】，确定要关闭吗?", item2.Value);
                                            // The prompt blocks the scan until answered. OK kills
                                            // the process and records the key as approved; Cancel
                                            // records it as refused.
                                            if (System.Windows.MessageBox.Show(stringBuilder.ToString(), "提示", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                                            {
                                                process.Kill();
                                                if (!list.Contains(item2.Key))
                                                {
                                                    list.Add(item2.Key);
                                                    break;
                                                }
                                                break;
                                            }
                                            if (!list2.Contains(item2.Key))
                                            {
                                                list2.Add(item2.Key);
                                                break;
                                            }
                                            break;
                                        }
                                        break;
                                    }
                                }
                            }
                            // Skips the unconditional kill loop below, which runs only when
                            // isAutoKill is true.
                            continue;
                        }
                        foreach (KeyValuePair<string, string> item3 in dictionary)
                        {
                            if (item.Contains(item3.Key))
                            {
                                process.Kill();
                                break;
                            }
                        }
                    }
                    catch { }
                }
                // A single refusal during the scan makes the whole call report false.
                if (list2.Count > 0)
                {
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                return true;
            }
        }
    }
}
