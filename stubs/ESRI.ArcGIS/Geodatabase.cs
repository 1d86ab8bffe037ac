// Stand-in for ArcGIS Engine (ESRI.ArcGIS.Geodatabase). A workspace is a folder of shapefiles, or for a
// personal geodatabase a zip archive of them; feature classes are read and written through
// NetTopologySuite.IO.Esri.Shapefile.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using ESRI.ArcGIS.esriSystem;
using NetTopologySuite.IO.Esri;
using NetTopologySuite.IO.Esri.Dbf;
using NetTopologySuite.IO.Esri.Dbf.Fields;
using NetTopologySuite.IO.Esri.Shapefiles.Readers;
using NetTopologySuite.IO.Esri.Shapefiles.Writers;

namespace ESRI.ArcGIS.Geodatabase
{
    public enum esriDatasetType
    {
        esriDTFeatureClass
    }

    public enum esriFieldType
    {
        esriFieldTypeInteger,
        esriFieldTypeDouble,
        esriFieldTypeString,
        esriFieldTypeDate,
        esriFieldTypeGeometry
    }

    public interface IWorkspaceFactory
    {
        IWorkspaceName Create(string path, string name, IPropertySet connectionProperties, int hWnd);
        IWorkspace OpenFromFile(string fileName, int hWnd);
    }

    public interface IWorkspaceFactoryLockControl
    {
        bool SchemaLockingEnabled { get; }
        void DisableSchemaLocking();
    }

    public interface IWorkspace
    {
        IEnumDataset get_Datasets(esriDatasetType datasetType);
    }

    public interface IWorkspaceName
    {
    }

    public interface IEnumDataset
    {
        void Reset();
        IDataset Next();
    }

    public interface IDataset
    {
        string Name { get; }
        IWorkspace Workspace { get; }
        IName FullName { get; }
    }

    public interface IDatasetName
    {
        string Name { get; set; }
        IWorkspaceName WorkspaceName { get; set; }
    }

    public interface IFeatureClassName
    {
    }

    public interface IFeatureDatasetName
    {
    }

    public interface IFeatureClass
    {
        IFields Fields { get; }
    }

    public interface IFields
    {
        int FieldCount { get; }
        IField get_Field(int index);
    }

    public interface IField
    {
        string Name { get; }
        esriFieldType Type { get; }
        IGeometryDef GeometryDef { get; }
    }

    public interface IGeometryDef
    {
        /// <summary>
        /// The .prj text, null where there is none.
        /// </summary>
        string SpatialReference { get; }
    }

    public interface IGeometryDefEdit
    {
        int GridCount_2 { set; }
        void set_GridSize(int index, double size);
        string SpatialReference_2 { set; }
    }

    public interface IEnumFieldError
    {
    }

    public interface IFieldChecker
    {
        IWorkspace InputWorkspace { set; }
        IWorkspace ValidateWorkspace { set; }
        void Validate(IFields fields, out IEnumFieldError error, out IFields fixedFields);
    }

    public interface IQueryFilter
    {
        string WhereClause { get; set; }
    }

    public interface IFeatureDataConverter
    {
        void ConvertFeatureClass(IFeatureClassName inputFeatureClassName, IQueryFilter inputQueryFilter, IFeatureDatasetName outputFeatureDatasetName, IFeatureClassName outputFeatureClassName, IGeometryDef outputGeometryDef, IFields outputFields, string configKeyword, int flushInterval, int parentHWnd);
    }

    /// <summary>
    /// The factories of DataSourcesFile and DataSourcesGDB: extension "" opens a folder of shapefiles,
    /// ".gdb" a file geodatabase folder, ".mdb" a personal geodatabase file.
    /// </summary>
    public abstract class WorkspaceFactory : IWorkspaceFactory
    {
        private readonly string mExtension;

        protected WorkspaceFactory(string extension)
        {
            mExtension = extension;
            SchemaLockingEnabled = true;
        }

        public bool SchemaLockingEnabled { get; private set; }

        /// <summary>
        /// This only clears the flag, and nothing in this stub acts on it. In ArcGIS Engine, it
        /// stops schema locks from being taken on workspaces opened afterwards.
        /// </summary>
        public void DisableSchemaLocking()
        {
            SchemaLockingEnabled = false;
        }

        public IWorkspaceName Create(string path, string name, IPropertySet connectionProperties, int hWnd)
        {
            // Joined with a backslash, as the caller builds the path that it opens next.
            string fileName = path + "\\" + name + mExtension;
            // This stub creates a personal geodatabase as an empty zip archive, whereas the ArcGIS
            // Engine AccessWorkspaceFactory creates a Microsoft Access database.
            if (mExtension == ".mdb")
            {
                ZipFile.Open(fileName, ZipArchiveMode.Create).Dispose();
            }
            else
            {
                Directory.CreateDirectory(fileName);
            }
            return (IWorkspaceName)OpenFromFile(fileName, hWnd);
        }

