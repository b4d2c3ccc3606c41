/*
 * Reads property values out of submitted document files and compares them with stored answers,
 * saves test results, and handles a few answer-viewing and command buttons of the main window.
 * GetWord, GetExcel, GetPpt and GetPsd each open files through a shared field (word, mm1word,
 * mm2word, excel, ppt, psd) and walk a list of match_table rows. Each row's ClassName, ObjectName,
 * FieldName and PropertyName choose which getter is called. The value read goes into Value or
 * UserValue depending on IsUser, and IsMatch is set once both sides are non-empty. SaveLanResult
 * and SaveLocalResult write the rounded scores and JSON-serialized answer lists into a result
 * record keyed by LoginUser.user_workpath, and the local save can start a background upload
 * handled by the WorkerPush handlers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using SymeTec.Common;
using SymeTec.Model;
using MineVo.BLL;
using MineVo.DBUtility;
using WRichText = System.Windows.Controls.RichTextBox;
using learn_test_result = SymeTec.Model.learn_test_result;
using match_table = SymeTec.Model.match_table;

namespace MineVo
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Opens each file in one of three objects chosen by its name, then reads one value per
        /// row. For example, "x_samp1.docx" goes to word, "x_mm2.docx" to mm2word, and a name
        /// matching none is ignored. "samp1" is tested first, so a name containing both "samp1" and
        /// "mm1" opens in word. If any Open throws, a message is shown and listMT is returned
        /// without any row being read.
        /// </summary>
        List<match_table> GetWord(List<match_table> listMT, FileInfo[] file, bool IsUser)
        {
            List<match_table> listResult = new List<match_table>();
            try
            {
                foreach (FileInfo f in file)
                {
                    string filename = f.Name;
                    string filepath = f.FullName;

                    // Lowercasing the name makes the tag match case-insensitive, so "SAMP1.docx"
                    // is treated like "samp1.docx".
                    if (filename.ToLower().Contains("samp1"))
                    {
                        word.Open(filepath);
                    }
                    else if (filename.ToLower().Contains("mm1"))
                    {
                        mm1word.Open(filepath);
                    }
                    else if (filename.ToLower().Contains("mm2"))
                    {
                        mm2word.Open(filepath);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return listMT;
            }

            // Rows whose lowercased ClassName matches no branch still reach the assignment below
            // with an empty val and empty Remarks, so they are added to the result with that side
            // blanked.
            for (int i = 0; i < listMT.Count; i++)
            {
                match_table mt = listMT[i];
                string val = string.Empty;
                string Remarks = string.Empty;
                if (mt.ClassName.ToLower() == "document")
                {
                    val = word.GetDocumentPro(mt.PropertyName.ToLower(), out Remarks);
                }
                else if (mt.ClassName.ToLower() == "pagesetup")
                {
                    val = word.GetPageSetup(mt.PropertyName.ToLower(), mt.ObjectName.ToLower(), out Remarks);
                }
                else if (mt.ClassName.ToLower() == "mm1_field")
                {
                    // mm1_field rows are only read when mm1word.Count is above zero; otherwise val
                    // stays empty. The samp1_field and mm2_pagesetup branches are guarded the same
                    // way by their own objects.
                    if (mm1word.Count > 0)
                    {
                        val = mm1word.GetField(mt.PropertyName.ToLower(), out Remarks);
                    }
                }
                else if (mt.ClassName.ToLower() == "samp1_field")
                {
                    if (word.Count > 0)
                    {
                        val = word.GetField(mt.PropertyName.ToLower(), out Remarks);
                    }
                }
                else if (mt.ClassName.ToLower() == "mm2_pagesetup")
                {
                    if (mm2word.Count > 0)
                    {
                        val = mm2word.GetPageSetup(mt.PropertyName.ToLower(), mt.ObjectName.ToLower(), out Remarks);
                    }
                }
                else if (mt.ClassName.ToLower() == "range")
                {
                    // Unlike the other getters, ObjectName is passed to GetRangePro with its
                    // original case.
                    val = word.GetRangePro(mt.ObjectName, mt.FieldName.ToLower(), mt.PropertyName.ToLower(), out Remarks);
                }
                else if (mt.ClassName.ToLower() == "shape")
                {
                    val = word.GetShape(mt.ObjectName.ToLower(), mt.FieldName.ToLower(), mt.PropertyName.ToLower(), out Remarks);
                }
                else if (mt.ClassName.ToLower() == "textbox")
                {
                    val = word.GetTextBox(mt.ObjectName.ToLower(), mt.FieldName.ToLower(), mt.PropertyName.ToLower(), out Remarks);
                }
                else if (mt.ClassName.ToLower() == "background")
                {
                    val = word.GetBackgound(mt.ObjectName.ToLower(), mt.FieldName.ToLower(), mt.PropertyName.ToLower(), out Remarks);
                }
                else if (mt.ClassName.ToLower() == "header")
                {
                    val = word.GetHeaderFooter(true, mt.ObjectName.ToLower(), mt.FieldName.ToLower(), mt.PropertyName.ToLower(), out Remarks);
                }
                else if (mt.ClassName.ToLower() == "footer")
                {
                    val = word.GetHeaderFooter(false, mt.ObjectName.ToLower(), mt.FieldName.ToLower(), mt.PropertyName.ToLower(), out Remarks);
                }
                else if (mt.ClassName.ToLower() == "watermark")
                {
                    val = word.GetWaterMark(mt.ObjectName.ToLower(), mt.FieldName.ToLower(), mt.PropertyName.ToLower(), out Remarks);
                }
                else if (mt.ClassName.ToLower() == "bookmark")
                {
                    val = word.GetBookMark(mt.ObjectName.ToLower(), mt.FieldName.ToLower(), mt.PropertyName.ToLower(), out Remarks);
                }
                else if (mt.ClassName.ToLower() == "footnote")
                {
                    val = word.GetFootNote(mt.ObjectName.ToLower(), mt.FieldName.ToLower(), mt.PropertyName.ToLower(), out Remarks);
                }
                else if (mt.ClassName.ToLower() == "endnote")
                {
                    val = word.GetEndNote(mt.ObjectName.ToLower(), mt.FieldName.ToLower(), mt.PropertyName.ToLower(), out Remarks);
                }
                else if (mt.ClassName.ToLower().Contains("table"))
                {
                    // This branch uses Contains rather than equality, so any ClassName with
                    // "table" anywhere in it lands here. It is tested before "style" and
                    // "contents".
                    val = word.GetTable(mt.ObjectName.ToLower(), mt.FieldName.ToLower(), mt.PropertyName.ToLower(), out Remarks);
                }
                else if (mt.ClassName.ToLower() == "style")
                {
                    val = word.GetStyle(mt.ObjectName.ToLower(), mt.FieldName.ToLower(), mt.PropertyName.ToLower(), out Remarks);
                }
                else if (mt.ClassName.ToLower() == "contents")
                {
                    val = word.GetContents(mt.ObjectName.ToLower(), mt.FieldName.ToLower(), mt.PropertyName.ToLower(), out Remarks);
                }
                else if (mt.ClassName.ToLower() == "file" && mt.PropertyName.ToLower() == "exists")
                {
                    // The folder of the first file is used, so an empty file array throws here,
                    // and this is outside the try block above. For example, folder "D:\exam" with
                    // FieldName "a.txt" checks "D:\exam\a.txt". When the folder path contains
                    // "AppData", the stored mt.Value is copied instead of checking the disk.
                    string explorerfloder = file[0].Directory.FullName;
                    if (explorerfloder.Contains("AppData"))
                    {
                        val = mt.Value;
                    }
                    else
                    {
                        val = File.Exists(explorerfloder + "\\" + mt.FieldName) ? "True" : "False";
                    }
                    Remarks = "文件是否存在";
                }
                // Only the side named by IsUser is overwritten and the other keeps its earlier
                // content. A call with IsUser false and a later one with true over the same rows
                // therefore fills both sides.
                if (IsUser)
                {
                    mt.UserValue = val;
                }
                else
                {
                    mt.Value = val;
                }
                // IsMatch becomes 1 or 0 from Utils.ComStr on the lowercased values. It is only
                // set when neither side is empty, so a row with one side missing keeps whatever
                // IsMatch it had.
                if (mt.Value != string.Empty && mt.UserValue != string.Empty)
                {
                    mt.IsMatch = Utils.ComStr(mt.UserValue.ToLower(), mt.Value.ToLower()) ? 1 : 0;
                }
                mt.Remarks = Remarks;
                listResult.Add(mt);
            }
            // Each object is closed only if its Count is above zero.
            if (word.Count > 0)
            {
                word.Close();
            }
            if (mm1word.Count > 0)
            {
                mm1word.Close();
            }
            if (mm2word.Count > 0)
            {
                mm2word.Close();
            }
            return listResult;
        }
        /// <summary>
        /// Opens each file in turn and reads every row against it, so the result holds one entry
        /// per file per row. For example, two files and three rows give six entries. If any Open
        /// returns false, listMT is returned at once, and rows already read from earlier files are
        /// dropped from the returned list.
        /// </summary>
        List<match_table> GetExcel(List<match_table> listMT, FileInfo[] file, bool IsUser)
        {
            List<match_table> listResult = new List<match_table>();
            foreach (FileInfo f in file)
            {
                string filepath = f.FullName;

                if (!excel.Open(filepath))
                {
                    return listMT;
                }

                for (int i = 0; i < listMT.Count; i++)
                {
                    match_table mt = listMT[i];
                    string val = string.Empty;
                    string Remarks = string.Empty;
                    // Only a ClassName containing '[' is read. The text before the first '[' is
                    // lowercased to pick the branch, so "Sheets[1]" becomes "sheets". Prefixes
                    // other than "workbook" and "sheets", and names without '[', leave val empty.
                    if (mt.ClassName.ToLower().Contains("["))
                    {
                        string classPrefix = mt.ClassName.Substring(0, mt.ClassName.IndexOf('[')).ToLower();
                        switch (classPrefix)
                        {
                            case "workbook":
                                val = excel.GetWorkBookPro(mt.ClassName, mt.ObjectName, mt.FieldName, mt.PropertyName, out Remarks);
                                break;

                            case "sheets":
                                // A bracketed ObjectName is routed by its prefix. For example,
                                // "Range[A1]" becomes "range" and is read with GetSheetPro, while
                                // "PivotTable[1]" goes to GetPivotTablePro. Any other prefix
                                // leaves val empty.
                                if (mt.ObjectName.ToLower().Contains("["))
                                {
                                    string objectPrefix = mt.ObjectName.Substring(0, mt.ObjectName.IndexOf('[')).ToLower();
                                    switch (objectPrefix)
                                    {
                                        case "pivottable":
                                            val = excel.GetPivotTablePro(mt.ClassName, mt.ObjectName, mt.FieldName, mt.PropertyName, out Remarks);
                                            break;

                                        case "range":
                                            val = excel.GetSheetPro(mt.ClassName, mt.ObjectName, mt.FieldName, mt.PropertyName, out Remarks);
                                            break;
                                    }
                                }
                                else
                                {
                                    // Both "tab" and "pagesetup" are read through GetPageSetup.
                                    // Any unbracketed ObjectName not listed here falls through to
                                    // GetSheetPro.
                                    if (mt.ObjectName.ToLower() == "tab")
                                    {
                                        val = excel.GetPageSetup(mt.ClassName, mt.ObjectName, mt.FieldName, mt.PropertyName, out Remarks);
                                    }
                                    else if (mt.ObjectName.ToLower() == "pagesetup")
                                    {
                                        val = excel.GetPageSetup(mt.ClassName, mt.ObjectName, mt.FieldName, mt.PropertyName, out Remarks);
                                    }
                                    else if (mt.ObjectName.ToLower() == "chart")
                                    {
                                        val = excel.GetChartPro(mt.ClassName, mt.ObjectName, mt.FieldName, mt.PropertyName, out Remarks);
                                    }
                                    else if (mt.ObjectName.ToLower() == "sparklinegroups")
                                    {
                                        val = excel.GetSparklineGroupsPro(mt.ClassName, mt.ObjectName, mt.FieldName, mt.PropertyName, out Remarks);
                                    }
                                    else if (mt.ObjectName.ToLower() == "smartart")
                                    {
                                        val = excel.GetSmartArtPro(mt.ClassName, mt.ObjectName, mt.FieldName, mt.PropertyName, out Remarks);
                                    }
                                    else
                                    {
                                        val = excel.GetSheetPro(mt.ClassName, mt.ObjectName, mt.FieldName, mt.PropertyName, out Remarks);
                                    }
                                }
                                break;
                        }
                    }
                    if (IsUser)
                    {
                        mt.UserValue = val;
                    }
                    else
                    {
                        mt.Value = val;
                    }
                    if (mt.Value != string.Empty && mt.UserValue != string.Empty)
                    {
                        mt.IsMatch = Utils.ComStr(mt.UserValue.ToLower(), mt.Value.ToLower()) ? 1 : 0;
                    }
                    mt.Remarks = Remarks;
                    listResult.Add(mt);
                }
                // Closed after each file, before the next one is opened with the same excel
                // object.
                excel.Close();
            }
            return listResult;
        }
        /// <summary>
        /// Opens each file through ppt and reads every row against it. Like GetExcel, the result
        /// holds one entry per file per read row. The return value of Open is not checked.
        /// </summary>
        List<match_table> GetPpt(List<match_table> listMT, FileInfo[] file, bool IsUser)
        {
            List<match_table> listResult = new List<match_table>();
            foreach (FileInfo f in file)
            {
                string filepath = f.FullName;

                ppt.Open(filepath);
                for (int i = 0; i < listMT.Count; i++)
                {
                    match_table mt = listMT[i];
                    string val = string.Empty;
                    string Remarks = string.Empty;
                    // A row with an empty ClassName is skipped by continue and never added to
                    // listResult. The Word and Excel readers, by contrast, add unmatched rows with
                    // an empty value.
                    if (mt.ClassName.ToLower() == string.Empty || mt.ClassName.ToLower() == "")
                    {
                        continue;
                    }
                    // An exact "slides" row with no ObjectName is read for the whole slide set by
                    // GetSlidePro. With an ObjectName, slides 1 to ppt.Count are tried as
                    // "slides[1]", "slides[2]" and so on. If none gives a value, val ends empty.
                    if (mt.ClassName.ToLower() == "slides")
                    {
                        if (mt.ObjectName.ToLower() == "")
                        {
                            val = ppt.GetSlidePro(mt.ClassName, mt.FieldName, mt.PropertyName, out Remarks);
                        }
                        else
                        {
                            // Slides are queried in order, and the first slide that gives a
                            // non-empty value for the object decides the value.
                            for (int j = 1; j <= ppt.Count; j++)
                            {
                                val = ppt.GetSlideChildPro("slides[" + j + "]", mt.ObjectName, mt.FieldName, mt.PropertyName, out Remarks);
                                if (val != string.Empty)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    else if (mt.ClassName.ToLower() == "document")
                    {
                        val = ppt.GetDocumentPro(mt.ClassName, mt.PropertyName, out Remarks);
                    }
                    else if (mt.ClassName.ToLower() == "show")
                    {
                        val = ppt.GetShowPro(mt.ClassName, mt.PropertyName, out Remarks);
                    }
                    else if (mt.ClassName.ToLower().Contains("masters[") && mt.ObjectName == string.Empty)
                    {
                        val = ppt.GetMasterSlidePro(mt.ClassName, mt.FieldName, mt.PropertyName, out Remarks);
                    }
                    else if (mt.ClassName.ToLower().Contains("slides[") && mt.ObjectName == string.Empty)
                    {
                        val = ppt.GetSingleSlidePro(mt.ClassName, mt.FieldName, mt.PropertyName, out Remarks);
                    }
                    else
                    {
                        // The else branch assumes ClassName contains '['. Without one, IndexOf
                        // returns -1 and Substring throws, and nothing in this method catches it.
                        // Only "masters" and "slides" prefixes are read, and others leave val
                        // empty.
                        string classPrefix = mt.ClassName.Substring(0, mt.ClassName.IndexOf('[')).ToLower();
                        switch (classPrefix)
                        {
                            case "masters":
                                val = ppt.GetMasterSlideChildPro(mt.ClassName, mt.ObjectName, mt.FieldName, mt.PropertyName, out Remarks);
                                break;
                            case "slides":
                                val = ppt.GetSlideChildPro(mt.ClassName, mt.ObjectName, mt.FieldName, mt.PropertyName, out Remarks);
                                break;
                        }
                    }
                    if (IsUser)
                    {
                        mt.UserValue = val;
                    }
                    else
                    {
                        mt.Value = val;
                    }
                    if (mt.Value != string.Empty && mt.UserValue != string.Empty)
                    {
                        mt.IsMatch = Utils.ComStr(mt.UserValue.ToLower(), mt.Value.ToLower()) ? 1 : 0;
                    }

                    mt.Remarks = Remarks;
                    listResult.Add(mt);
                }
                ppt.Close();
            }
            return listResult;
        }
        /// <summary>
        /// Opens each file through psd and reads every row against it, so the result again holds
        /// one entry per file per row. A "psdfile" row reads a setup property, a "layer" row reads
        /// a layer value, and any other ClassName leaves val empty.
        /// </summary>
        List<match_table> GetPsd(List<match_table> listMT, FileInfo[] file, bool IsUser)
        {
            List<match_table> listResult = new List<match_table>();
            foreach (FileInfo f in file)
            {
                string filepath = f.FullName;
                psd.Open(filepath);
                for (int i = 0; i < listMT.Count; i++)
                {
                    string val = string.Empty;
                    string Remarks = string.Empty;
                    match_table mt = listMT[i];
                    if (mt.ClassName.ToLower() == "psdfile")
                    {
                        val = psd.GetSetup(mt.PropertyName, out Remarks);
                    }
                    else if (mt.ClassName.ToLower() == "layer")
                    {
                        // The property name "rgb" in any case is translated to the query name
                        // "Color", while other names are passed unchanged.
                        if (mt.PropertyName.ToLower() == "rgb")
                        {
                            val = psd.GetLayerValue(mt.ObjectName, mt.FieldName, "Color", out Remarks);
                        }
                        else
                        {
                            val = psd.GetLayerValue(mt.ObjectName, mt.FieldName, mt.PropertyName, out Remarks);
                        }
                    }
                    if (IsUser)
                    {
                        mt.UserValue = val;
                    }
                    else
                    {
                        mt.Value = val;
                    }
                    if (mt.Value != string.Empty && mt.UserValue != string.Empty)
                    {
                        mt.IsMatch = Utils.ComStr(mt.UserValue.ToLower(), mt.Value.ToLower()) ? 1 : 0;
                    }
                    mt.Remarks = Remarks;
                    listResult.Add(mt);
                }
            }
            return listResult;
        }

        /// <summary>
        /// Inserts or updates the result record whose number is LoginUser.user_workpath, choosing
        /// by whether GetModel finds it. The return value is what Add returns when inserting. When
        /// updating, it is the result_id field if Update succeeds and 0 if it fails. The out model
        /// is set to the record in both cases.
        /// </summary>
        private int SaveLanResult(string action, string result_no, int status, out learn_test_result model)
        {
            int resultValue = 0;
            learn_test_result model_result = new learn_test_result();//用于返回结果
            MineVo.BLL.learn_test_result bll_resultModel = new MineVo.BLL.learn_test_result("spt_");
            model_result = bll_resultModel.GetModel(LoginUser.user_workpath);
            // On first save, the status comes from the argument and the time limit from the test.
            // On update, both come from the argument and the elapsed timeSpan.
            if (model_result == null)
            {
                model_result = new learn_test_result();
                model_result.result_no = LoginUser.user_workpath;
                model_result.task_id = this.task_id;
                model_result.task_no = this.task_no;
                model_result.task_title = this.task_title;

                model_result.test_id = this.testModel.id;
                model_result.test_no = testModel.test_no;
                model_result.test_title = testModel.title;
                // An answer list is serialized only when it has items; an empty list leaves the
                // JSON field as the new object left it.
                if (listDanxuan.Count > 0)
                {
                    model_result.result_danxuan = JsonHelper.ObjectToJSON(listDanxuan);
                }
                if (listDuoxuan.Count > 0)
                {
                    model_result.result_duoxuan = JsonHelper.ObjectToJSON(listDuoxuan);
                }
                if (listPanduan.Count > 0)
                {
                    model_result.result_panduan = JsonHelper.ObjectToJSON(listPanduan);
                }
                if (listJiexi.Count > 0)
                {
                    model_result.result_jiexi = JsonHelper.ObjectToJSON(listJiexi);
                }
                // Each part score is rounded to zero decimals with Utils.Round and stored as an
                // int, while the total is stored as a float.
                model_result.score_danxuan = (int)Utils.Round(score_danxuan, 0);
                model_result.score_duoxuan = (int)Utils.Round(score_duoxuan, 0);
                model_result.score_panduan = (int)Utils.Round(score_panduan, 0);
                model_result.score_jiexi = (int)Utils.Round(score_jiexi, 0);
                model_result.score_total = (float)Utils.Round(score_total, 0);
                model_result.status = status;
                model_result.time_limit = testModel.time_limit;
                model_result.user_id = LoginUser.stuModel.id;
                model_result.add_time = DateTime.Now;
                model_result.update_time = model_result.add_time; ;
                resultValue = bll_resultModel.Add(model_result);

            }
            else
            {
                model_result = bll_resultModel.GetModel(LoginUser.user_workpath);
                // As in the insert branch, only non-empty lists are written. A list that is now
                // empty leaves the earlier stored JSON in place.
                if (listDanxuan.Count > 0)
                {
                    model_result.result_danxuan = JsonHelper.ObjectToJSON(listDanxuan);
                }
                if (listDuoxuan.Count > 0)
                {
                    model_result.result_duoxuan = JsonHelper.ObjectToJSON(listDuoxuan);
                }
                if (listPanduan.Count > 0)
                {
                    model_result.result_panduan = JsonHelper.ObjectToJSON(listPanduan);
                }
                if (listJiexi.Count > 0)
                {
                    model_result.result_jiexi = JsonHelper.ObjectToJSON(listJiexi);
                }
                model_result.score_danxuan = (int)Utils.Round(score_danxuan, 0);
                model_result.score_duoxuan = (int)Utils.Round(score_duoxuan, 0);
                model_result.score_panduan = (int)Utils.Round(score_panduan, 0);
                model_result.score_jiexi = (int)Utils.Round(score_jiexi, 0);
                model_result.score_total = (float)Utils.Round(score_total, 0);
                model_result.status = status;//0：未产生考试记录 1：考试中  2：已完成
                // time_limit now holds the elapsed seconds from timeSpan rather than the test's
                // limit. For example, 12 min 30.6 s gives 750.6, which Convert.ToInt32 rounds to
                // 751.
                model_result.time_limit = Convert.ToInt32(timeSpan.TotalSeconds);
                model_result.update_time = DateTime.Now; ;
                if (bll_resultModel.Update(model_result))
                {
                    resultValue = result_id;
                }
                else
                {
                    resultValue = 0;
                }
            }
            model = model_result;
            return resultValue;
        }
        /// <summary>
        /// Stores the result in the local sqlite store, keyed by LoginUser.user_workpath. It
        /// returns 1 with the record in model on success. It returns 0 with model null when the
        /// save fails or any exception is thrown, and the exception message is shown in a box.
        /// </summary>
        private int SaveLocalResult(out learn_test_result model)
        {
            try
            {
                int resultValue = 0;
                learn_test_result model_result = new learn_test_result();//用于返回结果
                sqlite_learn_test_result bll_resultModel = new sqlite_learn_test_result("spt_");
                model_result = bll_resultModel.GetModel(LoginUser.user_workpath);
                if (model_result == null)
                {
                    model_result = new learn_test_result();
                    model_result.result_no = LoginUser.user_workpath;
                    model_result.task_id = this.task_id;

                    model_result.test_id = this.testModel.id;
                    model_result.test_no = testModel.test_no;
                    model_result.test_title = testModel.title;
                    // Unlike SaveLanResult, every list is serialized even when empty, and status
                    // is fixed at 2 for a new record.
                    model_result.result_danxuan = JsonHelper.ObjectToJSON(listDanxuan);
                    model_result.result_duoxuan = JsonHelper.ObjectToJSON(listDuoxuan);
                    model_result.result_panduan = JsonHelper.ObjectToJSON(listPanduan);
                    model_result.result_jiexi = JsonHelper.ObjectToJSON(listJiexi);
                    model_result.score_danxuan = (int)Utils.Round(score_danxuan, 0);
                    model_result.score_duoxuan = (int)Utils.Round(score_duoxuan, 0);
                    model_result.score_panduan = (int)Utils.Round(score_panduan, 0);
                    model_result.score_jiexi = (int)Utils.Round(score_jiexi, 0);
                    model_result.score_total = (float)Utils.Round(score_total, 0);
                    model_result.status = 2;
                    model_result.time_limit = Convert.ToInt32(timeSpan.TotalSeconds);
                    // user_id comes from the student model for Student users and from modelUser
                    // for Default users. Other user types leave it at the model's default.
                    if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.Student)
                    {
                        model_result.user_id = LoginUser.stuModel.id;
                    }
                    else if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.Default)
                    {
                        model_result.user_id = LoginUser.modelUser.id;
                    }
                    model_result.add_time = DateTime.Now;
                    model_result.update_time = model_result.add_time; ;
                    resultValue = bll_resultModel.Add(model_result);

                    if (LoginUser.modelUser.orgModel != null)
                    {
                        // The organisation id is wrapped in commas, so a whole entry must match.
                        // For example, an orglist of ",3,12," matches id 12 but not id 1. An
                        // upload is only started for a newly inserted record, never after an
                        // update.
                        if (testModel.orglist.Contains("," + LoginUser.modelUser.orgModel.id + ","))
                        {
                            //对考试结果进行上传
                            System.ComponentModel.BackgroundWorker workerPush = new System.ComponentModel.BackgroundWorker();
                            workerPush.WorkerReportsProgress = true;
                            workerPush.WorkerSupportsCancellation = true;
                            workerPush.DoWork += new System.ComponentModel.DoWorkEventHandler(WorkerPush_DoWork);
                            workerPush.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(WorkerPush_ProgressChanged);
                            workerPush.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(WorkerPush_Completed);
                            // RunWorkerAsync returns at once, so this method returns before the
                            // upload finishes. WorkerPush_DoWork reads the record back from the
                            // store by user_workpath instead of receiving model_result.
                            workerPush.RunWorkerAsync();
                        }
                    }
                }
                else
                {
                    model_result.result_danxuan = JsonHelper.ObjectToJSON(listDanxuan);
                    model_result.result_duoxuan = JsonHelper.ObjectToJSON(listDuoxuan);
                    model_result.result_panduan = JsonHelper.ObjectToJSON(listPanduan);
                    model_result.result_jiexi = JsonHelper.ObjectToJSON(listJiexi);
                    model_result.score_danxuan = (int)Utils.Round(score_danxuan, 0);
                    model_result.score_duoxuan = (int)Utils.Round(score_duoxuan, 0);
                    model_result.score_panduan = (int)Utils.Round(score_panduan, 0);
                    model_result.score_jiexi = (int)Utils.Round(score_jiexi, 0);
                    model_result.score_total = (float)Utils.Round(score_total, 0);
                    model_result.time_limit = Convert.ToInt32(timeSpan.TotalSeconds);
                    model_result.update_time = DateTime.Now; ;
                    if (bll_resultModel.Update(model_result))
                    {
                        // On update, the record's own id is returned on success and -1 on failure,
                        // which the check below turns into 0.
                        resultValue = model_result.id;
                    }
                    else
                    {
                        resultValue = -1;
                    }
                }
                // Update failure sets -1, which fails this check, as does a negative Add result.
                if (resultValue >= 0)
                {
                    model = model_result;
                    return 1;
                }
                else
                {
                    model = null;
                    return 0;
                }
            }
            catch (Exception ex)
            {
                MineVo.UI.XMessageBox.Show(ex.Message, "提示");
                model = null;
                return 0;
            }
        }

        /// <summary>
        /// Questions outside the "jiexi" group show curStandardAnswer as plain text in a message
        /// box. "jiexi" questions open a topmost modal StandardAnswerWindow for curquestion_id
        /// instead.
        /// </summary>
        private void btnViewStandardAnswer_Click(object sender, RoutedEventArgs e)
        {
            if (curQuestion.group != "jiexi")
            {
                MessageBox.Show(curStandardAnswer, "参考答案");
            }
            else
            {
                StandardAnswerWindow answer = new StandardAnswerWindow(curquestion_id.ToString());
                answer.Topmost = true;
                answer.ShowDialog();
            }
        }
        /// <summary>
        /// Resets the five score fields to zero, then calls DoScore for each entry in listLtt.
        /// Entries whose lowercased software is one of the fifteen names listed below are passed
        /// over without scoring. An exception stops the loop and is shown in a box, and scores
        /// gathered before it are kept.
        /// </summary>
        void TotalScore()
        {
            score_danxuan = 0;
            score_duoxuan = 0;
            score_panduan = 0;
            score_jiexi = 0;
            score_total = 0;
            try
            {
                // The counter runs from 1 and indexes with i - 1, so every entry from index 0 to
                // Count - 1 is visited.
                for (int i = 1; i <= listLtt.Count; i++)
                {
                    learn_test_treeview ltt = listLtt[i - 1];
                    switch (ltt.software.ToLower())
                    {
                        case "win10":
                            break;
                        case "excel":
                            break;
                        case "msdev":
                            break;
                        case "mysql":
                            break;
                        case "win10net":
                            break;
                        case "explorer":
                            break;
                        case "powerpnt":
                            break;
                        case "msaccess":
                            break;
                        case "edge":
                            break;
                        case "winword":
                            break;
                        case "photoshop":
                            break;
                        case "python":
                            break;
                        case "wpsdoc":
                            break;
                        case "wpsxls":
                            break;
                        case "wpsppt":
                            break;
                        default:
                            DoScore(ltt);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Marks the command as unable to run and handled, so routing stops here and any control
        /// bound to it is disabled.
        /// </summary>
        private void CommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;
            e.Handled = true;
        }

        private void btnViewYangZhang_Click(object sender, RoutedEventArgs e)
        {
            // Opened modeless and topmost with the current listyzPath, which ResetYangZhang fills.
            YangZhangWindow window = new YangZhangWindow(listyzPath);
            window.Topmost = true;
            window.Show();
        }

        /// <summary>
        /// Rebuilds the list of sample images for the current question and shows the button only
        /// when at least one image exists and the question group is "jiexi". For example, question
        /// id 57 is looked up as "57_yangzhang.jpg", "57_yangzhang01.jpg" and "57_yangzhang02.jpg"
        /// in the test folder. The images that exist are added in that order.
        /// </summary>
        private void ResetYangZhang()
        {
            listyzPath.Clear();
            // No separator is inserted between cache_path and cur_major_callindex, so cache_path
            // must already end with one for the path to be valid.
            string yangZhang = LoginUser.cache_path + LoginUser.cur_major_callindex + "\\test\\" + this.test_no + "\\" + curquestion_id.ToString() + "_yangzhang.jpg";
            string yangZhang01 = LoginUser.cache_path + LoginUser.cur_major_callindex + "\\test\\" + this.test_no + "\\" + curquestion_id.ToString() + "_yangzhang01.jpg";
            string yangZhang02 = LoginUser.cache_path + LoginUser.cur_major_callindex + "\\test\\" + this.test_no + "\\" + curquestion_id.ToString() + "_yangzhang02.jpg";
            if (File.Exists(yangZhang))
            {
                listyzPath.Add(yangZhang);
            }
            if (File.Exists(yangZhang01))
            {
                listyzPath.Add(yangZhang01);
            }
            if (File.Exists(yangZhang02))
            {
                listyzPath.Add(yangZhang02);
            }
            if (listyzPath.Count == 0 || curQuestion.group != "jiexi")
            {
                btnViewYangZhang.Visibility = Visibility.Collapsed;
            }
            else
            {
                btnViewYangZhang.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Runs on the BackgroundWorker thread started by SaveLocalResult. It re-reads the local
        /// record and posts it as a URL-encoded form with the user name, password and record JSON
        /// to the upload action under LoginUser.apiurl. If no record is found nothing is sent. Any
        /// exception from the request or from parsing the reply is caught and dropped, so a failed
        /// upload is not reported.
        /// </summary>
        private void WorkerPush_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            sqlite_learn_test_result bll_resultModel = new sqlite_learn_test_result("spt_");
            learn_test_result model_result = bll_resultModel.GetModel(LoginUser.user_workpath);
            //提交缓存数据
            if (model_result != null)
            {
                try
                {
                    string temp = string.Empty;
                    string resultJson = JsonHelper.ObjectToJSON(model_result);
                    temp = "txtUserName=" + System.Net.WebUtility.UrlEncode(LoginUser.modelUser.user_name);
                    temp += "&txtPassword=" + System.Net.WebUtility.UrlEncode(LoginUser.password);
                    temp += "&txtData=" + System.Net.WebUtility.UrlEncode(resultJson);
                    string t = XNetRequest.PostUrl(LoginUser.apiurl + "/tools/learn_ajax.ashx?action=app_user_testresult_upload", temp);
                    JsonHelper.JSONToObject<SymeTec.Model.Msg>(t);
                }
                catch
                {
                }
            }
        }

        private void WorkerPush_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
        }

        private void WorkerPush_Completed(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
            }));
        }

        private void Pre_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            // Always allows the command, so the button bound to it stays enabled, unlike the
            // commands routed through CommandCanExecute.
            e.CanExecute = true;
        }

        private void Next_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void Mark_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

    }
}
