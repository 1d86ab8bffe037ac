/*
 * Runs a batch conversion of shapefiles into Access personal geodatabases or file geodatabases as
 * soon as the form loads. The constructor reads the target geodatabase paths, one per line, into
 * gTxtLineList, and the Load handler passes each path to StartDo and then ends the process. For
 * each path, the last three characters choose the kind of output and a sibling folder, TOMDB or
 * TOGDB, that holds the shapefiles. The output is deleted and recreated, and every feature class
 * in the folder is copied into it by ConvertFeatureClass. mFailedCount is shared by all paths: it
 * decides whether each shapefile folder is removed and which exit code the process returns.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;

using ESRI.ArcGIS;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.DataSourcesFile;
using ESRI.ArcGIS.Controls;

namespace Shp2MDB
{
    public partial class MainFrm : Form
    {
        #region 成员变量
        /// <summary>
        /// Folder of the shapefiles being converted. GetShpFolderPath and DeleteShpFolder derive it
        /// from the current target path, and the shapefile browse button sets it from a dialog.
        /// </summary>
        private string strShapeFolder;                                               //待转换的SHP文件所在目录
        /// <summary>
        /// Folder and base name of the output, set by CreateWorkspace just before the factory
        /// creates it; for a target D:\data\Out.mdb they hold D:\data and Out.
        /// </summary>
        private string strTargetFolderPath;                                          //输出的MDB所在目录
        private string strTargetFileName;                                            //输出的MDB文件名字
        private ProcessBarTool mProcessBar;                                          //声明进度条
        /// <summary>
        /// One entry per line of the path list, in file order; blank lines stay in the list and are
        /// skipped later by StartDo.
        /// </summary>
        List<string> gTxtLineList;                                                    //记录txt每行内容
        /// <summary>
        /// Running total of failed conversions over all paths. StartDo compares it with a snapshot
        /// to decide whether to keep a shapefile folder, and the Load handler turns it into the
        /// exit code.
        /// </summary>
        private int mFailedCount;                                                    //转换失败的shp个数
        #endregion

        #region 构造函数
        public MainFrm()
        {
            InitializeComponent();
            gTxtLineList = new List<string>();
            // The list is filled here in the constructor, so it is ready before the Load handler
            // walks it.
            ReadTxt(@"c:\\FastToGisPath.txt");
        }
        #endregion

        private delegate void SetPos(int ipos);

        #region 窗体加载事件 实施转换 
        private void MainFrm_Load(object sender, EventArgs e)
        {
            GetStrPath();
            // The whole batch runs inside Load, before the window is shown, and the process then
            // ends here with exit code 1 if a shapefile failed to convert, otherwise 0.
            System.Environment.Exit(mFailedCount == 0 ? 0 : 1);
            Close();
        }
        #endregion
        //逐个转换FastToGisPath.txt中记录的数据路径
        private void GetStrPath()
        {
            //没有记录要转的数据就不要转换
            if (gTxtLineList.Count == 0)
            {
                // With an empty list nothing is converted, mFailedCount stays 0 and the process
                // exits with code 0; this is also the outcome when the list file is missing.
                return;
            }
            //开始转换
            for (int i = 0; i < gTxtLineList.Count; i++)
            {
                // Paths are handled one at a time in file order. A conversion failure caught in
                // ConvertFeatureClass is counted and does not stop the following paths.
                StartDo(gTxtLineList[i]);
            }
        }

        //用来读取txt具体的路径，将每行数据存到gTxtLineList中
        private void ReadTxt(string mTxtPath)
        {
            //如果文件存在就读取
            if (File.Exists(mTxtPath))
            {
                // Lines are decoded with Encoding.Default, so the list file has to be saved in the
                // encoding that stands for on this machine, or non-ASCII folder names come out
                // wrong.
                StreamReader sr = new StreamReader(mTxtPath, Encoding.Default);
                string strLine;
                while ((strLine = sr.ReadLine()) != null)
                {
                    gTxtLineList.Add(strLine);
                }
                sr.Close();
            }
            else//如果文件不存在就退回
            {
                // After the message the list stays empty, so the Load handler converts nothing.
                MessageBox.Show("C盘艮目下不存在FastToGisPath.txt文件。");
                return;
            }
        }

        //获取文件后缀名，以判断文件是MDB或是GDB
        private string GetFileType(string mPath)
        {
            //声明获取到的文件后缀
            string mFileType = "";
            //如果路劲数路大于3
            if (mPath.Length > 3)
            {
                //截取文后后缀
                mFileType = mPath.Substring(mPath.Length - 3);
            }
            // Example: D:\data\Out.mdb gives "mdb", E:\x\A.GDB gives "GDB" (callers compare it
            // lowercased), and a path of three characters or fewer gives "".
            return mFileType;
        }

        //具体的开始转换操作
        private void StartDo(string mPath)
        {
            //实例化进度条
            mProcessBar = new ProcessBarTool();
            //false表示采用真实进度条的方式
            mProcessBar.IsRoundProcessBar = false;
            //开始实时更新进度条
            mProcessBar.Update();
            //实时更新进度条的值
            mProcessBar.CurrentValue = 0;
            //如果路径为空直接退出
            if (mPath == "")
            {
                // Blank lines of the path list end here, after the progress object has already
                // been created and set to 0.
                return;
            }
            //获取文件类型
            string mFileType = GetFileType(mPath);
            //如果类型为空也退回
            if (mFileType == "")
            {
                // A path of three characters or fewer ends here.
                return;
            }
            //记录文件路径
            GetShpFolderPath(mPath, mFileType);
            //如果文件夹不存在就退回
            if (!Directory.Exists(strShapeFolder)) return;
            //记录shp的对象
            ESRI.ArcGIS.Geodatabase.IWorkspaceFactory pWSF = new ShapefileWorkspaceFactory();
            //获取所有的shp节点；
            IWorkspace pWS = pWSF.OpenFromFile(this.strShapeFolder, 0);
            if (pWS == null) return;
            //获取所有的shp文件的个数，后面用来算进度条的
            int pShapeCount = GetShapeCount(pWS);
            //获取节点所有的IEnumDataset
            IEnumDataset pEnumDataset = pWS.get_Datasets(esriDatasetType.esriDTFeatureClass);
            pEnumDataset.Reset();
            //获取第一个节点
            IDataset pDataset = pEnumDataset.Next();
            IWorkspace pFWorkspace = null;
            ////开始新建工作空间
            if (pDataset != null)
            {
                // The target is recreated only when the shapefile folder holds at least one
                // feature class. An empty folder leaves an existing output untouched, though the
                // folder itself is still deleted below.
                pFWorkspace = CreateWorkspace(mFileType, mPath);
                if (pFWorkspace == null) return;
            }

            //记录了每个shp的id
            int mCount = 0;
            // Snapshot of the shared failure count, so that failures from earlier paths do not
            // keep this path's shapefile folder.
            int mFailedBefore = mFailedCount;
            //如果没有了就退回
            while (pDataset != null)
            {
                mCount++;
                //设置进度条
                mProcessBar.CurrentValue = (mCount * 100) / pShapeCount;
                //获取工作空间
                IWorkspace pFromWorkspace = pDataset.Workspace;
                //开始做转换
                ConvertFeatureClass(pFromWorkspace, pFWorkspace, pDataset.Name, pDataset.Name);
                //获取下一个
                pDataset = pEnumDataset.Next();
            }
            //处理完后删掉产生的临时文件夹来的shp
            UnLock(pWSF);
            // Schema locking is turned off on the shapefile factory before its folder is deleted
            // with everything in it. The folder is kept if one of its shapefiles failed to convert.
            if (mFailedCount == mFailedBefore) DeleteShpFolder(mPath, mFileType);
            //修改进度条的状态为真就释放
            mProcessBar.CurrentValue = 100;
            mProcessBar.IsStopProcess = true;
        }

        //释放对象 
        private static void UnLock(ESRI.ArcGIS.Geodatabase.IWorkspaceFactory pWSF)
        {
            // Schema locking is a setting of the workspace factory, so it is switched off on the
            // factory rather than on a workspace.
            IWorkspaceFactoryLockControl pWSFLC = (IWorkspaceFactoryLockControl)pWSF;
            if (pWSFLC.SchemaLockingEnabled)
            {
                pWSFLC.DisableSchemaLocking();
            }
        }

        //删除产生的临时文件夹
        private void DeleteShpFolder(string mPath, string mType)
        {
            // Recomputes the same TOMDB or TOGDB folder as GetShpFolderPath, stores it in
            // strShapeFolder again and deletes it recursively with every file inside; any other
            // suffix deletes nothing.
            if (mType.ToLower() == "mdb")
            {
                int index2 = mPath.LastIndexOf("\\");
                string ProjectPath = mPath.Substring(0, index2);   // 用于返回项目文件夹路径名称
                strShapeFolder = ProjectPath + @"\TOMDB";  //转换目录,temp:Tomdb
                if (Directory.Exists(strShapeFolder))
                {
                    Directory.Delete(strShapeFolder, true);
                }
            }
            if (mType.ToLower() == "gdb")
            {
                int index2 = mPath.LastIndexOf("\\");
                string ProjectPath = mPath.Substring(0, index2);   // 用于返回项目文件夹路径名称
                strShapeFolder = ProjectPath + @"\TOGDB";    //转换目录,temp:Togdb
                if (Directory.Exists(strShapeFolder))
                {
                    Directory.Delete(strShapeFolder, true);
                }
            }       
        }

        /// <summary>
        /// Example: D:\data\Out.mdb gives strShapeFolder D:\data\TOMDB, and D:\data\Out.gdb gives
        /// D:\data\TOGDB; the suffix is compared through ToLower, so upper case works too.
        /// </summary>
        private void GetShpFolderPath(string mPath, string mType)
        {
            if (mType.ToLower() == "mdb")
            {
                int index2 = mPath.LastIndexOf("\\");
                string ProjectPath = mPath.Substring(0, index2);   // 用于返回项目文件夹路径名称
                strShapeFolder = ProjectPath + @"\TOMDB";  //转换目录,temp:Tomdb
            }
            if (mType.ToLower() == "gdb")
            {
                int index2 = mPath.LastIndexOf("\\");
                string ProjectPath = mPath.Substring(0, index2);   // 用于返回项目文件夹路径名称
                strShapeFolder = ProjectPath + @"\TOGDB";    //转换目录,temp:Togdb
            }
        }

        #region 打开工作空间 获取要素个数
        //获取文件的个数
        private int GetShapeCount(ESRI.ArcGIS.Geodatabase.IWorkspace pWS)
        {
            // Counts feature classes with a separate enumeration over the same workspace, so
            // StartDo's own enumeration still starts at its first dataset; the result is the
            // divisor for the progress percentage.
            int pCount = 0;
            IEnumDataset pEnumDataset = pWS.get_Datasets(esriDatasetType.esriDTFeatureClass);
            pEnumDataset.Reset();
            IDataset pDataset = pEnumDataset.Next();
            while (pDataset != null)
            {
                pCount++;
                pDataset = pEnumDataset.Next();
            }
            return pCount;
        }
        #endregion

        #region 新建工作空间  
        //获取新建工作空间的对象
        private IWorkspace CreateWorkspace(string mType, string mPath)
        {
            //声明工作空间
            IWorkspace pFWorkspace = null;
            //删除已经存在的文件
            DeleteExist(mType, mPath);
            //如果输入的数据是mdb文件
            if (mType.ToLower() == "mdb")
            {
                // Example: D:\data\Out.MDB gives strTargetFolderPath D:\data and strTargetFileName
                // Out. The lowercase copy finds ".mdb" at index 3, and Remove drops those four
                // characters from the original name.
                int index = mPath.LastIndexOf("\\");
                string pTargetFileName = mPath.Substring(index + 1);
                strTargetFileName = pTargetFileName.Remove(pTargetFileName.ToLower().LastIndexOf(".mdb"), 4);
                strTargetFolderPath = mPath.Substring(0, index);
                IWorkspaceFactory pWorkspaceFactory = new AccessWorkspaceFactory();
                // Create makes the new personal geodatabase from the folder and the base name, and
                // the full path is then opened to get the workspace returned to StartDo.
                pWorkspaceFactory.Create(strTargetFolderPath, strTargetFileName, null, 0);
                pFWorkspace = pWorkspaceFactory.OpenFromFile(mPath, 0);
                // Schema locking is switched off on the Access factory right after the new
                // database is opened; the file geodatabase branch leaves its factory unchanged.
                UnLock(pWorkspaceFactory);   //增加创建后释放连接
            }
            //如果输入的数据是GDB文件
            if (mType.ToLower() == "gdb")
            {
                int index = mPath.LastIndexOf("\\");
                string pTargetFileName = mPath.Substring(index + 1);
                // Same derivation as the mdb branch, with ".gdb" removed from the name.
                strTargetFileName = pTargetFileName.Remove(pTargetFileName.ToLower().LastIndexOf(".gdb"), 4);
                strTargetFolderPath = mPath.Substring(0, index);
                IWorkspaceFactory pWorkspaceFactory = new FileGDBWorkspaceFactory();
                pWorkspaceFactory.Create(strTargetFolderPath, strTargetFileName, null, 0);
                pFWorkspace = pWorkspaceFactory.OpenFromFile(mPath, 0);
            }
            return pFWorkspace;
        }

        //如果文件存在就删除文件
        private static void DeleteExist(string mType, string mPath)
        {
            // The existing output is removed first, so Create does not meet an earlier database. A
            // personal geodatabase is a single file; a file geodatabase is a folder and is deleted
            // with its contents.
            if (mType.ToLower() == "mdb")
            {
                if (File.Exists(mPath))
                {
                    File.Delete(mPath);
                }
            }
            if (mType.ToLower() == "gdb")
            {
                if (Directory.Exists(mPath))
                {
                    Directory.Delete(mPath, true);
                }
            }
        }
        #endregion

        #region 转换数据
        /// <summary>
        /// 数据格式转换
        /// </summary>
        /// <param name="sourceWorkspace">源数据工作空间</param>
        /// <param name="targetWorkspace">目标工作空间</param>
        /// <param name="nameOfSourceFeatureClass">源数据名称</param>
        /// <param name="nameOfTargetFeatureClass">目标数据名称</param>
        public void ConvertFeatureClass(IWorkspace sourceWorkspace, IWorkspace targetWorkspace, string nameOfSourceFeatureClass, string nameOfTargetFeatureClass)
        {
            //打开输入数据
            IDataset pDataset = (IDataset)sourceWorkspace;
            // Name objects for the input and output feature classes are built from each
            // workspace's FullName, so the converter opens and creates the classes by name.
            IWorkspaceName pInputWorkspaceName = (IWorkspaceName)pDataset.FullName;
            IFeatureClassName pFclassName = new FeatureClassName() as IFeatureClassName;
            IDatasetName pInDSName = (IDatasetName)pFclassName;
            pInDSName.WorkspaceName = pInputWorkspaceName;
            pInDSName.Name = nameOfSourceFeatureClass;

            //打开输出数据
            IDataset pOutputDataset = (IDataset)targetWorkspace;
            IWorkspaceName pOutputWorkspaceName = (IWorkspaceName)pOutputDataset.FullName;
            IFeatureClassName pOutputFclassName = new FeatureClassName() as IFeatureClassName;
            IDatasetName pOutDSName = (IDatasetName)pOutputFclassName;
            pOutDSName.WorkspaceName = pOutputWorkspaceName;
            pOutDSName.Name = nameOfTargetFeatureClass;

            //打开输入要素类
            IName pInputName = (IName)pFclassName;
            // The input class is opened here only to read its fields for validation.
            IFeatureClass pInputFclass = (IFeatureClass)pInputName.Open();

            //创建字段检查器
            IFieldChecker pFieldChecker = new FieldChecker();
            IFields pOutFields = null;
            IFields pInFields = pInputFclass.Fields;
            pFieldChecker.InputWorkspace = sourceWorkspace;
            pFieldChecker.ValidateWorkspace = targetWorkspace;
            IEnumFieldError pEnumFieldError;
            // Validate returns a copy of the input fields adjusted to be legal in the target
            // workspace, and that copy defines the output class.
            pFieldChecker.Validate(pInFields, out pEnumFieldError, out pOutFields);

            //查找几何类型字段，设置输出空间参考
            for (int i = 0; i < pOutFields.FieldCount; i++)
            {
                // Only the first geometry field is used, because the loop breaks after it. Each
                // call therefore makes at most one conversion, and a class with no geometry field
                // is neither converted nor counted as a failure.
                if (pOutFields.get_Field(i).Type == esriFieldType.esriFieldTypeGeometry)
                {
                    IField pOutField = pOutFields.get_Field(i);
                    //设置空间参考
                    IGeometryDef pOutGeometryDef = pOutField.GeometryDef;
                    IGeometryDefEdit p_outGeometryDefEdit = (IGeometryDefEdit)pOutGeometryDef;
                    // One spatial index grid of size 0 is set on the output geometry definition
                    // before it is passed to the converter.
                    p_outGeometryDefEdit.GridCount_2 = 1;
                    p_outGeometryDefEdit.set_GridSize(0, 0);
                    p_outGeometryDefEdit.SpatialReference_2 = pOutField.GeometryDef.SpatialReference;

                    //属性过滤器
                    IQueryFilter p_queryFilter = new QueryFilter();
                    // An empty where clause selects every feature.
                    p_queryFilter.WhereClause = "";

                    IFeatureDataConverter pFeatureDataConverter = new FeatureDataConverter();
                    try
                    {
                        // A null output feature dataset puts the new class at the root of the
                        // target workspace. 1000 is the number of features written between
                        // flushes, and 0 is the parent window handle.
                        pFeatureDataConverter.ConvertFeatureClass(pFclassName, p_queryFilter, null, pOutputFclassName, pOutGeometryDef, pOutFields, "", 1000, 0);

                    }
                    catch (Exception ex)
                    {
                        // A failure is reported and counted, so StartDo keeps the shapefile folder,
                        // and the loop in StartDo carries on with the next shapefile.
                        mFailedCount++;
                        MessageBox.Show(ex + "\r\nShape文件名称不能为纯数字。");
                    }
                    break;
                }
            }
        }
        #endregion

        //开始转换按钮
        private void StartBtn_Click(object sender, EventArgs e)
        {
        }

        //选择shp文件路径
        private void SelSHpBtn_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog
            {
                Description = "请选择文件路径"
            };
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // Example: picking D:\data\roads gives strTargetFolderPath D:\data,
                // strTargetFileName roads and the output text D:\data\roads.mdb.
                strShapeFolder = dlg.SelectedPath;
                int index = strShapeFolder.LastIndexOf("\\");
                strTargetFolderPath = strShapeFolder.Substring(0, index);
                strTargetFileName = strShapeFolder.Substring(index + 1);

                ShpInTxt.Text = strShapeFolder;
                MDBOutTxt.Text = strTargetFolderPath + "\\" + strTargetFileName + ".mdb";
            }
        }

        //选择MDB文件
        private void SelMDBBtn_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog
            {
                Title = "请选择MDB文件",
                Filter = "FileGDB(*.gdb)|*.gdb",
                RestoreDirectory = true,
                AddExtension = true,
            };
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                string filename = openFileDialog1.FileName;
                MessageBox.Show("已选择文件:" + filename, "选择文件提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        //退出按钮
        private void ExitBtn_Click(object sender, EventArgs e)
        {
            if (Directory.Exists(@"F:\多规合一程序调试数据\1.gdb"))
            {
                MessageBox.Show("1");
                DirectoryInfo gdbFolder = new DirectoryInfo(@"F:\多规合一程序调试数据\1.gdb");
                gdbFolder.Delete(true);
                return;
            }
            MessageBox.Show("");
        }
    }
}
