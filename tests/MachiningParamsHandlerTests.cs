/*
 * Tests MachiningParamsHandler on a Params, Tool and Holder graph reached through properties, a
 * parameterless method and a renamed indexer, with paths in mixed case. Each call gets the field p
 * by ref. xUnit creates a new class instance per test, so every test starts from the default
 * values. Sets expected to fail go through SetClosingErrorBox, which requires an "Error!" window.
 */
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using ModuleWorks;
using ModuleWorks.ToolpathParameters;
using Xunit;

namespace Zennorex.Tests
{
    // A small parameter object of the caller's kind: a nested tool, a Vectord,
    // an enum, a parameterless method and a named indexed property.
    public class Holder
    {
        /// <summary>
        /// Backs Pass; only indexes 0 to 2 exist.
        /// </summary>
        private readonly double[] passes = { 0.5, 1.5, 2.5 };

        public double Length { get; set; } = 40;

        /// <summary>
        /// Renames the indexer's property to Pass, the name that queries such as "Pass[2]" use.
        /// </summary>
        [IndexerName("Pass")]
        public double this[int i]
        {
            get { return passes[i]; }
            set { passes[i] = value; }
        }
    }

    public class Tool
    {
        private readonly Holder holder = new Holder();

        public Vectord Tip { get; set; } = new Vectord(1, 2, 3);

        /// <summary>
        /// Origin has no setter and Vectord's components are get-only, so Set of "Tool.Origin.X"
        /// fails.
        /// </summary>
        public Vectord Origin { get; } = new Vectord(0, 0, 0);

        public AxisType Axis { get; set; }

        /// <summary>
        /// The "GetHolder" path part calls this method; holder is readonly, so Set of
        /// "Tool.GetHolder" fails.
        /// </summary>
        public Holder GetHolder()
        {
            return holder;
        }
    }

    public class Params
    {
        public Tool Tool { get; set; } = new Tool();
    }

    public class MachiningParamsHandlerTests
    {
        private object p = new Params();

        private T Read<T>(string query)
        {
            var value = default(T);
            // The failed-Get case is checked directly, not through Read, because Read would fail
            // the test.
            Assert.True(MachiningParamsHandler.Get(ref p, query, ref value));
            return value;
        }

        // Calls Set, closing the "Error!" box that a failure shows.
        private bool SetClosingErrorBox<T>(string query, T value)
        {
            string shown = null;
            // A WinForms Timer ticks through the message loop, which the modal error box runs, so
            // the tick closes the first open form and records its title. If no box appears, shown
            // stays null and the assertion fails.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms)
                {
                    shown = form.Text;
                    form.Close();
                    break;
                }
            };
            timer.Start();
            var result = MachiningParamsHandler.Set(ref p, query, value);
            timer.Stop();
            Assert.Equal("Error!", shown);
            return result;
        }

        [Fact]
        public void GetReadsPropertiesMethodsIndexesInAnyCase()
        {
            Assert.Equal(40, Read<double>("tool.GETHOLDER.Length"));
            Assert.Equal(2.5, Read<double>("Tool.GetHolder.Pass[2]"));
            // Tip defaults to (1, 2, 3), so lowercase "y" must match Y and return 2.
            Assert.Equal(2, Read<double>("Tool.Tip.y"));
            var value = 0.0;
            Assert.False(MachiningParamsHandler.Get(ref p, "Tool.Missing", ref value));
        }

        [Fact]
        public void SetWritesNestedAndEnumValues()
        {
            Assert.True(MachiningParamsHandler.Set(ref p, "Tool.GetHolder.Length", 55.0));
            Assert.True(MachiningParamsHandler.Set(ref p, "Tool.Axis", AxisType.MCM_5AX_AT_LINE));
            Assert.Equal(55, Read<double>("Tool.GetHolder.Length"));
            Assert.Equal(AxisType.MCM_5AX_AT_LINE, Read<AxisType>("Tool.Axis"));
            // "long" cannot become a double, and the next Read shows Length kept 55.
            Assert.False(SetClosingErrorBox("Tool.GetHolder.Length", "long"));
            Assert.False(SetClosingErrorBox("Tool.GetHolder", 1.0));
            Assert.Equal(55, Read<double>("Tool.GetHolder.Length"));
        }

        [Fact]
        public void SetOfOneVectordComponentStoresANewVector()
        {
            var old = ((Params)p).Tool.Tip;
            Assert.True(MachiningParamsHandler.Set(ref p, "Tool.Tip.Y", 9.0));
            var tip = ((Params)p).Tool.Tip;
            Assert.NotSame(old, tip);
            // X and Z are kept from (1, 2, 3) and only Y becomes 9.
            Assert.Equal(new[] { 1.0, 9, 3 }, new[] { tip.X, tip.Y, tip.Z });
            Assert.False(SetClosingErrorBox("Tool.Origin.X", 5.0));
        }

        [Fact]
        public void SetOfAFinalIndexedPartChangesThatElementOnly()
        {
            // Writing index 1 must leave indexes 0 and 2 at their defaults.
            Assert.True(MachiningParamsHandler.Set(ref p, "Tool.GetHolder.Pass[1]", 7.25));
            Assert.Equal(7.25, Read<double>("Tool.GetHolder.Pass[1]"));
            Assert.Equal(0.5, Read<double>("Tool.GetHolder.Pass[0]"));
            Assert.Equal(2.5, Read<double>("Tool.GetHolder.Pass[2]"));
        }
    }
}
