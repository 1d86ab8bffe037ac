// Stand-in for ArcGIS Engine (ESRI.ArcGIS and ESRI.ArcGIS.esriSystem): the runtime binding and the name objects.
namespace ESRI.ArcGIS
{
    public enum ProductCode
    {
        Engine
    }

    public static class RuntimeManager
    {
        /// <summary>
        /// Binds to this stand-in runtime, which is always there.
        /// </summary>
        public static bool Bind(ProductCode productCode)
        {
            return true;
        }
    }
}

namespace ESRI.ArcGIS.esriSystem
{
    public interface IName
    {
        object Open();
    }

    public interface IPropertySet
    {
    }
}