        public IWorkspace OpenFromFile(string fileName, int hWnd)
        {
            // This stub raises an IOException for a missing workspace, where ArcGIS Engine raises
            // a COMException.
            if (mExtension == ".mdb" ? !File.Exists(fileName) : !Directory.Exists(fileName))
            {
                throw new IOException("No workspace at " + fileName);
            }
            return new Workspace(fileName, mExtension == ".mdb");
        }
    }

    internal class Workspace : IWorkspace, IDataset, IWorkspaceName, IName
    {
        private readonly string mPath;
        private readonly bool mIsArchive;

        public Workspace(string path, bool isArchive)
        {
            mPath = path;
            mIsArchive = isArchive;
        }

        public string Name { get { return Path.GetFileName(mPath); } }

        IWorkspace IDataset.Workspace { get { return this; } }

        public IName FullName { get { return this; } }

        public object Open()
        {
            return this;
        }

        /// <summary>
        /// The dataset type is not read, so each .shp file of the folder is listed as a feature
        /// class.
        /// </summary>
        public IEnumDataset get_Datasets(esriDatasetType datasetType)
        {
            List<IDataset> datasets = new List<IDataset>();
            string[] files = Directory.GetFiles(mPath, "*.shp");
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                datasets.Add(new FeatureClassName { Name = Path.GetFileNameWithoutExtension(file), WorkspaceName = this });
            }
            return new EnumDataset(datasets);
        }

        internal string ShapefilePath(string name)
        {
            return Path.Combine(mPath, name + ".shp");
        }

        internal bool Contains(string name)
        {
            if (!mIsArchive)
            {
                return File.Exists(ShapefilePath(name));
            }
            using (ZipArchive zip = ZipFile.OpenRead(mPath))
            {
                return zip.GetEntry(name + ".shp") != null;
            }
        }

