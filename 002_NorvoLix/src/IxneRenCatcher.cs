/*
 * Connects the resource table to the host's MediaResCommon catcher contract. Data calls (load,
 * get, save, update, delete, duplicate check, proxy and connection switching) go straight to one
 * static mysql instance. Field-name getters read Config, and the setters store the login, cookie,
 * parent id, work path and run mode in Runtime. The constructor subscribes to a private
 * ContextMenuHandler, whose edit and message events pass through OnEdit and OnStatusMessage to the
 * base Catcher. GetCustomContextMenu builds the right-click entries and sends their clicks to that
 * same handler. Because Runtime and db are static, values set through one instance are seen by all
 * others, so the host should set the parent id before calling GetAllResource.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using System.Windows.Forms;
using MediaResCommon.Model;
using NorvoLix.EventHandler;
using MediaResCommon.Events;
using NorvoLix.Model;
using NorvoLix.DB;
using NorvoLix.Misc;
using DataResult = MediaResCommon.Model.DataResult;


namespace NorvoLix
{
    public class IxneRenCatcher :MediaResCommon.Catcher, MediaResCommon.ICatcher
    {
        /// <summary>
        /// Each instance owns one handler. Every menu item built by GetCustomContextMenu sends its
        /// clicks here, and BindContextMenuEvent routes the handler's events back out.
        /// </summary>
        private ContextMenuHandler handler = new ContextMenuHandler();
        /// <summary>
        /// Because this field is static, SwitchDataConnection and SetDbConnectionAgent affect every
        /// IxneRenCatcher instance.
        /// </summary>
        public static mysql db = new mysql();
        public IxneRenCatcher()
        {
            // Subscribing in the constructor means handler events reach the host as soon as the
            // object exists. Calling BindContextMenuEvent again would add the delegates a second
            // time, and each edit or message would then be raised twice.
            BindContextMenuEvent();
        }
        /// <summary>
        /// 绑定编辑事件的处理程序
        /// </summary>
        public void BindContextMenuEvent()
        {
            this.handler.menuEditEvent += new ContextMenuHandler.MenuEditEventHandle(Handler_menuEditEvent);
            this.handler.messageEvent += new ContextMenuHandler.MessageEventHandle(Handler_messageEvent);
        }

        void Handler_messageEvent(object sender, StatusMessageEventArgs e)
        {
            // Sends handler status text through the overridable OnStatusMessage rather than
            // straight to the base, so a subclass can intercept it.
            OnStatusMessage(e);
        }
        protected override void OnStatusMessage(StatusMessageEventArgs e)
        {
            // Only calls the base, so the message reaches the host through Catcher unchanged.
            base.OnStatusMessage(e);
        }
        void Handler_menuEditEvent(object sender, MediaResCommon.Events.SaveEventArgs e)
        {
            // Unwraps the resource from the save arguments and raises the base edit notification
            // with it.
            OnEdit(e.res);
        }
        protected override void OnEdit(MediaResCommon.Model.Resource res)
        {
            base.OnEdit(res);
        }
        public string Delete(MediaResCommon.Model.Resource res)
        {
          // Passes the resource to the shared db and returns its result string unchanged.
          return   db.DeleteResource(res);
        }

        public DataResult GetAllResource()
        {
           // The course is read only for the status line below; it does not change which rows are
           // returned.
           Course course= db.GetCourse();
            // The empty catch drops any failure while building the status message, for example a
            // null course, and the rows are still loaded.
            try
            {
                OnStatusMessage(new StatusMessageEventArgs(string.Format("主干资源={0}, 数量={1}", course.mainrestype, course.mainrescount)));
            }
            catch { }
            // Loads rows for Runtime.ParentId, which is "" until SetParentIdValue is called, with
            // the fixed arguments 0 and 1000.
            return  db.GetData(Runtime.ParentId, 0, 1000);
        }
        /// <summary>
        /// 返回程序名称
        /// </summary>
        /// <returns></returns>
        public string GetName()
        {
            return Config.Name;
        }
        /// <summary>
        /// 返回程序中文名称
        /// </summary>
        /// <returns></returns>
        public string GetNameCn()
        {
            return Config.NameCn;
        }
        /// <summary>
        /// 返回父Id字段名
        /// </summary>
        /// <returns></returns>
        public string GetParentIdName()
        {
            return Config.ParentIdField;
        }
        /// <summary>
        /// 返回父ID值
        /// </summary>
        /// <returns></returns>
        public object GetParentIdValue()
        {
            // Returns the stored object exactly as set, with no conversion; before any
            // SetParentIdValue call it is the empty string that Runtime starts with.
            return Runtime.ParentId;
        }

        /// <summary>
        ///  返回数据表主键名称,你可以在实例化之初就初始化这个变量
        /// </summary>
        /// <returns></returns>
        public string GetPrimaryName()
        {
            return Config.PrimaryField;
        }
        /// <summary>
        /// 返回所有自定义菜单项,程序会自动将其放置到右键菜单中.
        /// </summary>
        /// <returns></returns>
        public List<ToolStripMenuItem> GetCustomContextMenu()
        {
            // New items are built on every call, so each call returns a fresh menu whose clicks
            // all go to this instance's handler.
            var cleanChar = new ToolStripMenuItem("清理字符");

            var cleanCharAutoMenu = new ToolStripMenuItem("去结尾符号");
            // Each cleaning entry has its own handler method, so the submenu items need no Tag.
            cleanCharAutoMenu.Click += new System.EventHandler(handler.CleanCharAuto_Click);
            cleanChar.DropDownItems.Add(cleanCharAutoMenu);

            var cleanCharMenu = new ToolStripMenuItem("中文变英文");
            cleanCharMenu.Click += new System.EventHandler(handler.Cn2En_Click);
            cleanChar.DropDownItems.Add(cleanCharMenu);

            var cleanFileExtNameMenu = new ToolStripMenuItem("去掉文件扩展名");
            cleanFileExtNameMenu.Click += new System.EventHandler(handler.CleanFileExtName_Click);
            cleanChar.DropDownItems.Add(cleanFileExtNameMenu);


            // 标题转换
            var titleLevel = new ToolStripMenuItem("标题转换");

            ToolStripMenuItem titleLevelL1L2 = new ToolStripMenuItem("一级降二级");
            // The two-digit Tag gives the source and target heading levels as named in the item
            // text, here one to two. All six items share Title_Level_Click, and the Tag is the
            // only value set here that tells them apart.
            titleLevelL1L2.Tag = "12";
            titleLevel.DropDownItems.Add(titleLevelL1L2);
            titleLevelL1L2.Click += new System.EventHandler(handler.Title_Level_Click);
   
            ToolStripMenuItem titleLevelL1L3 = new ToolStripMenuItem("一级降三级");
            titleLevel.DropDownItems.Add(titleLevelL1L3);
            // Here the Tag is set after the item is added, unlike the item above. The order makes
            // no difference, because nothing reads the Tag before a click.
            titleLevelL1L3.Tag = "13";
            titleLevelL1L3.Click += new System.EventHandler(handler.Title_Level_Click);


            ToolStripMenuItem titleLevelL2L3 = new ToolStripMenuItem("二级降三级");
            titleLevel.DropDownItems.Add(titleLevelL2L3);
            titleLevelL2L3.Tag = "23";
            titleLevelL2L3.Click += new System.EventHandler(handler.Title_Level_Click);

            ToolStripMenuItem titleLevelL3L2 = new ToolStripMenuItem("三级升二级");
            titleLevel.DropDownItems.Add(titleLevelL3L2);
            titleLevelL3L2.Tag = "32";
            titleLevelL3L2.Click += new System.EventHandler(handler.Title_Level_Click);

            ToolStripMenuItem titleLevelL3L1 = new ToolStripMenuItem("三级升一级");
            titleLevel.DropDownItems.Add(titleLevelL3L1);
            titleLevelL3L1.Tag = "31";
            titleLevelL3L1.Click += new System.EventHandler(handler.Title_Level_Click);

            ToolStripMenuItem titleLevelL2L1 = new ToolStripMenuItem("二级升一级");
            titleLevel.DropDownItems.Add(titleLevelL2L1);
            titleLevelL2L1.Tag = "21";
            titleLevelL2L1.Click += new System.EventHandler(handler.Title_Level_Click);

            //修改文献类型
            var docTypechange = new ToolStripMenuItem("修改文献类型");
            var type1 = new ToolStripMenuItem("课程信息类");
            // Each group entry becomes one item showing "code name" with the code in its Tag, so
            // DocType_Change_Click can read the code from the clicked item. An empty group still
            // adds its submenu, only with no entries.
            DocTypeGroup.Group1.ForEach(g =>
            {
                    ToolStripMenuItem item = new ToolStripMenuItem(string.Format("{0} {1}", g.code, g.name));
                    item.Tag = g.code;
                    item.Click += new System.EventHandler(handler.DocType_Change_Click);
                    type1.DropDownItems.Add(item);

            });
            docTypechange.DropDownItems.Add(type1);

            var type2 = new ToolStripMenuItem("课节内容常用类");
            // Same pattern as Group1, filling the second submenu.
            DocTypeGroup.Group2.ForEach(g =>
            {
                ToolStripMenuItem item = new ToolStripMenuItem(string.Format("{0} {1}", g.code, g.name));
                item.Tag = g.code;
                item.Click += new System.EventHandler(handler.DocType_Change_Click);
                type2.DropDownItems.Add(item);

            });
            docTypechange.DropDownItems.Add(type2);

            var type3 = new ToolStripMenuItem("课节内容不常用类");
            DocTypeGroup.Group3.ForEach(g =>
            {
                ToolStripMenuItem item = new ToolStripMenuItem(string.Format("{0} {1}", g.code, g.name));
                item.Tag = g.code;
                item.Click += new System.EventHandler(handler.DocType_Change_Click);
                type3.DropDownItems.Add(item);

            });
            docTypechange.DropDownItems.Add(type3);

            var filenamechangemenu = new ToolStripMenuItem("生成文件名");
            filenamechangemenu.Click += new System.EventHandler(handler.GenerateFileName_Click);

            var filetypechangemenu = new ToolStripMenuItem("生成文件类型");
            filetypechangemenu.Click += new System.EventHandler(handler.GenerateFileType_Click);

            var autoOrderNo = new ToolStripMenuItem("自动编号");
            var autoOrderNoSet = new ToolStripMenuItem("字段内自动编号");
            // Every numbering entry below has its own handler; the fixed step of plus or minus 10
            // or 100 is chosen by the handler method, not by a Tag.
            autoOrderNoSet.Click += new System.EventHandler(handler.Auto_No_Click);

         
            autoOrderNo.DropDownItems.Add(autoOrderNoSet);

            var aiOrderNo = new ToolStripMenuItem("根据title智能编号");
            aiOrderNo.Click += new System.EventHandler(handler.AI_No_Click);
            autoOrderNo.DropDownItems.Add(aiOrderNo);

            var autoOrderNoPlus100 = new ToolStripMenuItem("编号加100");
            autoOrderNoPlus100.Click += new System.EventHandler(handler.NoPlus100_Click);
            autoOrderNo.DropDownItems.Add(autoOrderNoPlus100);

            var autoOrderNoPlus10 = new ToolStripMenuItem("编号加10");
            autoOrderNoPlus10.Click += new System.EventHandler(handler.NoPlus10_Click);
            autoOrderNo.DropDownItems.Add(autoOrderNoPlus10);

            var autoOrderNoMinus100 = new ToolStripMenuItem("编号减100");
            autoOrderNoMinus100.Click += new System.EventHandler(handler.NoMinus100_Click);
            autoOrderNo.DropDownItems.Add(autoOrderNoMinus100);

            var autoOrderNoMinus10 = new ToolStripMenuItem("编号减10");
            autoOrderNoMinus10.Click += new System.EventHandler(handler.NoMinus10_Click);
            autoOrderNo.DropDownItems.Add(autoOrderNoMinus10);

            var mainRes = new ToolStripMenuItem("主干资源");
            // A top-level action with no submenu, like the two generate entries above.
            mainRes.Click += new System.EventHandler(handler.Main_Res_Click);

            var downloadpage = new ToolStripMenuItem("生成下载列表页面");
            downloadpage.Click += new System.EventHandler(handler.DownLoadPage_Click);

            var RenameLocalFile = new ToolStripMenuItem("重命名本地文件");
            RenameLocalFile.Click += new System.EventHandler(handler.MiRenameLocalFile_Click);
            
            var distinguishMpfour = new ToolStripMenuItem("规整名称MP4--SRT");
            distinguishMpfour.Click += new System.EventHandler(handler.MiMp4_Srt_Name_Click);
            
            // The order of this list is the order the entries appear in the right-click menu. Only
            // top-level items are returned; the others hang in their submenus.
            return new List<ToolStripMenuItem>() { cleanChar, titleLevel, docTypechange, filenamechangemenu,
                filetypechangemenu, autoOrderNo, mainRes, downloadpage ,RenameLocalFile,distinguishMpfour };
        }

        /// <summary>
        /// 设置登录用户信息
        /// </summary>
        /// <param name="user"></param>
        public void SetUser(GDUser user)
        {
            // Stored statically, so the most recent user set is the one every instance and every
            // reader of Runtime sees.
            Runtime.user = user;
        }
        /// <summary>
        /// 返回程序版本,程序会起动判断是否更新.
        /// </summary>
        /// <returns></returns>
        public string GetVersion()
        {
            // Looks for version.txt in the folder the application started from, not in the work
            // path set by SetWorkSpace.
            string file = Application.StartupPath+ "\\version.txt";
            return MediaResCommon.Fun.Version.GetVersion(file);
        }
        /// <summary>
        /// 返回唯一记录主键(学员表中是自增键)
        /// </summary>
        /// <returns></returns>
        public string GetRecordPkName()
        {
            // Returns the record id field, "id" by default. This is a different column from the
            // primary key that GetPrimaryName returns, "gui" by default.
            return Config.RecordIdField;
        }
        /// <summary>
        /// 得到指定资源记录
        /// </summary>
        /// <param name="primaryValue">记录主键Id值</param>
        /// <returns></returns>
        public MediaResCommon.Model.Resource GetRecord(object primaryValue)
        {
            // Lookup and the result for an unknown key are left to mysql.GetRecord.
            return db.GetRecord(primaryValue);
        }
        /// <summary>
        /// 保存资源记录,如果是操作的新的记录,则返回新记录的Id,如果失败,则返回 Error 信息
        /// </summary>
        /// <param name="res"></param>
        /// <returns></returns>
        public string Save(MediaResCommon.Model.Resource res)
        {
            // Passes the resource through and returns the database layer's string as is.
            return db.SaveResource(res);
        }
        /// <summary>
        /// 更新资源记录,如果成功,则返回 ok,否则返回 Error 信息
        /// </summary>
        /// <param name="res"></param>
        /// <returns></returns>
        public string Update(MediaResCommon.Model.Resource res)
        {
            // Passes the resource through and returns the database layer's string as is.
            return db.UpdateResource(res);
        }
        /// <summary>
        /// 新建资源记录对象,最初始化相关属性值
        /// </summary>
        /// <returns></returns>
        public MediaResCommon.Model.Resource NewRecord()
        {
            // Creates the NorvoLix model but returns it as the common Resource type the interface
            // expects.
            return new NorvoLix.Model.Resource();
        }
        /// <summary>
        /// 获取prv_record表字段参考Model.Resource中的变量设置
        /// </summary>
        /// <returns></returns>
        public List<string> GetShowFields()
        {
            NorvoLix.Model.Resource res = new NorvoLix.Model.Resource();
            // A fresh instance is made only to ask it for its column names; the false argument is
            // passed through to GetColumns, which decides which columns are listed.
            return res.GetColumns(false);
        }
        /// <summary>
        /// 返回标题字段名称
        /// </summary>
        /// <returns></returns>
        public string GetTitleFieldName()
        {
            return Config.TitleField;
        }

        /// <summary>
        /// 返回原始地址字段,这个字段主要是用来在列表中双击打开预览的使用
        /// </summary>
        /// <returns></returns>
        public string GetSourceFieldName()
        {
            return Config.SourceField;
        }

        /// <summary>
        /// 返回状态字段名称
        /// </summary>
        /// <returns></returns>
        public string GetStatusField()
        {
            return Config.StatusField;
        }
        /// <summary>
        /// 验证是否重复,保存时需要验证一个唯一性字段是否重复
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public bool ValidDuplicate(string val)
        {
            // Takes the value of the field named by GetValidDuplicateFieldName; the check itself
            // and what true means are left to mysql.ValidDuplicate.
            return db.ValidDuplicate(val);
        }

        /// <summary>
        /// 返回验证重复字段名称
        /// </summary>
        /// <returns></returns>
        public string GetValidDuplicateFieldName()
        {
            return Config.ValidDuplicateField;
        }

        /// <summary>
        /// 返回参考页字段名称
        /// </summary>
        /// <returns></returns>
        public string GetRefPageFieldName()
        {
            return Config.RefPageField;
        }
        /// <summary>
        /// 设置父名称的父Ro值
        /// </summary>
        /// <param name="val"></param>
        public void SetParentIdValue(object val)
        {
            // Stored as given, without conversion; GetAllResource and GetParentIdValue read it
            // back.
            Runtime.ParentId = val;
        }
        /// <summary>
        /// 返回红色的不可编辑字段列表,
        /// 这个可根据生产环境中是否是管理员登录而设置
        /// </summary>
        /// <returns></returns>
        public List<string> GetNoEditFieldNames()
        {
            // Splits on both ',' and ';', then lowercases and trims each part. The default
            // "cb_time,cb_user,edit_user,edit_time" becomes four names. An empty setting gives a
            // list holding one empty string, and duplicates are kept.
            return Config.NoEditFields.Split(new char[] { ',', ';' }).Select(s => s.ToLower().Trim()).ToList();
        }
        /// <summary>
        /// 通过浏览器得到资源时使用
        /// </summary>
        /// <param name="cookie"></param>
        /// <param name="userAgent"></param>
        public void SetCookieUserAgent(string cookie, string userAgent)
        {
            // Cookie and user agent are overwritten together; both start as empty strings in
            // Runtime.
            Runtime.Cookie = cookie;
            Runtime.UserAgent = userAgent;
        }
        /// <summary>
        /// 开启或关闭数据连接代理,这个可以保存到本地一个配置文件, 在启动时加载.
        /// </summary>
        /// <param name="use"></param>
        public void SetDbConnectionAgent(bool use)
        {
            // Acts on the static db, so the proxy choice applies to every instance.
            db.SetUseProxy(use);
        }
        /// <summary>
        /// 返回本程序支持的父级名称,这个在直接启动程序时,用于选择课节用的
        /// </summary>
        /// <returns></returns>
        public string GetParentName()
        {
            // Fixed label, not taken from Config like the other names.
            return "MeTeL课程";
        }
        /// <summary>
        /// 保存工作空间文件夹路径,供其他组件使用
        /// </summary>
        /// <param name="path"></param>
        public void SetWorkSpace(string path)
        {
            // Only stores the path; nothing here checks that the folder exists.
            Runtime.WorkPath = path;
        }

        /// <summary>
        /// 设置执行模式 _dev 是 开发模式 _test是测试 默认是生产
        /// </summary>
        /// <param name="mode"></param>
        public void SetRunMode(string mode)
        {
            // Stored as given without validation; Runtime starts with "production".
            Runtime.mode = mode;
        }
        /// <summary>
        /// 返回当前存在的所有连接配置信息
        /// </summary>
        /// <returns></returns>
        public List<DataConnection> GetDataConnections()
        {
            // Lists whatever connections the shared db knows about.
            return db.AllConnections();
        }
        /// <summary>
        /// 切换数据库连接
        /// </summary>
        /// <param name="name"></param>
        public void SwitchDataConnection(string name)
        {
            // Switches the static db, so every instance uses the new connection from then on.
            db.SetConnection(name);
        }
        /// <summary>
        /// 设置列表中列的显示顺序
        /// </summary>
        /// <param name="dict">key->字段名, val 显示顺序</param>
        public void SetColumnOrder(Dictionary<string, int> dict)
        {
        }

    }
}
