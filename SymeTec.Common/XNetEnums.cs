using System;
using System.ComponentModel;
using System.Reflection;

namespace SymeTec.Common
{
    /// <summary>
    /// The program's enums. Names that stand for the same thing share one value.
    /// </summary>
    public static class XNetEnums
    {
        /// <summary>
        /// Edition of the signed-in user: 1 = campus (school server, LoginUser.stuModel), 2 = personal
        /// (local SQLite and cloud, LoginUser.modelUser). Each pair of names that the windows test
        /// against each other is one campus name and one personal name.
        /// </summary>
        public enum LearnUserTypeEnum
        {
            [Description("校园版")] Client = 1,
            [Description("校园版")] Major = 1,
            [Description("校园版")] Student = 1,
            [Description("校园版")] Lan = 1,
            [Description("校园版")] 局域网用户 = 1,
            [Description("校园版")] ScTeacher = 1,
            [Description("校园版")] DxUser = 1,
            [Description("校园版")] Domain = 1,
            [Description("校园版")] 已绑定用户 = 1,
            [Description("校园版")] JSON = 1,
            [Description("校园版")] Normal = 1,
            [Description("校园版")] OfflineStudent = 1,
            [Description("校园版")] 智学端 = 1,

            [Description("个人版")] User = 2,
            [Description("个人版")] Person = 2,
            [Description("个人版")] Open = 2,
            [Description("个人版")] Online = 2,
            [Description("个人版")] Teacher = 2,
            [Description("个人版")] Default = 2,
            [Description("个人版")] Local = 2,
            [Description("个人版")] 单机版用户 = 2,
            [Description("个人版")] PtStudent = 2,
            [Description("个人版")] GrUser = 2,
            [Description("个人版")] System = 2,
            [Description("个人版")] 临时用户 = 2,
            [Description("个人版")] SQLite = 2,
            [Description("个人版")] LocalTest = 2,
            [Description("个人版")] OnlineStudent = 2,
            [Description("个人版")] CLX端 = 2
        }

        /// <summary>
        /// Where the lists are read from; the values are the positions in the source lists of
        /// PageQuestion and PageTest (0 this machine, 1 school server, 2 cloud, 3 private).
        /// </summary>
        public enum LearnDataSourceEnum
        {
            Local = 0,
            Mine = 0,
            Main = 0,
            SQLite = 0,

            Lan = 1,
            LAN = 1,
            School = 1,
            Db = 1,
            MySQL = 1,
            MySql = 1,

            Online = 2,
            Cloud = 2,
            Remote = 2,

            Private = 3,
            Shared = 4
        }

        /// <summary>
        /// Identity of the signed-in user.
        /// </summary>
        public enum LearnUserIdentityEnum
        {
            [Description("管理员")] Admin = 1,
            [Description("教师")] Teacher = 2,
            [Description("教师")] Tea = 2,
            [Description("学生")] Student = 3,
            [Description("学生")] Stu = 3,
            [Description("学生")] 学生 = 3,
            [Description("阅卷人")] Marker = 4,
            [Description("考生")] 考生 = 5,
            [Description("练习生")] 练习生 = 6,
            [Description("VIP会员")] VIP = 7,
            QsUser = 8
        }

        /// <summary>
        /// Task kinds; the values are the tasks' category_id.
        /// </summary>
        public enum LearnTaskCategoryEnum
        {
            作业 = 2,
            习题 = 3,
            考试 = 4,
            实验 = 5
        }

        /// <summary>
        /// Question types, named as the question tables and folders are.
        /// </summary>
        public enum StemTypeEnum
        {
            danxuan = 1
        }

        /// <summary>
        /// The [Description] of valueName in the enum enumName of this class; valueName itself when the
        /// member has none.
        /// </summary>
        public static string GetEnumDescription(string enumName, string valueName)
        {
            Type type = typeof(XNetEnums).GetNestedType(enumName);
            FieldInfo field = type.GetField(valueName);
            if (field != null)
            {
                DescriptionAttribute attr = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
                if (attr != null)
                {
                    return attr.Description;
                }
            }
            return valueName;
        }
    }
}
