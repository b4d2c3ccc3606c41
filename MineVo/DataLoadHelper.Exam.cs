using System.Collections.Generic;
using System.Data;
using System.IO;
using SymeTec.Common;
using SymeTec.Model;

namespace MineVo
{
    public static partial class DataLoadHelper
    {
        #region 考试
        /// <summary>
        /// 进入校库试卷: the test as the campus server holds it, or null. Its pictures and materials
        /// are kept in cache\专业\test\试卷编号\; a test that has no such folder on this machine yet
        /// gets it from the cloud.
        /// </summary>
        public static learn_test_full EnterLanTest(int category_id, int task_id, string test_no, bool isEnter)
        {
            learn_test_full model = new MineVo.BLL.learn_test("spt_").GetModel(test_no);
            if (model != null)
            {
                DownTestFiles(model);
            }
            return model;
        }

        /// <summary>
        /// 进入本机试卷: the test of the local file (its files came with it into the cache), or null.
        /// </summary>
        public static learn_test_full EnterLocalTest(string test_no, bool isEnter)
        {
            return new MineVo.BLL.sqlite_learn_test("spt_").GetModel(test_no);
        }

        /// <summary>
        /// 答卷: the signed-in user's results, newest first: a campus user's on the campus server,
        /// anyone else's in the local file.
        /// </summary>
        public static DataTable GetLocalTestResultData()
        {
            if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.局域网用户)
            {
                return new MineVo.BLL.learn_test_result("spt_").GetList(LoginUser.stuModel.id, "add_time desc").Tables[0];
            }
            return new MineVo.BLL.sqlite_learn_test_result("spt_").GetList(LoginUser.modelUser.id, "A.add_time desc").Tables[0];
        }

        /// <summary>
        /// Makes the test's cache folder and fetches into it the pictures (id_文件名, as the exam
        /// window reads them) and the attachments (题目id_文件名: sucaia_ materials, sucaib_ reference
        /// files, yangzhang samples) that the cloud lists for the test. When the cloud does not
        /// answer, the folder is removed again, so the next entry fetches anew, and the exam window
        /// tells which files are missing.
        /// </summary>
        private static void DownTestFiles(learn_test_full model)
        {
            string path = LoginUser.cache_path + LoginUser.cur_major_callindex + "\\test\\" + model.test_no + "\\";
            if (Directory.Exists(path))
            {
                return;
            }
            Directory.CreateDirectory(path);
            bool fetched = false;
            try
            {
                string url = LoginUser.apiurl + "/tools/learn_ajax.ashx?action=";
                List<learn_question> listLQ = JsonHelper.JSONToObject<List<learn_question>>(XNetRequest.PostUrl(url + "get_test_img&id=" + model.id.ToString(), ""));
                foreach (learn_question lq in listLQ ?? new List<learn_question>())
                {
                    FileHelper.DownFile(LoginUser.apiurl + lq.img_url, path + lq.id.ToString() + "_" + Path.GetFileName(lq.img_url));
                }
                List<sys_attach> listSA = JsonHelper.JSONToObject<List<sys_attach>>(XNetRequest.PostUrl(url + "get_test_attach&test_id=" + model.id.ToString(), ""));
                foreach (sys_attach sa in listSA ?? new List<sys_attach>())
                {
                    FileHelper.DownFile(LoginUser.apiurl + sa.file_path, path + sa.parent_id.ToString() + "_" + sa.file_name);
                }
                fetched = listLQ != null && listSA != null;
            }
            catch
            {
            }
            if (!fetched)
            {
                Directory.Delete(path, true);
            }
        }
        #endregion
    }
}
