// Stand-in for ArcGIS Engine (ESRI.ArcGIS.DataSourcesFile and ESRI.ArcGIS.DataSourcesGDB): the workspace factories.
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.DataSourcesFile
{
    public class ShapefileWorkspaceFactory : WorkspaceFactory, IWorkspaceFactoryLockControl
    {
        public ShapefileWorkspaceFactory() : base("")
        {
        }
    }
}

namespace ESRI.ArcGIS.DataSourcesGDB
{
    /// <summary>
    /// A personal geodatabase: one file, a zip archive of shapefiles.
    /// </summary>
    public class AccessWorkspaceFactory : WorkspaceFactory, IWorkspaceFactoryLockControl
    {
        public AccessWorkspaceFactory() : base(".mdb")
        {
        }
    }

    /// <summary>
    /// A file geodatabase: a folder of shapefiles.
    /// </summary>
    public class FileGDBWorkspaceFactory : WorkspaceFactory
    {
        public FileGDBWorkspaceFactory() : base(".gdb")
        {
        }
    }
}
