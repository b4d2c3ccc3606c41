/*
 * Builds scoring inputs in a temporary folder for each instance and reads them back through the
 * same readers the exam window uses. GlobalConfig writes a samp1.x file that FileHelper.GetXFile
 * then reads, AccessCode parses exported Access text files, and FileHelper.GetCFile splits a C
 * file into lines flagged for comparison with Utils string helpers. The constructor creates the
 * folder and Dispose deletes it with everything inside.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MineVo.DBUtility;
using SymeTec.BLL.Win10;
using SymeTec.Common;
using SymeTec.Model;
using XWin10.Common;
using Xunit;

namespace MineVo.Tests
{
    /// <summary>
    /// The exam window's scoring, through the readers it calls, on files made here: a samp1.x that
    /// XWin10's GlobalConfig writes (Windows and Edge tasks), an Access SaveAsText export (Access
    /// forms, reports and macros) and a C task file.
    /// </summary>
    public class ExamTests : IDisposable
    {
        /// <summary>
        /// A GUID in the name keeps folders from different instances apart.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "minevo-exam-" + Guid.NewGuid().ToString("N"));

        public ExamTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void Samp1XWithNestedGreaterThanIsReadBackForScoring()
        {
            // The simulator saves a grid row (an environment variable) and a list entry (a start page)
            // whose values hold ">", then starts again on the same file.
            string x = Path.Combine(dir, "samp1.x");
            // listConfig is static. Clearing it before Load makes the load start from this file
            // instead of entries left by an earlier test.
            GlobalConfig.listConfig = null;
            GlobalConfig.Load(new[] { x });
            // The last two arguments and the name form the Tag in reverse order, joined by ">":
            // "系统>环境变量>ev", as the next assert checks.
            GlobalConfig.Add("datagridUserEV", "ev", "JAVA_HOME", "C:\\jdk>8", "环境变量", "系统");
            GlobalConfig.Update("listStartPage", "sp", new List<KV> { new KV { Key = "1", Value = "http://a.example/?a>b" } }, "启动时", "设置");
            Assert.Contains("\"Tag\":\"系统>环境变量>ev\"", File.ReadAllText(x));
            // Reloading from disk yields exactly the two saved points, even though their values
            // and Tag hold ">".
            GlobalConfig.listConfig = null;
            GlobalConfig.Load(new[] { x });
            Assert.Equal(2, GlobalConfig.listConfig.Count);

            // GetX: the point's PropertyName is B, its value C and its remark A.
            List<Win10Config> list = FileHelper.GetXFile(x);
            // Points are found by B, the property name. A holds the Tag and C holds the values as
            // JSON, which are parsed here to get back the original strings.
            Win10Config ev = list.Find(p => p.B == "datagridUserEV");
            Assert.Equal("系统>环境变量>ev", ev.A);
            Assert.Equal("C:\\jdk>8", SymeTec.Common.JsonHelper.JSONToObject<Dictionary<string, object>>(ev.C)["JAVA_HOME"].ToString());
            Win10Config sp = list.Find(p => p.B == "listStartPage");
            Assert.Equal("http://a.example/?a>b", SymeTec.Common.JsonHelper.JSONToObject<Dictionary<string, object>>(sp.C)["1"].ToString());
            // A point that was never saved is absent, so Find returns null.
            Assert.Null(list.Find(p => p.B == "cbFirewall"));
        }

        /// <summary>
        /// The text has the shape of a form export: RecordSource spread over two quoted lines,
        /// nested Begin/End blocks, a hex RecSrcDt block, and code after CodeBehindForm.
        /// </summary>
        private static readonly string FormText = string.Join("\r\n",
            "Version =20",
            "VersionRequired =20",
            "Begin Form",
            "    RecordSelectors = NotDefault",
            "    Width =8503",
            "    RecSrcDt = Begin",
            "        0x5bd3b4a9c8d8e540",
            "    End",
            "    Caption =\"学生信息\"",
            "    RecordSource =\"SELECT 学号, 姓名 FROM 学生 \"",
            "        \"WHERE 年级=1;\"",
            "    Begin",
            "        Begin Label",
            "            BackStyle =0",
            "        End",
            "        Begin Section",
            "            Name =\"主体\"",
            "            Begin",
            "                Begin CommandButton",
            "                    Name =\"cmdClose\"",
            "                    Caption =\"关闭\"",
            "                    OnClick =\"[Event Procedure]\"",
            "                End",
            "            End",
            "        End",
            "    End",
            "End",
            "CodeBehindForm",
            "Private Sub cmdClose_Click()",
            "    Caption = \"x\"",
            "End Sub");

        /// <summary>
        /// A macro export with two action blocks, the first with two Argument lines, and a comment
        /// block with escaped quotes.
        /// </summary>
        private static readonly string MacroText = string.Join("\r\n",
            "Version =196611",
            "ColumnsShown =0",
            "Begin",
            "    Action =\"OpenForm\"",
            "    Argument =\"学生信息\"",
            "    Argument =\"0\"",
            "End",
            "Begin",
            "    Action =\"Close\"",
            "    Argument =\"2\"",
            "End",
            "Begin",
            "    Comment =\"_AXL:<?xml version=\\\"1.0\\\"?>\"",
            "End");

        [Fact]
        public void AccessExportIsReadForFormControlAndMacroPoints()
        {
            // SaveAsText writes Unicode files named questionid_class_object.txt.
            string path = dir + Path.DirectorySeparatorChar;
            // Encoding.Unicode writes UTF-16 little-endian with a byte order mark, like the
            // exported files.
            File.WriteAllText(path + "12_form_学生信息.txt", FormText, Encoding.Unicode);
            File.WriteAllText(path + "12_macro_宏1.txt", MacroText, Encoding.Unicode);
            AccessCode accessCode = new AccessCode();
            accessCode.Add(path + "12_form_学生信息.txt");
            accessCode.Add(path + "12_macro_宏1.txt");

            // The quotes around the Caption value are removed.
            Assert.Equal("学生信息", accessCode.GetProperty(12, "Form", "学生信息", "Caption"));
            // The two quoted parts of RecordSource are joined. The trailing space after 学生 gives
            // the single space before WHERE, and the lower-case property name still matches.
            Assert.Equal("SELECT 学号, 姓名 FROM 学生 WHERE 年级=1;", accessCode.GetProperty(12, "Form", "学生信息", "recordsource"));
            // A property the form does not set gives an empty string.
            Assert.Equal("", accessCode.GetProperty(12, "Form", "学生信息", "PopUp"));
            // Controls are addressed as "form:name!control".
            Assert.Equal("关闭", accessCode.GetCtrlProperty(12, "CommandButton", "form:学生信息!cmdClose", "Caption"));
            Assert.Equal("", accessCode.GetCtrlProperty(12, "CommandButton", "form:学生信息!cmdOpen", "Caption"));
            // "2" picks the second action block by position, so its Action is Close.
            Assert.Equal("Close", accessCode.GetMacroProperty(12, "Macro", "宏1", "2", "Action"));
            // Argument1 is the first Argument of the OpenForm block, while plain Argument joins
            // all of them with commas: "学生信息,0".
            Assert.Equal("学生信息", accessCode.GetMacroProperty(12, "Macro", "宏1", "OpenForm", "Argument1"));
            Assert.Equal("学生信息,0", accessCode.GetMacroProperty(12, "Macro", "宏1", "OpenForm", "Argument"));
            // A form that was not exported (another question) has no values.
            Assert.Equal("", accessCode.GetProperty(13, "Form", "学生信息", "Caption"));
        }

        [Fact]
        public void CTaskFileGivesTheBlanksAndKeywordsToCompare()
        {
            // The user's program, with the SPACE, Program and End marker lines around the parts to
            // be graded.
            string[] user = { "#include <stdio.h>", "int main()", "{", "    int a, b;", "/*****SPACE*****/",
                "    scanf(\"%d%d\", &a, &b);", "/*****Program*****/", "    printf(\"%d\\n\", a + b);", "/*****End*****/", "    return 0;", "}" };
            // The reference copy differs only at index 5, the scanf line after the SPACE marker,
            // which becomes the 【?】 placeholder.
            string[] standard = (string[])user.Clone();
            standard[5] = "    【?】";
            // Both files are written in Encoding.Default, the system code page.
            File.WriteAllLines(Path.Combine(dir, "samp1.c"), user, Encoding.Default);
            File.WriteAllLines(Path.Combine(dir, "12_sucaib_samp1.c"), standard, Encoding.Default);

            List<CodeHelper> userCode = FileHelper.GetCFile(Path.Combine(dir, "samp1.c"));
            List<CodeHelper> standardCode = FileHelper.GetCFile(Path.Combine(dir, "12_sucaib_samp1.c"));
            // Lines with flag 2 are the graded lines: the one after SPACE and the one after
            // Program. The markers themselves are not among them, so blanks[1] is the printf line.
            List<CodeHelper> blanks = userCode.FindAll(p => p.flag == 2);
            Assert.Equal(2, blanks.Count);
            Assert.Equal("    printf(\"%d\\n\", a + b);", blanks[1].code);

            // B1: the reference blank with 【?】 replaced by the point's answer equals the user's.
            string value = Utils.ReplaceStr(standardCode.FindAll(p => p.flag == 2)[0].code, "【?】", "scanf(\"%d%d\", &a, &b);");
            Assert.True(Utils.ComStr(blanks[0].code.ToLower().Trim(), value.ToLower().Trim()));
            // key[scanf][printf]: every keyword is in some blank.
            foreach (string key in Utils.SplitString("scanf][printf", "]["))
            {
                Assert.Contains(blanks, p => p.code.Contains(key));
            }
            // A keyword found in no blank fails the check.
            Assert.DoesNotContain(blanks, p => p.code.Contains("while"));
        }
    }
}