        /// <summary>
        /// Moves every file of the folder into the workspace, then deletes the folder.
        /// </summary>
        internal void Add(string folder)
        {
            if (mIsArchive)
            {
                using (ZipArchive zip = ZipFile.Open(mPath, ZipArchiveMode.Update))
                {
                    foreach (string file in Directory.GetFiles(folder))
                    {
                        zip.CreateEntryFromFile(file, Path.GetFileName(file));
                    }
                }
            }
            else
            {
                foreach (string file in Directory.GetFiles(folder))
                {
                    File.Move(file, Path.Combine(mPath, Path.GetFileName(file)));
                }
            }
            Directory.Delete(folder, true);
        }
    }

    internal class EnumDataset : IEnumDataset
    {
        private readonly List<IDataset> mDatasets;
        private int mIndex;

        public EnumDataset(List<IDataset> datasets)
        {
            mDatasets = datasets;
        }

        public void Reset()
        {
            mIndex = 0;
        }

        public IDataset Next()
        {
            return mIndex < mDatasets.Count ? mDatasets[mIndex++] : null;
        }
    }

    /// <summary>
    /// Names a feature class of a workspace: it is also the dataset that a workspace enumerates.
    /// </summary>
    public class FeatureClassName : IFeatureClassName, IDatasetName, IName, IDataset
    {
        public string Name { get; set; }

        public IWorkspaceName WorkspaceName { get; set; }

        IWorkspace IDataset.Workspace { get { return (IWorkspace)WorkspaceName; } }

        IName IDataset.FullName { get { return this; } }

        public object Open()
        {
            Fields fields = new Fields();
            using (ShapefileReader reader = Shapefile.OpenRead(((Workspace)WorkspaceName).ShapefilePath(Name)))
            {
                fields.Add(new Field("Shape", esriFieldType.esriFieldTypeGeometry, new GeometryDef { SpatialReference = reader.Projection }));
                foreach (DbfField dbfField in reader.Fields)
                {
                    fields.Add(new Field(dbfField.Name, FieldType(dbfField), null));
                }
            }
            return new FeatureClass(fields);
        }

        private static esriFieldType FieldType(DbfField dbfField)
        {
            switch (dbfField.FieldType)
            {
                case DbfType.Numeric:
                case DbfType.Float:
                    return dbfField.NumericScale == 0 ? esriFieldType.esriFieldTypeInteger : esriFieldType.esriFieldTypeDouble;
                case DbfType.Date:
                    return esriFieldType.esriFieldTypeDate;
                default:
                    return esriFieldType.esriFieldTypeString;
            }
        }
    }

    internal class FeatureClass : IFeatureClass
    {
        public FeatureClass(IFields fields)
        {
            Fields = fields;
        }

        public IFields Fields { get; private set; }
    }

    internal class Fields : List<IField>, IFields
    {
        public int FieldCount { get { return Count; } }

        public IField get_Field(int index)
        {
            return this[index];
        }
    }

    internal class Field : IField
    {
        public Field(string name, esriFieldType type, IGeometryDef geometryDef)
        {
            Name = name;
            Type = type;
            GeometryDef = geometryDef;
        }

        public string Name { get; private set; }

        public esriFieldType Type { get; private set; }

        public IGeometryDef GeometryDef { get; private set; }
    }

    internal class GeometryDef : IGeometryDef, IGeometryDefEdit
    {
        private double[] mGridSizes = new double[0];

        public string SpatialReference { get; set; }

        public string SpatialReference_2 { set { SpatialReference = value; } }

        /// <summary>
        /// Grid sizes are stored but used nowhere in this stub, whereas in ArcGIS Engine they set
        /// the spatial index grid of the output feature class.
        /// </summary>
        public int GridCount_2 { set { mGridSizes = new double[value]; } }

        public void set_GridSize(int index, double size)
        {
            mGridSizes[index] = size;
        }
    }

    public class FieldChecker : IFieldChecker
    {
        public IWorkspace InputWorkspace { get; set; }

        public IWorkspace ValidateWorkspace { get; set; }

        /// <summary>
        /// Copies the fields, each name changed into one that the target takes; the geometry field is kept.
        /// </summary>
        public void Validate(IFields fields, out IEnumFieldError error, out IFields fixedFields)
        {
            Fields validFields = new Fields();
            for (int i = 0; i < fields.FieldCount; i++)
            {
                IField field = fields.get_Field(i);
                string name = field.Type == esriFieldType.esriFieldTypeGeometry ? field.Name : ValidName(field.Name);
                validFields.Add(new Field(name, field.Type, field.GeometryDef));
            }
            error = null;
            fixedFields = validFields;
        }

        /// <summary>
        /// The target's rule: letters, digits and '_' only, starting with a letter. A name that keeps
        /// the rule comes back as it is.
        /// </summary>
        internal static string ValidName(string name)
        {
            // Names are neither shortened nor checked against reserved words here, though the
            // ArcGIS Engine field checker does both for the target workspace.
            StringBuilder validName = new StringBuilder();
            foreach (char c in name)
            {
                validName.Append(char.IsLetterOrDigit(c) ? c : '_');
            }
            if (validName.Length == 0 || !char.IsLetter(validName[0]))
            {
                validName.Insert(0, 'F');
            }
            return validName.ToString();
        }
    }

    public class QueryFilter : IQueryFilter
    {
        public string WhereClause { get; set; }
    }

    public class FeatureDataConverter : IFeatureDataConverter
    {
        /// <summary>
        /// Copies every feature of the input class into a new class of the output's workspace: field i
        /// of the input under the name of field i of outputFields. The where clause is not read: the
        /// only one that Shp2MDB passes is "", which selects every feature.
        /// </summary>
        public void ConvertFeatureClass(IFeatureClassName inputFeatureClassName, IQueryFilter inputQueryFilter, IFeatureDatasetName outputFeatureDatasetName, IFeatureClassName outputFeatureClassName, IGeometryDef outputGeometryDef, IFields outputFields, string configKeyword, int flushInterval, int parentHWnd)
        {
            // The output dataset name, config keyword, flush interval and window handle are not
            // read. ArcGIS Engine uses the flush interval as the number of features written
            // between flushes.
            FeatureClassName input = (FeatureClassName)inputFeatureClassName;
            FeatureClassName output = (FeatureClassName)outputFeatureClassName;
            Workspace target = (Workspace)output.WorkspaceName;
            if (FieldChecker.ValidName(output.Name) != output.Name || target.Contains(output.Name))
            {
                throw new ArgumentException("The feature class name is not valid or is already in use: " + output.Name);
            }
            // Written to a folder of its own first, so that nothing of the class reaches the target
            // unless all of it is written.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            using (ShapefileReader reader = Shapefile.OpenRead(((Workspace)input.WorkspaceName).ShapefilePath(input.Name)))
            {
                List<DbfField> dbfFields = new List<DbfField>();
                for (int i = 0; i < outputFields.FieldCount; i++)
                {
                    if (outputFields.get_Field(i).Type != esriFieldType.esriFieldTypeGeometry)
                    {
                        dbfFields.Add(Renamed(reader.Fields[dbfFields.Count], outputFields.get_Field(i).Name));
                    }
                }
                ShapefileWriterOptions options = new ShapefileWriterOptions(reader.ShapeType, dbfFields.ToArray());
                options.Projection = outputGeometryDef.SpatialReference;
                using (ShapefileWriter writer = Shapefile.OpenWrite(Path.Combine(folder, output.Name + ".shp"), options))
                {
                    while (reader.Read())
                    {
                        writer.Geometry = reader.Geometry;
                        for (int i = 0; i < dbfFields.Count; i++)
                        {
                            writer.Fields[i].Value = reader.Fields[i].Value;
                        }
                        writer.Write();
                    }
                }
            }
            target.Add(folder);
        }

        /// <summary>
        /// A field of the same kind, length and decimal places under another name.
        /// </summary>
        private static DbfField Renamed(DbfField dbfField, string name)
        {
            Type type = dbfField.GetType();
            if (type.GetConstructor(new[] { typeof(string), typeof(int), typeof(int) }) != null)
            {
                return (DbfField)Activator.CreateInstance(type, name, dbfField.Length, dbfField.NumericScale);
            }
            return (DbfField)Activator.CreateInstance(type, name, dbfField.Length);
        }
    }
}
