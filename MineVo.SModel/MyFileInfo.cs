/*
 * Carries a file's names, two versions, two update times and a status as plain strings, without
 * any validation.
 */
namespace MineVo.SModel
{
    public class MyFileInfo
    {
        public string fullname{get;set;}
        public string filename{get;set;}
        public string version1{get;set;}
        public string version2{get;set;}
        public string updatetime1{get;set;}
        public string updatetime2{get;set;}
        public string status{get;set;}
    }

}
