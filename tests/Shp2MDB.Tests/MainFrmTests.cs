/*
 * Drives MainFrm's batch conversion end to end on real shapefiles. Each test makes a fresh
 * temporary folder the current directory, writes shapefiles and the list file into it, and runs
 * GetStrPath through RunBatch. It then inspects the targets, the shape folders and the text of
 * every message box that was answered. Targets are read back as folders of shapefiles, a .mdb one
 * after it is extracted as a zip archive. Test parallelization is off for the assembly because the
 * current directory and the open forms are shared by the whole process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NetTopologySuite.Features;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri;
using NetTopologySuite.IO.Esri.Dbf.Fields;
using NetTopologySuite.IO.Esri.Shapefiles.Readers;
using NetTopologySuite.IO.Esri.Shapefiles.Writers;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Shp2MDB.Tests
{
    /// <summary>
    /// Each test runs the batch behind the licence control: MainFrm is constructed, not shown, and
    /// GetStrPath, the method that Load calls, is called by reflection.
    /// </summary>
    public class MainFrmTests : IDisposable
    {
        private const string Prj = "GEOGCS[\"GCS_WGS_1984\",DATUM[\"D_WGS_1984\",SPHEROID[\"WGS_1984\",6378137.0,298.257223563]],PRIMEM[\"Greenwich\",0.0],UNIT[\"Degree\",0.0174532925199433]]";

        /// <summary>
        /// The field initializer runs before the constructor body changes the current directory, so
        /// this holds the folder the runner started in.
        /// </summary>
        private readonly string mOldFolder = Environment.CurrentDirectory;
        private readonly List<string> mMessages = new List<string>();

        public MainFrmTests()
        {
            // Each test instance gets a new random folder, so relative paths such as proj\TOMDB
            // and the list file always start out absent.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            Environment.CurrentDirectory = folder;
        }

        public void Dispose()
        {
            string folder = Environment.CurrentDirectory;
            // The old directory is restored before the delete, so the temporary folder is no
            // longer the current directory when it and everything the test wrote are removed.
            Environment.CurrentDirectory = mOldFolder;
            Directory.Delete(folder, true);
        }

        [Theory]
        [InlineData(@"proj\Plan.mdb", @"proj\TOMDB")]
        [InlineData(@"proj\Plan.gdb", @"proj\TOGDB")]
        public void LineConvertsEveryShapefileOfItsFolderAndDeletesTheFolder(string target, string shapeFolder)
        {
            // Two shapefiles go into the folder paired with the target in the same parent folder:
            // TOMDB for a .mdb target, TOGDB for a .gdb one.
            WritePoints(shapeFolder, "Points", "NAME");
            WritePolygons(shapeFolder, "Parcels");
            WriteList(target);

            RunBatch();

            // After a successful line, the shape folder is gone and both classes are in the
            // target, compared in name order as ClassNames returns them.
            Assert.False(Directory.Exists(shapeFolder));
            Assert.Equal(new[] { "Parcels", "Points" }, ClassNames(target));
            ShapefileReader points = Shapefile.OpenRead(Path.Combine(Extracted(target), "Points.shp"));
            Assert.Equal(Prj, points.Projection);
            Assert.True(points.Read());
            Assert.True(new Point(1.5, 2.5).EqualsExact(points.Geometry));
            Assert.Equal("first", points.Fields["NAME"].Value);
            Assert.Equal(7, points.Fields["CODE"].Value);
            Assert.True(points.Read());
            Assert.True(new Point(-3, 4).EqualsExact(points.Geometry));
            Assert.Equal("second", points.Fields["NAME"].Value);
            Assert.Equal(-12, points.Fields["CODE"].Value);
            Assert.False(points.Read());
            points.Dispose();
            Feature parcel = Shapefile.ReadAllFeatures(Path.Combine(Extracted(target), "Parcels.shp")).Single();
            Assert.True(Square().EqualsTopologically(parcel.Geometry));
            Assert.Equal(12.25, parcel.Attributes["AREA"]);
            // Parcels was written without a projection, so no .prj is expected for it, while
            // Points keeps Prj as checked above.
            Assert.False(File.Exists(Path.Combine(Extracted(target), "Parcels.prj")));
            Assert.Empty(mMessages);
        }

        [Theory]
        [InlineData("")]
        [InlineData("mdb")]
        [InlineData(@"proj\Plan.mdb")]
        [InlineData(@"other\Plan.gdb")]
        public void LineWithoutAFolderToConvertMakesNothing(string line)
        {
            // No case has a matching folder. proj\TOGDB exists but a .mdb line wants TOMDB,
            // other\TOMDB exists but a .gdb line wants TOGDB, and the first two lines name no
            // target path.
            Directory.CreateDirectory(@"proj\TOGDB");
            WritePoints(@"other\TOMDB", "Points", "NAME");
            WriteList(line);

            RunBatch();

            // Only the list file is left, so no target was made. These names match as single
            // entries only where '\' is not a directory separator.
            Assert.Equal(new[] { @"c:\\FastToGisPath.txt" }, Directory.GetFiles(".").Select(Path.GetFileName));
            Assert.Equal(new[] { @"other\TOMDB", @"proj\TOGDB" }, Directory.GetDirectories(".").Select(Path.GetFileName).OrderBy(name => name));
            Assert.Empty(mMessages);
        }

        [Fact]
        public void FolderWithoutShapefilesLeavesTheTargetAsItWas()
        {
            // The target already exists and its shape folder is empty, so the batch must leave the
            // target's content unchanged.
            File.WriteAllText(@"proj\Plan.mdb", "old");
            Directory.CreateDirectory(@"proj\TOMDB");
            WriteList(@"proj\Plan.mdb");

            RunBatch();

            Assert.Equal("old", File.ReadAllText(@"proj\Plan.mdb"));
        }

        [Theory]
        [InlineData(@"proj\Plan.mdb", @"proj\TOMDB")]
        [InlineData(@"proj\Plan.gdb", @"proj\TOGDB")]
        public void TargetIsReplacedByTheClassesConvertedNow(string target, string shapeFolder)
        {
            WriteList(target);
            WritePolygons(shapeFolder, "Old");
            // The first run converts Old and deletes the shape folder, which WritePolygons then
            // creates again holding only New.
            RunBatch();
            WritePolygons(shapeFolder, "New");

            RunBatch();

            // Old is gone, so the second run rebuilt the target rather than adding to it.
            Assert.Equal(new[] { "New" }, ClassNames(target));
        }

        [Fact]
        public void FieldNamesThatTheTargetRefusesAreRenamed()
        {
            // '1st name' gets '_' for the space and, because it starts with a digit, an 'F' in
            // front, giving F1st_name. CODE already keeps the rule and stays as it is.
            WritePoints(@"proj\TOGDB", "Points", "1st name");
            WriteList(@"proj\Plan.gdb");

            RunBatch();

            ShapefileReader points = Shapefile.OpenRead(@"proj\Plan.gdb/Points.shp");
            Assert.Equal(new[] { "F1st_name", "CODE" }, points.Fields.Select(field => field.Name));
            Assert.True(points.Read());
            Assert.Equal("first", points.Fields["F1st_name"].Value);
            points.Dispose();
        }

        [Fact]
        public void ShapefileNamedWithDigitsAloneIsReportedAndLeftOutAndItsFolderKept()
        {
            WritePolygons(@"proj\TOMDB", "123");
            WritePolygons(@"proj\TOMDB", "Roads");
            WritePolygons(@"other\TOGDB", "Roads");
            // There are two lines. The digit-only name in the first must stop neither that line's
            // other shapefile nor the second line.
            WriteList(@"proj\Plan.mdb", @"other\Plan.gdb");

            RunBatch();

            // Exactly one message box appears, and Roads still reaches proj\Plan.mdb. The first
            // line's folder is kept, while the second line's is deleted as usual.
            Assert.Contains("Shape文件名称不能为纯数字", mMessages.Single());
            Assert.Equal(new[] { "Roads" }, ClassNames(@"proj\Plan.mdb"));
            Assert.True(Directory.Exists(@"proj\TOMDB"));
            Assert.False(Directory.Exists(@"other\TOGDB"));
        }

        [Fact]
        public void WithoutAListFileTheConstructorSaysSoAndNothingIsConverted()
        {
            WritePolygons(@"proj\TOMDB", "Roads");

            RunBatch();

            // With no list file, the single message names the file, and the shape folder and
            // target stay as they were.
            Assert.Contains("FastToGisPath.txt", mMessages.Single());
            Assert.True(Directory.Exists(@"proj\TOMDB"));
            Assert.False(File.Exists(@"proj\Plan.mdb"));
        }

        /// <summary>
        /// Runs the batch as Load does, answering every MessageBox and keeping its text.
        /// </summary>
        private void RunBatch()
        {
            // The timer is created on this thread, so its Tick runs here while a MessageBox's
            // modal loop pumps messages. Boxes raised inside GetStrPath are therefore answered
            // without another thread.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += delegate
            {
                // Boxes are found among the open forms of every thread by their form type's name,
                // and their text is read from a private field by reflection.
                foreach (Form box in ProcessBarToolTests.OpenForms().Where(form => form.GetType().Name == "MessageBoxForm"))
                {
                    mMessages.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                    box.Close();
                }
            };
            timer.Start();
            MainFrm mainFrm = new MainFrm();
            // The call is synchronous, and an exception thrown inside it reaches the test wrapped
            // in a TargetInvocationException.
            typeof(MainFrm).GetMethod("GetStrPath", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(mainFrm, null);
            timer.Dispose();
            // A line that StartDo skips leaves its progress window open until the process ends. It is
            // released here, and every progress window is waited for: Mono's Windows Forms goes wrong
            // when the windows of several tests draw at once.
            ProcessBarTool processBar = (ProcessBarTool)typeof(MainFrm).GetField("mProcessBar", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(mainFrm);
            if (processBar != null)
            {
                processBar.IsStopProcess = true;
            }
            // Fails the test if any progress form is still open after 10 seconds.
            Assert.True(SpinWait.SpinUntil(() => !ProcessBarToolTests.OpenForms().OfType<ProcessBarForm>().Any(), 10000));
            mainFrm.Dispose();
        }

        /// <summary>
        /// The list file that the constructor reads, by its literal name in the current folder.
        /// </summary>
        private static void WriteList(params string[] lines)
        {
            File.WriteAllLines(@"c:\\FastToGisPath.txt", lines);
        }

        private static void WritePoints(string folder, string name, string nameField)
        {
            ShapefileWriterOptions options = new ShapefileWriterOptions(ShapeType.Point, new DbfCharacterField(nameField, 20), new DbfNumericInt32Field("CODE"));
            options.Projection = Prj;
            Write(folder, name, options, new Point(1.5, 2.5), "first", 7, new Point(-3, 4), "second", -12);
        }

        private static void WritePolygons(string folder, string name)
        {
            Write(folder, name, new ShapefileWriterOptions(ShapeType.Polygon, new DbfNumericDoubleField("AREA", 10, 2)), Square(), 12.25);
        }

        /// <summary>
        /// Writes folder/name.shp from the features given one after the other: a geometry, then its values.
        /// </summary>
        private static void Write(string folder, string name, ShapefileWriterOptions options, params object[] features)
        {
            Directory.CreateDirectory(folder);
            using (ShapefileWriter writer = Shapefile.OpenWrite(Path.Combine(folder, name + ".shp"), options))
            {
                // Steps by the field count plus one. For WritePoints, with two fields, items 0 and
                // 3 are geometries, and items 1, 2 and 4, 5 are their NAME and CODE values.
                for (int i = 0; i < features.Length; i += options.Fields.Count + 1)
                {
                    writer.Geometry = (Geometry)features[i];
                    for (int j = 0; j < options.Fields.Count; j++)
                    {
                        writer.Fields[j].Value = features[i + j + 1];
                    }
                    writer.Write();
                }
            }
        }

        private static Polygon Square()
        {
            // A closed ring of side 3.5, whose area of 12.25 equals the AREA value that
            // WritePolygons stores.
            return new GeometryFactory().CreatePolygon(new[] { new Coordinate(0, 0), new Coordinate(0, 3.5), new Coordinate(3.5, 3.5), new Coordinate(3.5, 0), new Coordinate(0, 0) });
        }

        /// <summary>
        /// The folder of a .gdb target, or of a .mdb target's archive extracted.
        /// </summary>
        private static string Extracted(string target)
        {
            if (Directory.Exists(target))
            {
                return target;
            }
            // The archive is extracted once beside itself and reused by later calls, since
            // ExtractToDirectory throws when the files already exist. It lies inside the test
            // folder, so Dispose removes it.
            string folder = target + ".extracted";
            if (!Directory.Exists(folder))
            {
                ZipFile.ExtractToDirectory(target, folder);
            }
            return folder;
        }

        private static IEnumerable<string> ClassNames(string target)
        {
            // Returns the class names as the .shp file names without extension, sorted so the
            // tests can compare them in order.
            return Directory.GetFiles(Extracted(target), "*.shp").Select(Path.GetFileNameWithoutExtension).OrderBy(name => name);
        }
    }
}
